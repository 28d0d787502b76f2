/*
 * Holds coin, gem and experience totals as nullable ints, so a null value stays distinct from
 * zero.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class EconomySummary
    {
        public EconomySummary()
        {
        }

        [FullSerializer.fsProperty("coins")]
        public int? Coins { get; set; }

        [FullSerializer.fsProperty("gems")]
        public int? Gems { get; set; }

        [FullSerializer.fsProperty("experience")]
        public int? Experience { get; set; }
    }
}
