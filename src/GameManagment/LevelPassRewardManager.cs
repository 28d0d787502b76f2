/*
 * Chooses and pays out the reward shown after a level is passed. GetRandomReward first picks the
 * reward type from the door count and from how the score compares with the author score. On a
 * first attempt it then rolls a princess rank; when that attempt gives no princess, the rank and
 * its try-again prices are kept in instance state so a later second-chance call can offer the same
 * rank. CollectReward applies a chosen reward to storage, the princess chambers or the store, and
 * GetPrincessCount reads back the persisted princess tally.
 */
using System;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelPassRewardManager : ILevelPassRewardManager
    {
        private readonly IStorageManager _storageManager;
        private readonly IStoreManager _storeManager;
        private readonly IPrincessManager _princessManager;
        private readonly IVersionManager _versionManager;
        private readonly IPrincessBalanceManager _princessBalanceManager;
        private readonly ISerializer _serializer;

        public LevelPassRewardManager(IStoreManager storeManager, IStorageManager storageManager,
                                      IPrincessManager princessManager, IVersionManager versionManager,
                                      IPrincessBalanceManager princessBalanceManager, ISerializer serializer)
        {
            _storeManager = storeManager;
            _storageManager = storageManager;
            _princessManager = princessManager;
            _versionManager = versionManager;
            _princessBalanceManager = princessBalanceManager;
            _serializer = serializer;
        }

        /// <summary>
        /// Weights for princess ranks 1 to 4, indexed by rank minus one and read as a cumulative
        /// distribution. Offline levels give rank 1 a zero-width band, so it is drawn only when the
        /// roll is 0 or within Mathf.Epsilon of it.
        /// </summary>
        private static readonly float[] _offlinePrincessRankProbabilities = { 0f, 0.45f, 0.35f, 0.20f };
        private static readonly float[] _onlinePrincessRankProbabilities = { 0.4f, 0.25f, 0.2f, 0.15f };

        private const string RewardHistoryKey = "RewardHistoryKey";
        private const string PrincessCountKey = "PrincessCountKey";
        
        public int TryAgainCoinsCost { get; private set; }
        public int TryAgainGemsCost { get; private set; }
        
        /// <summary>
        /// Rank rolled on the last first-chance attempt that did not give a princess; a
        /// second-chance call reuses it, and it stays 0 until such an attempt happens.
        /// </summary>
        private int _secondChancePrincessRank;
        
        /// <summary>
        /// Fixed coin amounts; a coin reward returns one of these shared instances rather than a
        /// new object.
        /// </summary>
        private readonly CoinsLevelPassReward[] CoinsRewards = {
            new CoinsLevelPassReward(10),
            new CoinsLevelPassReward(20),
            new CoinsLevelPassReward(30),
            new CoinsLevelPassReward(40),
            new CoinsLevelPassReward(50)
        };

        public void Initialize()
        {
        }

        /// <summary>
        /// Call with isSecondChance false first, because only that path rolls a rank and, when the
        /// result is not a princess, stores it with the try-again gem and coin costs. A
        /// second-chance call counts one door as already opened, which raises the princess chance,
        /// and on success hands out the stored rank without a new roll.
        /// </summary>
        public ILevelPassReward GetRandomReward(bool isOnlineLevel, int score, int authorScore, bool isSecondChance, int doorCount)
        {
            var rewardType = GetRewardType(doorCount, isSecondChance ? 1 : 0, score, authorScore);
            var princessRank = 0;
            if (!isSecondChance)
            {
                princessRank = GetPrincessRank(isOnlineLevel);

                if (rewardType != LevelPassRewardType.Princess)
                {
                    _secondChancePrincessRank = princessRank;
                    TryAgainGemsCost = _princessBalanceManager.GetPrincessDrawTryAgainGemsCost(_secondChancePrincessRank);
                    TryAgainCoinsCost = _princessBalanceManager.GetPrincessDrawTryAgainCoinsCost(_secondChancePrincessRank);
                }
            }
            else
            {
                if (rewardType == LevelPassRewardType.Princess)
                    princessRank = _secondChancePrincessRank;
            }

            switch (rewardType)
            {
                case LevelPassRewardType.Princess:
                    return new PrincessLevelPassReward(princessRank);
                case LevelPassRewardType.Coins:
                    return CoinsRewards[Math1D.RandomRange(0, CoinsRewards.Length - 1)];
                case LevelPassRewardType.Gem:
                     return new GemLevelPassReward();
            }

            return null;
        }
        
        public ILevelPassReward GetPrincessReward(int princessRank)
        {
            return new PrincessLevelPassReward(princessRank);
        }

        /// <summary>
        /// Each index owns the band from the running total to the running total plus its weight,
        /// and the first band containing the roll picks rank index + 1. For example, an offline
        /// roll of 0.6 misses [0,0] and [0,0.45] and falls in [0.45,0.80], giving rank 3; an online
        /// roll of 0.3 falls in [0,0.4], giving rank 1.
        /// </summary>
        private int GetPrincessRank(bool isOnlineLevel)
        {
            // A forced rank from the main-story state overrides the roll whenever it is positive.
            if (MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForcedGivenPrincessRank > 0)
            {
                return MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForcedGivenPrincessRank;
            }
            
            var princessRankProbabilities =
                isOnlineLevel ? _onlinePrincessRankProbabilities : _offlinePrincessRankProbabilities;

            var randomPricessNumber = UnityEngine.Random.Range(0f, 1f);

            var previousValue = 0f;
            var princessIndex = 0;
            for (; princessIndex < princessRankProbabilities.Length; princessIndex++)
            {
                var actualValue = previousValue + princessRankProbabilities[princessIndex];
                // A roll on a shared boundary matches the lower band, because the loop stops at
                // the first hit.
                if (randomPricessNumber >= previousValue - Mathf.Epsilon &&
                    randomPricessNumber <= actualValue + Mathf.Epsilon)
                {
                    break;
                }

                previousValue = actualValue;
            }

            return princessIndex + 1;
        }

        /// <summary>
        /// The princess chance is one over the doors still closed, scaled by a factor from 0.5 to 1
        /// set by the clamped ratio of score to author score. For example, 3 doors on a first try
        /// with score equal to author score gives 1/3; half the author score gives 1/3 × 0.75 =
        /// 0.25; a second chance on the same level gives 1/2 × factor. Losing the draw yields
        /// coins.
        /// </summary>
        private LevelPassRewardType GetRewardType(int doorCount, int openedDoorCount, int score, int authorScore)
        {
            if (MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForceToGivePrincess)
            {
                return LevelPassRewardType.Princess;
            }
            
            var rewardProbability = 1.0f / (doorCount - openedDoorCount);
            var doorFactor = 0.5f + 0.5f * Mathf.Clamp01((float)score / authorScore);
            
            var probability = rewardProbability * doorFactor;

            if (Math1D.TrueWithProbability(probability))
            {
                return LevelPassRewardType.Princess;
            }

            return LevelPassRewardType.Coins;
        }

        public void CollectReward(ILevelPassReward reward, int? levelNumber)
        {
            if(reward.Type == LevelPassRewardType.Princess)
            {
                // The tally grows on every princess reward, even when no chamber is free and the
                // princess itself is not saved.
                _storageManager.SetStorageValue(PrincessCountKey, GetPrincessCount() + 1);
                
                var manager = _princessManager;
                if (_princessManager.GetEmptyChambers() > 0)
                {
                    manager.SaveSleepingPrincess(reward.Value);
                }
            }

            if (reward.Type == LevelPassRewardType.Coins)
            { 
                _storeManager.GiveCoins(reward.Value, ResourceItemType.Princess, "princessConsolationPrize");
            }
                

            if (reward.Type == LevelPassRewardType.Gem)
            {
                _storeManager.GiveGems(reward.Value, ResourceItemType.Princess, "princessConsolationPrize");
            }
        }

        public int GetPrincessCount()
        {
            var storageFloat = _storageManager.GetStorageFloat(PrincessCountKey);
            // The count is kept as a float and truncated back to int; a missing value reads as 0.
            return storageFloat.HasValue ? (int) storageFloat.Value : 0;
        }
    }
}
