using FullSerializer;

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// The coin and gem amounts a woken princess may give; one of them is drawn at random.
    /// </summary>
    public class PrincessLootData
    {
        public PrincessLootData()
        {
        }

        [fsProperty("softCoins")]
        public int[] SoftCoins { get; set; }

        [fsProperty("hardCoins")]
        public int[] HardCoins { get; set; }
    }
}
