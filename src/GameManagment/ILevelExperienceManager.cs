/*
 * Declares experience awards. Offline experience uses prior completion, level number and stars,
 * while online experience uses player rating and stars.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelExperienceManager
    {
        int GiveExperienceForOfflineLevel(bool isLevelCompletedBefore, int levelNumber, int stars);
        int GiveExperienceForOnlineLevel(int playerRating, int stars);
    }
}
