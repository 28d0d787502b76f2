/*
 * Leaderboard rotation periods, numbered from Never at zero to Daily at four.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum LeaderboardRotation
    {
        Never = 0,
        Yearly = 1,
        Monthly = 2,
        Weekly = 3,
        Daily = 4
    }
}
