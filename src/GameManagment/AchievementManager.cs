/*
 * Maps readable achievement names to game-service achievement IDs and reports achievements to that
 * service. The constructor fills AchievementIds from the name/ID pairs, and both lookup methods
 * use that dictionary. The Achieve methods send IDs straight from the fields. GetAchievementsAsync
 * subscribes for one response, then forwards it through its own OnGetAchievement event.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public class AchievementManager : IAchievementManager, IAchievementMapper
    {
        public event EventHandler<EventArgs<List<Achievement>>> OnGetAchievement;

        private readonly IGameServiceManager _gameServiceManager;
        private readonly IPrincessManager _princessManager;
        private readonly IEventRaiser _eventRaiser;

        /// <summary>
        /// Each pair's key is the readable name stored in AchievementIds, and its value is the ID
        /// sent to the game service.
        /// </summary>
        private KeyValuePair<string, string> FirstLevelWin = new KeyValuePair<string, string>("FirstLevelWin", "<FIRST_LEVEL_WIN_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> FirstBuildedMaze = new KeyValuePair<string, string>("FirstBuildedMaze", "<FIRST_BUILDED_MAZE_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> FirstCustomization = new KeyValuePair<string, string>("FirstCustomization", "<FIRST_CUSTOMIZATION_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> FirstOnlineLevelWin = new KeyValuePair<string, string>("FirstOnlineLevelWin", "<FIRST_ONLINE_LEVEL_WIN_ACHIEVEMENT_ID>");

        private KeyValuePair<string, string> RescuedPrincess_1 = new KeyValuePair<string, string>("RescuedPrincess_1", "<RESCUED_PRINCESS_1_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> RescuedPrincess_10 = new KeyValuePair<string, string>("RescuedPrincess_10", "<RESCUED_PRINCESS_10_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> RescuedPrincess_25 = new KeyValuePair<string, string>("RescuedPrincess_25", "<RESCUED_PRINCESS_25_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> RescuedPrincess_50 = new KeyValuePair<string, string>("RescuedPrincess_50", "<RESCUED_PRINCESS_50_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> RescuedPrincess_100 = new KeyValuePair<string, string>("RescuedPrincess_100", "<RESCUED_PRINCESS_100_ACHIEVEMENT_ID>");

        private KeyValuePair<string, string> WorldCompleted_1 = new KeyValuePair<string, string>("WorldCompleted_1", "<WORLD_COMPLETED_1_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> WorldCompleted_2 = new KeyValuePair<string, string>("WorldCompleted_2", "<WORLD_COMPLETED_2_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> WorldCompleted_3 = new KeyValuePair<string, string>("WorldCompleted_3", "<WORLD_COMPLETED_3_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> WorldCompleted_4 = new KeyValuePair<string, string>("WorldCompleted_4", "<WORLD_COMPLETED_4_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> WorldCompleted_5 = new KeyValuePair<string, string>("WorldCompleted_5", "<WORLD_COMPLETED_5_ACHIEVEMENT_ID>");
        private KeyValuePair<string, string> WorldCompleted_6 = new KeyValuePair<string, string>("WorldCompleted_6", "<WORLD_COMPLETED_6_ACHIEVEMENT_ID>");

        public Dictionary<string, string> AchievementIds { get; private set; }

        public AchievementManager(IGameServiceManager gameServiceManager, IPrincessManager princessManager, IEventRaiser eventRaiser)
        {
            _gameServiceManager = gameServiceManager;
            _princessManager = princessManager;
            _eventRaiser = eventRaiser;

            // Dictionary.Add throws on a duplicate key, so every pair's name must be unique.
            AchievementIds = new Dictionary<string, string>();

            AchievementIds.Add(FirstLevelWin.Key, FirstLevelWin.Value);
            AchievementIds.Add(FirstBuildedMaze.Key, FirstBuildedMaze.Value);
            AchievementIds.Add(FirstCustomization.Key, FirstCustomization.Value);
            AchievementIds.Add(FirstOnlineLevelWin.Key, FirstOnlineLevelWin.Value);

            AchievementIds.Add(RescuedPrincess_1.Key, RescuedPrincess_1.Value);
            AchievementIds.Add(RescuedPrincess_10.Key, RescuedPrincess_10.Value);
            AchievementIds.Add(RescuedPrincess_25.Key, RescuedPrincess_25.Value);
            AchievementIds.Add(RescuedPrincess_50.Key, RescuedPrincess_50.Value);
            AchievementIds.Add(RescuedPrincess_100.Key, RescuedPrincess_100.Value);

            AchievementIds.Add(WorldCompleted_1.Key, WorldCompleted_1.Value);
            AchievementIds.Add(WorldCompleted_2.Key, WorldCompleted_2.Value);
            AchievementIds.Add(WorldCompleted_3.Key, WorldCompleted_3.Value);
            AchievementIds.Add(WorldCompleted_4.Key, WorldCompleted_4.Value);
            AchievementIds.Add(WorldCompleted_5.Key, WorldCompleted_5.Value);
            AchievementIds.Add(WorldCompleted_6.Key, WorldCompleted_6.Value);
        }

        public string GetAchievementId(string name)
        {
            // An unknown name throws KeyNotFoundException instead of returning null.
            return AchievementIds[name];
        }

        public string GetAchievementName(string id)
        {
            // Linear reverse lookup. If IDs repeat, the first match in enumeration order wins, and
            // an unknown ID returns null.
            foreach (var kvp in AchievementIds)
            {
                if (kvp.Value == id)
                {
                    return kvp.Key;
                }
            }

            return null;
        }

        public void AchieveFirstOfflineLevelWin()
        {
            _gameServiceManager.ReportAchievement(FirstLevelWin.Value);
        }

        public void AchieveFirstBuildedMaze()
        {
            _gameServiceManager.ReportAchievement(FirstBuildedMaze.Value);
        }

        public void AchieveFirstCustomization()
        {
            _gameServiceManager.ReportAchievement(FirstCustomization.Value);
        }

        public void AchieveFirstOnlineLevelWin()
        {
            _gameServiceManager.ReportAchievement(FirstOnlineLevelWin.Value);
        }

        /// <summary>
        /// Each rescue completes the single-rescue achievement outright and adds one step of
        /// progress to each of the four larger ones.
        /// </summary>
        public void AchieveRescuedPrincess()
        {
            const float progress = 1f;

            _gameServiceManager.ReportAchievement(RescuedPrincess_1.Value);
            _gameServiceManager.IncrementAchievement(RescuedPrincess_10.Value, progress);
            _gameServiceManager.IncrementAchievement(RescuedPrincess_25.Value, progress);
            _gameServiceManager.IncrementAchievement(RescuedPrincess_50.Value, progress);
            _gameServiceManager.IncrementAchievement(RescuedPrincess_100.Value, progress);
        }

        public void AchieveWorldCompleted(int worldNumber)
        {
            var worldKey = GetWorldKey(worldNumber);

            _gameServiceManager.ReportAchievement(worldKey);
        }

        /// <summary>
        /// Maps worlds 1 to 6 to their IDs. Any other number throws InvalidOperationException,
        /// which propagates to the caller.
        /// </summary>
        private string GetWorldKey(int worldNumber)
        {
            switch (worldNumber)
            {
                case 1:
                    return WorldCompleted_1.Value;
                case 2:
                    return WorldCompleted_2.Value;
                case 3:
                    return WorldCompleted_3.Value;
                case 4:
                    return WorldCompleted_4.Value;
                case 5:
                    return WorldCompleted_5.Value;
                case 6:
                    return WorldCompleted_6.Value;
                default:
                    throw new InvalidOperationException();
            }
        }

        public void GetAchievementsAsync()
        {
            // Subscribes before sending the request so that a response raised during the call is
            // still caught.
            _gameServiceManager.OnGetAchievement += OnGetAchievementHandler;
            _gameServiceManager.GetAchievementsAsync();
        }

        private void OnGetAchievementHandler(object sender, EventArgs<List<Achievement>> e)
        {
            // Unsubscribes on the first response, so later responses from the service are not
            // forwarded.
            _gameServiceManager.OnGetAchievement -= OnGetAchievementHandler;

            _eventRaiser.RaiseEvent(OnGetAchievement, e);
        }
    }
}
