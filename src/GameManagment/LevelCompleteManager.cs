/*
 * Finishes a level run of one of three kinds (offline, online or fake online) by scoring it,
 * paying experience and coins, filling in the run's statistics and sending a completion request to
 * the server. Each public method returns the score, stars, coins and experience given as a
 * LevelFullResult. The three server submissions share UpdateLevelStatistics, which must run before
 * each request is built because the request carries the same statistics object. When the run's
 * reward was a princess, the leaderboard is told to skip its cache on its next fetch.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelCompleteManager : ILevelCompleteManager
    {
        private readonly ILevelManager _levelManager;
        private readonly ILevelPointManager _levelPointManager;
        private readonly ILevelExperienceManager _levelExperienceManager;
        private readonly ILevelCoinsManager _levelCoinsManager;
        private readonly IPlayerManager _playerManager;
        private readonly IServerManager _serverManager;
        private readonly IConfigManager _configManager;

        public LevelCompleteManager(ILevelManager levelManager,
            ILevelPointManager levelPointManager,
            ILevelExperienceManager levelExperienceManager,
            ILevelCoinsManager levelCoinsManager,
            IPlayerManager playerManager,
            IServerManager serverManager,
            IConfigManager configManager)
        {
            _levelManager = levelManager;
            _levelPointManager = levelPointManager;
            _levelExperienceManager = levelExperienceManager;
            _levelCoinsManager = levelCoinsManager;
            _playerManager = playerManager;
            _serverManager = serverManager;
            _configManager = configManager;
        }

        public LevelFullResult CompleteOfflineLevel(OfflineLevelInfo offlineLevelInfo, ILevelPassReward reward)
        {
            var level = offlineLevelInfo.Level;
            var result = _levelPointManager.CalculateResult(offlineLevelInfo.LevelPoint);

            // Experience is decided from level.IsCompleted as read here, before EndWithSuccess is
            // called for this run.
            var experienceGiven = _levelExperienceManager.GiveExperienceForOfflineLevel(level.IsCompleted, level.Number, result.Stars);
            var levelCoins = level.Coins;
            _levelManager.EndWithSuccess(level.Id, result.Stars, result.Score);
            // Coins come from the level's configured Coins amount, scaled by how much of the
            // level's CoinsValue was collected beyond the best earlier run.
            var coinsGiven = _levelCoinsManager.GiveCoinsForOfflineLevel(level.Id, offlineLevelInfo.LevelPoint.CollectedCoinsValue, levelCoins, offlineLevelInfo.LevelPoint.CoinsValue);
            var player = _playerManager.GetPlayerData();

            // The server hears of an offline run only when its score is at least level.Score;
            // otherwise the experience and coins above are still given, but no request is sent.
            if (result.Score >= level.Score)
            {
                CompleteOfflineLevelOnServer(offlineLevelInfo, result, player, reward);
            }

            return new LevelFullResult(result.Score, result.Stars, coinsGiven, experienceGiven);
        }

        public LevelFullResult CompleteOnlineLevel(OnlineLevelInfo onlineLevelInfo, ILevelPassReward reward)
        {
            var result = _levelPointManager.CalculateResult(onlineLevelInfo.LevelPoint);

            var playerId = onlineLevelInfo.Player != null ? onlineLevelInfo.Player.PlayerId : null;
            var vaultCapasity = onlineLevelInfo.Player != null && onlineLevelInfo.Player.SummaryFriendData != null
                ? onlineLevelInfo.Player.SummaryFriendData.VaultCapacity
                : 0;

            // Example: vault capacity 50 with a VaultCapacityMultiplier of 2 makes 100 coins
            // available, paid in proportion to the collected value.
            var levelCoins = vaultCapasity*_configManager.VaultCapacityMultiplier;

            var coinsGiven = _levelCoinsManager.GiveCoinsForOnlineLevel(playerId, onlineLevelInfo.LevelPoint.CollectedCoinsValue, levelCoins, onlineLevelInfo.LevelPoint.CoinsValue);
            // The statistics receive score, stars, time and vault capacity here;
            // UpdateLevelStatistics adds the player details later, before the server request is
            // made.
            onlineLevelInfo.LevelStatistics.SetResult(result.Score, result.Stars, onlineLevelInfo.LevelPoint.Time, vaultCapasity);
            var playerRating = onlineLevelInfo.Player != null ? onlineLevelInfo.Player.PlayerRating : 1;
            var experienceGiven = _levelExperienceManager.GiveExperienceForOnlineLevel(playerRating, result.Stars);

            var player = _playerManager.GetPlayerData();
            // Unlike offline runs, online completions are always sent, whatever the score.
            CompleteOnlineLevelOnServer(onlineLevelInfo, player, reward);

            return new LevelFullResult(result.Score, result.Stars, coinsGiven, experienceGiven);
        }

        /// <summary>
        /// Follows the same steps as CompleteOnlineLevel; only the server request differs, and it
        /// carries no playback stream id.
        /// </summary>
        public LevelFullResult CompleteFakeOnlineLevel(FakeOnlineLevelInfo fakeOnlineLevelInfo, ILevelPassReward reward)
        {
            var result = _levelPointManager.CalculateResult(fakeOnlineLevelInfo.LevelPoint);

            var playerId = fakeOnlineLevelInfo.Player != null ? fakeOnlineLevelInfo.Player.PlayerId : null;
            var vaultCapasity = fakeOnlineLevelInfo.Player != null && fakeOnlineLevelInfo.Player.SummaryFriendData != null
                ? fakeOnlineLevelInfo.Player.SummaryFriendData.VaultCapacity
                : 0;

            var levelCoins = vaultCapasity * _configManager.VaultCapacityMultiplier;

            var coinsGiven = _levelCoinsManager.GiveCoinsForOnlineLevel(playerId, fakeOnlineLevelInfo.LevelPoint.CollectedCoinsValue, levelCoins, fakeOnlineLevelInfo.LevelPoint.CoinsValue);

            fakeOnlineLevelInfo.LevelStatistics.SetResult(result.Score, result.Stars, fakeOnlineLevelInfo.LevelPoint.Time, vaultCapasity);
            var playerRating = fakeOnlineLevelInfo.Player != null ? fakeOnlineLevelInfo.Player.PlayerRating : 1;
            var experienceGiven = _levelExperienceManager.GiveExperienceForOnlineLevel(playerRating, result.Stars);

            var player = _playerManager.GetPlayerData();
            CompleteFakeOnlineLevelOnServer(fakeOnlineLevelInfo, player, reward);

            return new LevelFullResult(result.Score, result.Stars, coinsGiven, experienceGiven);
        }

        private void CompleteOfflineLevelOnServer(OfflineLevelInfo offlineLevelInfo, LevelPointResult levelPoinResult, PlayerData player, ILevelPassReward reward)
        {
            UpdateLevelStatistics(offlineLevelInfo.LevelStatistics, player, reward);

            var request = new CompleteOfflineLevelRequest(
                offlineLevelInfo.Level.Id,
                _levelManager.GetLevelIdByNumber(offlineLevelInfo.Level.Number + 1),
                levelPoinResult.Score,
                player,
                offlineLevelInfo.LevelStatistics,
                offlineLevelInfo.NumberOfAttempts);

            _serverManager.CompleteOfflineLevel(request);

            if (offlineLevelInfo.LevelStatistics.IsPrincessCollected)
            {
                // A collected princess makes the next GetLeaderboards call go to the server,
                // whatever the cache's age.
                GameManager.Instance.Leaderboard.ForceRefreshFromServerNextTime();
            }
        }

        private void CompleteOnlineLevelOnServer(OnlineLevelInfo onlineLevelInfo, PlayerData player, ILevelPassReward reward)
        {
            UpdateLevelStatistics(onlineLevelInfo.LevelStatistics, player, reward);

            var request = new CompleteOnlineLevelRequest(
                onlineLevelInfo.PlaybackStreamId,
                player,
                onlineLevelInfo.LevelStatistics,
                onlineLevelInfo.NumberOfAttempts);

            _serverManager.CompleteOnlineLevel(request);
            if (onlineLevelInfo.LevelStatistics.IsPrincessCollected)
            {
                GameManager.Instance.Leaderboard.ForceRefreshFromServerNextTime();
            }
        }

        private void CompleteFakeOnlineLevelOnServer(FakeOnlineLevelInfo onlineLevelInfo, PlayerData player, ILevelPassReward reward)
        {
            UpdateLevelStatistics(onlineLevelInfo.LevelStatistics, player, reward);

            var request = new CompleteFakeOnlineLevelRequest(
                player,
                onlineLevelInfo.LevelStatistics,
                onlineLevelInfo.NumberOfAttempts);

            _serverManager.CompleteFakeOnlineLevel(request);
            if (onlineLevelInfo.LevelStatistics.IsPrincessCollected)
            {
                GameManager.Instance.Leaderboard.ForceRefreshFromServerNextTime();
            }
        }

        /// <summary>
        /// Changes both arguments. The statistics gain the princess flag and rank (only for a
        /// Princess reward), the server's player name, the experience level and a copy of the
        /// customization array, while the player's own summary loses its customization reference.
        /// Array.Clone is a shallow copy, so the statistics hold a new array of the same item
        /// objects. Because the player object is placed in the request afterwards, that request
        /// carries customization only inside the statistics.
        /// </summary>
        private void UpdateLevelStatistics(LevelStatisticsInfo levelStatistics, PlayerData player, ILevelPassReward reward)
        {
            if (reward != null && reward.Type == LevelPassRewardType.Princess)
            {
                levelStatistics.IsPrincessCollected = true;
                levelStatistics.CollectedPrincessRank = reward.Value;
            }

            levelStatistics.PlayerName = _serverManager.Data.PlayerName;
            levelStatistics.ExperienceLevel = player.PlayerSummary.ExperienceLevel;
            levelStatistics.Customization = (PlayerCustomizationItem[])player.PlayerSummary.Customization.Clone();

            player.PlayerSummary.Customization = null;
        }
    }
}
