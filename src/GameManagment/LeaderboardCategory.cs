/*
 * Leaderboard categories, attack and defense, the same split LeaderboardType uses.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum LeaderboardCategory
    {
        Attack = 0,
        Defense = 1
    }
}
