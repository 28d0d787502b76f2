/*
 * Declares completion for offline, online and fake online levels. Each call takes that kind's
 * level info and a reward, and returns a LevelFullResult.
 */
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelCompleteManager
    {
        LevelFullResult CompleteOfflineLevel(OfflineLevelInfo offlineLevelInfo, ILevelPassReward reward);
        LevelFullResult CompleteOnlineLevel(OnlineLevelInfo onlineLevelInfo, ILevelPassReward reward);
        LevelFullResult CompleteFakeOnlineLevel(FakeOnlineLevelInfo fakeOnlineLevelInfo, ILevelPassReward reward);
    }
}
