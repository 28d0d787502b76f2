/*
 * Serves leaderboard data either from a local cache or from the server, and reports the outcome
 * through OnLeaderboardsLoaded or OnLeaderboardsFailed rather than through a return value.
 * GetLeaderboards picks the source. A server fetch subscribes OnGetLeaderboards to the server
 * manager; on success that handler converts the response to a 2 by 5 Leaderboard grid, stores it
 * serialized under LeaderboardsKey with a server-time stamp, and raises the loaded event. The
 * stamp decides whether later calls may read the cache, and the flag set by
 * ForceRefreshFromServerNextTime overrides that decision once. MonthlyBestAttackScore and
 * PlayerLeaderboardsScores only read stored data.
 */
using Passage.Assets.Scripts.GameManagment.Server;
using System;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LeaderboardManager : ILeaderboardManager
    {
        const string LastRefreshLeaderboardsKey = "Leaderboard_LastRefreshLeaderboards";
        const string LeaderboardsKey = "Leaderboard_Leaderboards";
        const string PlayerLeaderboardRanking = "Leaderboard_PlayerLeaderboardRanking";
        const string PlayerLeaderboardsScoresKey = "Leaderboard_PlayerLeaderboardsScoresKey";

        /// <summary>
        /// Cache lifetime in hours: a cache stamped less than this long ago, measured in server
        /// time, is served locally.
        /// </summary>
        const int LeaderboardsRehreshHours = 2;

        private readonly IServerManager _serverManager;
        private readonly IStorageManager _storageManager;
        private readonly ITimeManager _timeManager;
        private readonly ISerializer _serializer;
        private readonly IEventRaiser _eventRaiser;
        private readonly IPlatformManager _platformManager;

        /// <summary>
        /// One-shot override set by ForceRefreshFromServerNextTime. GetLeaderboards clears it as
        /// soon as it starts a server fetch, whether or not that fetch later succeeds.
        /// </summary>
        private bool _forceRefreshFromServerNextTime;

        public LeaderboardManager(IServerManager serverManager, IStorageManager storageManager, ITimeManager timeManager, ISerializer serializer, IEventRaiser eventRaiser, IPlatformManager platformManager)
        {
            _serverManager = serverManager;
            _storageManager = storageManager;
            _timeManager = timeManager;
            _serializer = serializer;
            _eventRaiser = eventRaiser;
            _platformManager = platformManager;
        }

        #region ILeaderboardManager implementation

        public event EventHandler<GetLeaderboardsEventArgs> OnLeaderboardsLoaded;

        public event EventHandler<EventArgs> OnLeaderboardsFailed;

        public void Initialize()
        {
        }

        public void ForceRefreshFromServerNextTime()
        {
            _forceRefreshFromServerNextTime = true;
        }

        public void GetLeaderboards(bool forceRefresh)
        {
            // Any of three reasons sends the call to the server: the caller's flag, the pending
            // one-shot flag, or a cache that is missing or stale.
            if (forceRefresh || _forceRefreshFromServerNextTime || !CanGetLeaderboardFromLocal())
            {
                GetLeaderboardsFromServer();
                _forceRefreshFromServerNextTime = false;
                return;
            }

            GetLeaderboarsFromLocal();
        }

        #endregion

        private void GetLeaderboardsFromServer()
        {
            // The handler unsubscribes itself on the first response, so this subscription serves
            // one reply.
            _serverManager.OnGetLeaderboards += OnGetLeaderboards;

            var request = new GetLeaderboardsRequest(true, true, true, true, true, true, true, true, 0, 0, 0, 19, _platformManager.GetPlatform());
            _serverManager.GetLeaderboards(request);
        }

        private void GetLeaderboarsFromLocal()
        {
            // Reads whatever OnGetLeaderboards last stored; GetLeaderboards reaches this path only
            // after CanGetLeaderboardFromLocal found a fresh timestamp.
            var data = _storageManager.GetStorageString(LeaderboardsKey);
            var leaderboards = _serializer.Deserialize<Leaderboard[][]>(data);

            _eventRaiser.RaiseEvent(OnLeaderboardsLoaded, () => new GetLeaderboardsEventArgs(leaderboards));
        }

        private bool CanGetLeaderboardFromLocal()
        {
            // With no stored timestamp the fallback is DateTime's default (year 1), so the
            // difference is huge and the check fails, forcing a server fetch. Example: a refresh
            // 1.5 hours before the current server time gives 1.5 < 2, so the cache is used; 2
            // hours or more goes to the server.
            var lastRefreshTime = _storageManager.GetStorageTimeStamp(LastRefreshLeaderboardsKey) ?? default(DateTime);
            var serverTime = _timeManager.GetServerTime();

            return (serverTime - lastRefreshTime).TotalHours < LeaderboardsRehreshHours;
        }

        private void OnGetLeaderboards(object sender, ServerResponse<GetLeaderboardsResponse> e)
        {
            // Detaches before processing, so the subscription made in GetLeaderboardsFromServer
            // covers only this one response.
            _serverManager.OnGetLeaderboards -= OnGetLeaderboards;

            if (e.IsSuccess)
            {
                var leaderboards = GetLeaderboardsFromServerResponse(e.Data);
                var data = _serializer.Serialize(leaderboards);
                // The cached grid and its server-time stamp are written together;
                // CanGetLeaderboardFromLocal measures cache age from this stamp.
                _storageManager.SetStorageValue(LeaderboardsKey, data);
                _storageManager.SetStorageValue(LastRefreshLeaderboardsKey, _timeManager.GetServerTime());

                _eventRaiser.RaiseEvent(OnLeaderboardsLoaded, () => new GetLeaderboardsEventArgs(leaderboards));
            }
            else
            {
                // On failure the cache and its timestamp are left untouched.
                _eventRaiser.RaiseEvent(OnLeaderboardsFailed, () => new EventArgs());
            }
        }

        private Leaderboard[][] GetLeaderboardsFromServerResponse(GetLeaderboardsResponse response)
        {
            // Builds a fixed grid of 2 rows by 5 columns and copies the server's grid slot for
            // slot. The response must hold at least that many entries in each dimension, and null
            // server slots stay null.
            var result = new Leaderboard[2][];

            for (int typeIndex = 0; typeIndex < 2; typeIndex++)
            {
                result[typeIndex] = new Leaderboard[5];

                for (int periodIndex = 0; periodIndex < 5; periodIndex++)
                {
                    result[typeIndex][periodIndex] = response.Leaderboards[typeIndex][periodIndex] != null ? ConvertToLeaderboard(response.Leaderboards[typeIndex][periodIndex]) : null;
                }
            }

            return result;
        }

        private Leaderboard ConvertToLeaderboard(LeaderboardPageAndViewResponse pageAndView)
        {
            var leaderboard = new Leaderboard();

            var platform = _platformManager.GetPlatform();

            leaderboard.Type = ConvertLeadearboardIdToType(pageAndView.Page.LeaderboardId, platform);
            leaderboard.Size = pageAndView.Page.LeaderboardSize;

            // Page entries are appended to leaderboard.Items in the order the server sent them.
            foreach (var item in pageAndView.Page.Leaderboard)
            {
                leaderboard.Items.Add(item);
            }

            // The view's first entry, if any, becomes You; with an empty view You keeps its
            // default.
            if (pageAndView.View.Leaderboard.Length > 0)
            {
                leaderboard.You = pageAndView.View.Leaderboard[0];
            }

            return leaderboard;
        }


        private LeaderboardType ConvertLeadearboardIdToType(string id, string platform)
        {
            // Ids end with one separator character plus the platform string, and that suffix is
            // stripped before matching. Example: id "Attack_Daily_abc" with platform "abc" gives
            // key 4, leaving "Attack_Daily".
            var key = 1 + platform.Length;
            id = id.Substring(0, id.Length - key);

            switch (id)
            {
                case "Attack_Never":
                    return LeaderboardType.AttackNever;
                case "Attack_Monthly":
                    return LeaderboardType.AttackMonthly;
                case "Attack_Weekly":
                    return LeaderboardType.AttackWeekly;
                case "Attack_Daily":
                    return LeaderboardType.AttackDaily;
                case "Defense_Never":
                    return LeaderboardType.DefenseNever;
                case "Defense_Monthly":
                    return LeaderboardType.DefenseMonthly;
                case "Defense_Weekly":
                    return LeaderboardType.DefenseWeekly;
                case "Defense_Daily":
                    return LeaderboardType.DefenseDaily;
            }

            // This throws inside OnGetLeaderboards before anything is serialized, so the cache is
            // not written and no event is raised for that response.
            throw new InvalidOperationException("Cannot obtain LeaderboardType for id: " + id);
        }

        public int MonthlyBestAttackScore()
        {
            const int defaultValue = 0;

            var data = _storageManager.GetStorageString(LeaderboardsKey);

            if (String.IsNullOrEmpty(data))
            {
                return defaultValue;
            }

            // The cache is written and read back as Leaderboard[][]; any null or empty cache
            // yields 0.
            var leaderboards = _serializer.Deserialize<Leaderboard[][]>(data);

            if (leaderboards == null)
            {
                return defaultValue;
            }

            // Scans the cached grid row by row and returns You.Score from the first non-null board
            // of type AttackMonthly; if none is found, the default 0 is returned.
            for (int typeIndex = 0; typeIndex < leaderboards.Length; typeIndex++)
            {
                for (int i = 0; i < leaderboards[typeIndex].Length; i++)
                {
                    var leaderboard = leaderboards[typeIndex][i];
                    if (leaderboard != null && leaderboard.Type == LeaderboardType.AttackMonthly)
                    {
                        return leaderboard.You.Score;
                    }
                }
            }

            return defaultValue;
        }

        public int[][] PlayerLeaderboardsScores()
        {
            int[][] data;

            var score = _storageManager.GetStorageString(PlayerLeaderboardsScoresKey);
            // On first access a 2 by 5 grid of zeros is created and persisted, so later calls
            // deserialize the stored copy; callers get the same shape either way.
            if (score == null)
            {
                data = new[] { new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0 } };
                score = _serializer.Serialize(data);
                _storageManager.SetStorageValue(PlayerLeaderboardsScoresKey, score);
            }
            else
            {
                data = _serializer.Deserialize<int[][]>(score);
            }

            return data;
        }
    }
}
