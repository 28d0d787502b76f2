/*
 * Records one run's statistics, serialized with FullSerializer under the camelCase keys named in
 * its fsProperty attributes. The Add methods append entries to PlayerActionHistory, each stamped
 * with SyncUpdaterProvider.SyncUpdater's UpdateIndex at the moment of the call. SetResult fills
 * the score fields in one step. Renaming a key in an fsProperty changes the stored format, so data
 * saved under the old key would no longer map onto that property.
 */
using System.Collections.Generic;
using FullSerializer;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [System.Serializable]
    public class LevelStatisticsInfo
    {
        /// <summary>
        /// The history starts as an empty list so the Add methods can append without a null check.
        /// </summary>
        public LevelStatisticsInfo()
        {
            PlayerActionHistory = new List<LevelPlayerActionHistoryInfo>();
            MoveCount = 0;
        }

        [fsProperty("collectedCoinsValue")]
        public int CollectedCoinsValue
        {
            get;
            set;
        }
        [fsProperty("moveCount")]
        public int MoveCount
        {
            get;
            set;
        }
        [fsProperty("time")]
        public float Time
        {
            get;
            set;
        }
        [fsProperty("score")]
        public int Score
        {
            get;
            set;
        }
        [fsProperty("stars")]
        public int Stars
        {
            get;
            set;
        }
        [fsProperty("isPrincessCollected")]
        public bool IsPrincessCollected
        {
            get;
            set;
        }
        [fsProperty("collectedPrincessRank")]
        public int CollectedPrincessRank
        {
            get;
            set;
        }
        [fsProperty("playerName")]
        public string PlayerName
        {
            get;
            set;
        }
        [fsProperty("experienceLevel")]
        public int ExperienceLevel
        {
            get;
            set;
        }
        [fsProperty("playerActionHistory")]
        public List<LevelPlayerActionHistoryInfo> PlayerActionHistory
        {
            get;
            set;
        }
        [fsProperty("customization")]
        public PlayerCustomizationItem[] Customization
        {
            get;
            set;
        }

        /// <summary>
        /// Only moves increase MoveCount; turns, stops and shoots are logged without being counted.
        /// The direction goes through Int32Vector2.FromVector2, and UpdateIndex is read at call
        /// time, so each entry records the tick that was current when it was added.
        /// </summary>
        public void AddMoveToActionHistory(PlayerMoveRequest moveRequest)
        {
            this.PlayerActionHistory.Add(new LevelPlayerActionHistoryInfo
            {
                UpdateIndex = SyncUpdaterProvider.SyncUpdater.UpdateIndex,
                ActionType = LevelPlayerActionType.Move,
                MoveDirection = Int32Vector2.FromVector2(moveRequest.Direction),
                MoveOption = moveRequest.Option
            });

            MoveCount++;
        }

        /// <summary>
        /// Turns are logged as TurnV2 with only TurnDirection filled; MoveDirection and MoveOption
        /// stay null.
        /// </summary>
        public void AddTurnToActionHistory(PlayerTurnRequest turnRequest)
        {
            this.PlayerActionHistory.Add(new LevelPlayerActionHistoryInfo
            {
                UpdateIndex = SyncUpdaterProvider.SyncUpdater.UpdateIndex,
                ActionType = LevelPlayerActionType.TurnV2,
                TurnDirection = Int32Vector2.FromVector2(turnRequest.Direction),
            });
        }

        /// <summary>
        /// A stop carries no direction or option, only the tick and the action type.
        /// </summary>
        public void AddStopToActionHistory()
        {
            this.PlayerActionHistory.Add(new LevelPlayerActionHistoryInfo
            {
                UpdateIndex = SyncUpdaterProvider.SyncUpdater.UpdateIndex,
                ActionType = LevelPlayerActionType.Stop,
            });
        }

        /// <summary>
        /// Each shoot mode maps to its own action type: InstantShoot to Shoot, ContinuousShootOn to
        /// ShootOn, ContinuousShootOff to ShootOff. Any other mode throws InvalidOperationException
        /// before anything is appended, leaving the history unchanged.
        /// </summary>
        public void AddShootToActionHistory(PlayerShootRequest shootRequest)
        {
            LevelPlayerActionType actionType;
            switch (shootRequest.Mode)
            {
                case RequestedPlayerShootMode.InstantShoot:
                    actionType = LevelPlayerActionType.Shoot;
                    break;
                case RequestedPlayerShootMode.ContinuousShootOn:
                    actionType = LevelPlayerActionType.ShootOn;
                    break;
                case RequestedPlayerShootMode.ContinuousShootOff:
                    actionType = LevelPlayerActionType.ShootOff;
                    break;
                default:
                    throw new System.InvalidOperationException("Cannot obtain LevelPlayerActionType for given shoot mode " + shootRequest.Mode);
            }

            this.PlayerActionHistory.Add(new LevelPlayerActionHistoryInfo
            {
                UpdateIndex = SyncUpdaterProvider.SyncUpdater.UpdateIndex,
                ActionType = actionType
            });
        }

        /// <summary>
        /// Overwrites the four result fields together; MoveCount, the history, and the princess and
        /// player fields are left as they are.
        /// </summary>
        public void SetResult(int score, int stars, float time, int collectedCoinsValue)
        {
            this.Score = score;
            this.Stars = stars;
            this.Time = time;
            this.CollectedCoinsValue = collectedCoinsValue;
        }
    }
}
