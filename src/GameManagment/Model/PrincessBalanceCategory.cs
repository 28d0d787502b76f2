using FullSerializer;

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// Balance of one princess rank: her sleep time, the costs of drawing the reward again and her
    /// loot.
    /// </summary>
    public class PrincessBalanceCategory
    {
        public PrincessBalanceCategory()
        {
        }

        [fsProperty("wakeUpTimeInSeconds")]
        public int WakeUpTimeInSeconds { get; set; }

        [fsProperty("gemsRepick")]
        public int GemsRepick { get; set; }

        [fsProperty("coinsRepick")]
        public int CoinsRepick { get; set; }

        [fsProperty("loot")]
        public PrincessLootData Loot { get; set; }
    }
}
