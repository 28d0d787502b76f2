/*
 * Princess balance data: wake-up time is looked up by category, while speed-up cost, the gem and
 * coin try-again costs and loot data are looked up by rank. Initialize receives the whole
 * PrincessBalanceData, which Data and IsPrincessBalanceLoaded then expose.
 */
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPrincessBalanceManager
    {
        bool IsPrincessBalanceLoaded { get; }
        PrincessBalanceData Data { get; }
        int GetPrincessWakeUpTime(int princessCategory);
        int GetPrincessWakeUpSpeedUpCost(int princessRank);
        int GetPrincessDrawTryAgainGemsCost(int princessRank);
        int GetPrincessDrawTryAgainCoinsCost(int princessRank);
        PrincessLootData GetPrincessLootData(int princessRank);

        void Initialize(PrincessBalanceData princessBalance);
    }
}
