namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The ranking tables indexed [category][rotation], as LeaderboardCategory and
    /// LeaderboardRotation number them.
    /// </summary>
    public class GetLeaderboardsEventArgs : System.EventArgs
    {
        public GetLeaderboardsEventArgs(Leaderboard[][] leaderboards)
        {
            Leaderboards = leaderboards;
        }

        public Leaderboard[][] Leaderboards { get; private set; }
    }
}
