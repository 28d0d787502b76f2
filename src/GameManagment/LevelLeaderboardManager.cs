/*
 * Keeps per-level leaderboards in a memory cache backed by persistent storage, and refreshes them
 * from the leaderboard arrays that arrive in server responses. Three server events (game
 * initialization, Facebook attach and offline level completion) feed SaveOfflineLevelLeaderboards.
 * That method rebuilds each leaderboard from scratch and hands it to SaveOfflineLevelLeaderboard,
 * which updates the cache, writes storage and raises OnLevelLeaderboardChanged. Reads go through
 * GetOfflineLevelLeaderboard, which loads from storage on a cache miss and fills the local
 * player's blank name and picture from the Facebook manager. GetLevelIdsForLeaderboardUpdate
 * chooses which level ids to refresh, based on the level manager's current level.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using Passage.Assets.Scripts.GameManagment.Model;
    using Passage.Assets.Scripts.GameManagment.Server;
    using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
    using System;
    using System.Collections.Generic;

    public class LevelLeaderboardManager : ILevelLeaderboardManager
    {
        /// <summary>
        /// Storage key is this prefix plus the level id, e.g.
        /// "OfflineLevelLeaderboard_World_1_Level_3".
        /// </summary>
        private const string OfflineLevelLeaderboardPrefix = "OfflineLevelLeaderboard_";

        private readonly IEventRaiser _eventRaiser;
        private readonly ISerializer _serializer;
        private readonly IStorageManager _storageManager;
        private readonly IServerManager _serverManager;
        private readonly ILevelManager _levelManager;
        private readonly IFacebookManager _facebookManager;

        /// <summary>
        /// Caps both the width of the level-number window and the number of ids
        /// GetLevelIdsForLeaderboardUpdate returns.
        /// </summary>
        private int MaxLeaderboardsUpdateCount = 15;

        /// <summary>
        /// Cache keyed by level id. A miss stores whatever the deserializer returned, so later
        /// reads of that level skip storage until a save replaces the entry.
        /// </summary>
        private Dictionary<string, LevelLeaderboard> _levelLeaderboards = new Dictionary<string, LevelLeaderboard>();

        public LevelLeaderboardManager(IEventRaiser eventRaiser, ISerializer serializer, IStorageManager storageManager, IServerManager serverManager, ILevelManager levelManager, IFacebookManager facebookManager)
        {
            _eventRaiser = eventRaiser;
            _serializer = serializer;
            _storageManager = storageManager;
            _serverManager = serverManager;

            // Handlers are attached in the constructor, so leaderboards are saved whenever the
            // server manager raises these events from then on.
            _serverManager.OnAttachedFacebookSuccess += Server_OnAttachedFacebook;
            _serverManager.OnInitializedGame += Server_OnInitializedGame;
            _serverManager.OnCompletedOfflineLevel += Server_OnCompletedOfflineLevel;

            _levelManager = levelManager;
            _facebookManager = facebookManager;
        }

        public event EventHandler<Passage.Assets.Scripts.EventArgs<LevelLeaderboard>> OnLevelLeaderboardChanged;

        /// <summary>
        /// Returns the cached leaderboard, or loads it from storage under the prefixed key on first
        /// request. The Facebook fill-in then runs on the result either way.
        /// </summary>
        public LevelLeaderboard GetOfflineLevelLeaderboard(string levelId)
        {
            LevelLeaderboard leaderboard;
            if (!_levelLeaderboards.TryGetValue(levelId, out leaderboard))
            {
                var serialized = _storageManager.GetStorageString(GetOfflineLevelLeaderboardKey(levelId));
                leaderboard = _serializer.Deserialize<LevelLeaderboard>(serialized);
                // Add cannot collide here because TryGetValue has just missed for this id.
                _levelLeaderboards.Add(levelId, leaderboard);
            }

            // Runs on every call, not only on a cache miss, so a Facebook name or avatar obtained
            // later still appears in an already cached leaderboard.
            FillDataFromFacebookIfEmpty(leaderboard);

            return leaderboard;
        }

        /// <summary>
        /// Touches only items whose PlayerId equals the server profile id, and fills only blank
        /// Name and PictureUrl values, so values supplied by the server are kept. It changes the
        /// cached objects in place and does not write storage.
        /// </summary>
        private void FillDataFromFacebookIfEmpty(LevelLeaderboard leaderboard)
        {
            if (leaderboard == null || leaderboard.Items == null || _serverManager.Data == null)
            {
                return;
            }

            foreach (var item in leaderboard.Items)
            {
                if (item.PlayerId == _serverManager.Data.ProfileId)
                {
                    if (String.IsNullOrEmpty(item.Name))
                    {
                        item.Name = _facebookManager.UserName;
                    }
                    if (String.IsNullOrEmpty(item.PictureUrl))
                    {
                        item.PictureUrl = _facebookManager.AvatarLink;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no current level. Otherwise it returns the ids of levels
        /// inside the number window, in the order GetLevels yields them.
        /// </summary>
        public string[] GetLevelIdsForLeaderboardUpdate()
        {
            var currentLevel = _levelManager.GetCurrentLevel();

            if (currentLevel == null)
            {
                return null;
            }

            // The window covers the current level and up to 14 before it, clamped at level 1; for
            // current level 20 that is levels 6 to 20.
            var minLevelNumber = Math.Max(1, currentLevel.Number - MaxLeaderboardsUpdateCount + 1);
            var maxLevelNumber = currentLevel.Number;

            var levels = new List<string>();
            var allLevels = _levelManager.GetLevels();

            foreach (var level in allLevels)
            {
                if (level.Number >= minLevelNumber && level.Number <= maxLevelNumber)
                {
                    levels.Add(level.Id);

                    // Stops once the cap is reached, even if more levels in the window remain.
                    if (levels.Count >= MaxLeaderboardsUpdateCount)
                    {
                        break;
                    }
                }
            }

            return levels.ToArray();
        }

        /// <summary>
        /// Each response fully replaces any stored leaderboard with the same id, and entries with a
        /// score of zero or less are dropped. A null array is ignored.
        /// </summary>
        private void SaveOfflineLevelLeaderboards(LeaderboardResponse[] leaderboards)
        {
            if (leaderboards == null)
            {
                return;
            }

            foreach (var leaderboard in leaderboards)
            {
                var offlineLevel = new LevelLeaderboard();
                offlineLevel.LevelId = leaderboard.LeaderboardId;

                foreach (var item in leaderboard.Leaderboard)
                {
                    if (item.Score <= 0)
                    {
                        continue;
                    }

                    var leaderboardItem = new LevelLeaderboardItem()
                    {
                        Name = item.Name,
                        PictureUrl = item.PictureUrl,
                        PlayerId = item.PlayerId,
                        Score = item.Score
                    };
                    offlineLevel.Items.Add(leaderboardItem);
                }

                SaveOfflineLevelLeaderboard(offlineLevel);
            }
        }

        /// <summary>
        /// Replaces or adds the cache entry, persists the serialized leaderboard under its prefixed
        /// key, then notifies listeners.
        /// </summary>
        public void SaveOfflineLevelLeaderboard(LevelLeaderboard leaderboard)
        {
            if (_levelLeaderboards.ContainsKey(leaderboard.LevelId))
            {
                _levelLeaderboards[leaderboard.LevelId] = leaderboard;
            }
            else
            {
                _levelLeaderboards.Add(leaderboard.LevelId, leaderboard);
            }

            var serialized = _serializer.Serialize(leaderboard);
            _storageManager.SetStorageValue(GetOfflineLevelLeaderboardKey(leaderboard.LevelId), serialized);

            // Raised once per saved leaderboard, so a server response with several leaderboards
            // raises several events.
            _eventRaiser.RaiseEvent(this.OnLevelLeaderboardChanged, new Passage.Assets.Scripts.EventArgs<LevelLeaderboard>(leaderboard));
        }

        private string GetOfflineLevelLeaderboardKey(string levelId)
        {
            return OfflineLevelLeaderboardPrefix + levelId;
        }

        #region Event handlers

        private void Server_OnInitializedGame(object sender, ServerResponse<InitializeGameResponse> e)
        {
            // Also skips a null leaderboard array here; the other two handlers rely on the null
            // check inside SaveOfflineLevelLeaderboards.
            if (e.IsSuccess && e.Data.Leaderboards != null)
            {
                SaveOfflineLevelLeaderboards(e.Data.Leaderboards);
            }
        }

        private void Server_OnAttachedFacebook(object sender, ServerResponse<AttachFacebookResponse> e)
        {
            if (e.IsSuccess)
            {
                SaveOfflineLevelLeaderboards(e.Data.Leaderboards);
            }
        }

        private void Server_OnCompletedOfflineLevel(object sender, ServerResponse<CompleteOfflineLevelResponse> e)
        {
            if (e.IsSuccess)
            {
                SaveOfflineLevelLeaderboards(e.Data.Leaderboards);
            }
        }
        #endregion
    }
}
