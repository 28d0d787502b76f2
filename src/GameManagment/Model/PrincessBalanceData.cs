using System.Collections.Generic;

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// Princess balance per category, keyed "Princess" plus the rank (for example "Princess2").
    /// </summary>
    public class PrincessBalanceData : Dictionary<string, PrincessBalanceCategory>
    {
    }
}
