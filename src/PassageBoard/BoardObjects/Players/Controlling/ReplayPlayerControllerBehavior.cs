using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    /// <summary>
    /// Plays a recorded action history back on PlayerBoardObjectBehavior.Current. Each action was
    /// stamped with the sync update index at which it was requested, and is requested again once
    /// the board's SyncUpdater has reached that index, in the recorded order. ReplayActionStart
    /// (with the length of the recorded run) is raised when playback starts, and ReplayActionEnd
    /// once the last action has been requested and the recorded run's time has passed.
    /// </summary>
    public class ReplayPlayerControllerBehavior : MonoBehaviour
    {
        private List<LevelPlayerActionHistoryInfo> _actions = new List<LevelPlayerActionHistoryInfo>();
        private float _time;
        private int _nextActionIndex;
        private bool _started;
        private bool _ended;

        public void Initialize(List<LevelPlayerActionHistoryInfo> playerActionHistory, float time)
        {
            // OrderBy is stable, so actions of one update keep their recorded order.
            _actions = playerActionHistory != null
                ? playerActionHistory.OrderBy(x => x.UpdateIndex).ToList()
                : new List<LevelPlayerActionHistoryInfo>();
            _time = time;
            _nextActionIndex = 0;
            _started = false;
            _ended = false;
        }

        private void FixedUpdate()
        {
            if (PlayerBoardObjectBehavior.Current == null)
            {
                return;
            }

            Play(SyncUpdaterProvider.SyncUpdater.UpdateIndex);
        }

        /// <summary>
        /// Requests every action recorded at or before the given sync update index that has not
        /// been requested yet.
        /// </summary>
        public void Play(int updateIndex)
        {
            if (!_started)
            {
                _started = true;
                BoardStateEventAggregator.Instance.RaiseReplayActionStart(_time);
            }

            while (_nextActionIndex < _actions.Count && _actions[_nextActionIndex].UpdateIndex <= updateIndex)
            {
                Request(_actions[_nextActionIndex]);
                _nextActionIndex++;
            }

            if (!_ended && _nextActionIndex >= _actions.Count
                && updateIndex * SyncUpdating.SyncUpdater.ResolutionDeltaTime >= _time)
            {
                _ended = true;
                BoardStateEventAggregator.Instance.RaiseReplayActionEnd();
            }
        }

        private static void Request(LevelPlayerActionHistoryInfo action)
        {
            var player = PlayerBoardObjectBehavior.Current;

            switch (action.ActionType)
            {
                case LevelPlayerActionType.Move:
                    player.RequestMove(new PlayerMoveRequest(
                        Int32Vector2.ToVector2(action.MoveDirection.GetValueOrDefault()),
                        action.MoveOption.GetValueOrDefault(RequestedPlayerMoveOption.None)));
                    break;

                case LevelPlayerActionType.Stop:
                    var stopRequest = new PlayerStopRequest();
                    stopRequest.Enable();
                    player.RequestStop(stopRequest);
                    break;

                case LevelPlayerActionType.Turn:
                case LevelPlayerActionType.TurnV2:
                    var turnRequest = new PlayerTurnRequest();
                    turnRequest.Enable(Int32Vector2.ToVector2((action.TurnDirection ?? action.MoveDirection).GetValueOrDefault()));
                    player.RequestTurn(turnRequest);
                    break;

                case LevelPlayerActionType.Shoot:
                    Shoot(player, RequestedPlayerShootMode.InstantShoot);
                    break;

                case LevelPlayerActionType.ShootOn:
                    Shoot(player, RequestedPlayerShootMode.ContinuousShootOn);
                    break;

                case LevelPlayerActionType.ShootOff:
                    Shoot(player, RequestedPlayerShootMode.ContinuousShootOff);
                    break;
            }
        }

        private static void Shoot(PlayerBoardObjectBehavior player, RequestedPlayerShootMode mode)
        {
            var shootRequest = new PlayerShootRequest();
            shootRequest.Enable(mode);
            player.RequestShoot(shootRequest);
        }
    }
}
