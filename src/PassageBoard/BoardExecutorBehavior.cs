/*
 * Runs one level on the game board from loading to its end screens. Start shows a loading screen,
 * sets the board operation mode from the loader's level type and asks LevelLoader to load. The
 * LevelLoaded handler then sets up live play, replay or ghost playback, builds the board, starts
 * the level and creates the camera manipulator. During live play, player requests and collected
 * coins are recorded into _levelInfo, and board-state events lead to reward, summary or failed
 * screens. _levelInfo is the state every handler reads, and it is replaced whenever play switches
 * between online, ghost and normal play.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.CameraWork.Input;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using Passage.Assets.Scripts.UI.LevelCompleted;
using Passage.Assets.Scripts.Localization;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class BoardExecutorBehavior : MonoBehaviour
    {
        public static readonly RectArea CameraViewportMargin = new RectArea(0.10f, 0.10f, 0.10f, 0.20f);
        /// <summary>
        /// Builds, rebuilds and clears the board on every load, restart and ghost switch.
        /// </summary>
        public BoardBuilderBehavior boardBuilderBehavior;
        public GameObject UiGameObject;

        /// <summary>
        /// Null until the first LevelLoaded event, so handlers that read it depend on a level
        /// having loaded. SetOnlineGhostMode, PlayAgain and the ghost-exit handler replace it with
        /// ghost or online variants.
        /// </summary>
        private BaseLevelInfo _levelInfo;

        /// <summary>
        /// Created once on the first load and reused by every later manipulator.
        /// </summary>
        private ICameraInput[] _cameraInputs;
        private IExecutorCameraManipulatorInput _executorCameraManipulatorInput;
        /// <summary>
        /// Recreated on each load; the previous one is released first and is released again in
        /// OnDestroy.
        /// </summary>
        private ExecutorCameraManipulator _cameraManipulator;

        /// <summary>
        /// In play, only the live controller is enabled; in replay and ghost mode, only the replay
        /// controller is enabled. The switching methods always set both flags together.
        /// </summary>
        private PlayerControllerBehavior _playerControllerBehavior;
        private ReplayPlayerControllerBehavior _replayPlayerControllerBehavior;

        /// <summary>
        /// Set in Start and hidden after each successful load; the field is never cleared.
        /// </summary>
        private IUiObject _loadingUiBehavior;
        /// <summary>
        /// Kept so the out-of-life popup in PlayAgain can be shown on top of the failed popup.
        /// </summary>
        private IUiObject _levelFailedUiContent;

        protected GameManager Game { get { return GameManager.Instance; } }
        private UiManager Ui { get { return UiManager.Instance; } }

        /// <summary>
        /// True for the types a person actively plays; Replay and both ghost types fall through to
        /// false.
        /// </summary>
        private bool LevelPlayIsActive
        {
            get
            {
                switch (_levelInfo.LevelType)
                {
                    case LevelType.Offline:
                    case LevelType.Online:
                    case LevelType.Revenge:
                    case LevelType.FakeOnlineAttack:
                    case LevelType.FakeOnlineRevenge:
                        return true;
                }

                return false;
            }
        }

        private bool LevelPlayIsPassive
        {
            get
            {
                return !LevelPlayIsActive;
            }
        }

        /// <summary>
        /// The live controller is added in Awake and starts disabled, so input is ignored until
        /// SetLevelToPlay enables it. The static player-control handlers are attached here, once
        /// per instance, and are detached in OnDestroy.
        /// </summary>
        private void Awake()
        {
            _playerControllerBehavior = gameObject.AddComponent<PlayerControllerBehavior>();
            PlayerControlEventAggregator.MoveRequested += OnMoveRequested;
            PlayerControlEventAggregator.StopRequested += OnStopRequested;
            PlayerControlEventAggregator.TurnRequested += OnTurnRequested;
            PlayerControlEventAggregator.ShootRequested += OnShootRequested;
            _playerControllerBehavior.enabled = false;
        }

        private void Start()
        {

            // Added in Start rather than Awake; it stays disabled until replay or ghost setup
            // turns it on.
            _replayPlayerControllerBehavior = gameObject.AddComponent<ReplayPlayerControllerBehavior>();
            _replayPlayerControllerBehavior.enabled = false;

            SoundController.Instance.UnmuteMusicGameplayMixer();
            SoundController.Instance.UnmuteSoundGameplayMixer();

            // The handle is kept so LevelLoader_LevelLoaded can hide this screen once the board is
            // ready.
            _loadingUiBehavior = Ui.ShowLoadingUi(null);

            // Runs before LoadLevel because the LevelLoaded handler reads BoardOperationInfo's
            // mode when building the board.
            SetBoardOperationModeByLevelType();

            // Handlers are attached before LoadLevel is called, so the result is received however
            // the loader reports it.
            LevelLoader.Instance.LevelLoaded += LevelLoader_LevelLoaded;
            LevelLoader.Instance.LevelLoadingFailed += LevelLoader_LevelLoadingFailed;

            LevelLoader.Instance.LoadLevel();
            Game.Store.BonusLivesForRewardedVideo = 0;
        }

        /// <summary>
        /// Detaches from the loader singleton and from the static and singleton aggregators, so
        /// none of them calls into this object after it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            LevelLoader.Instance.LevelLoaded -= LevelLoader_LevelLoaded;
            LevelLoader.Instance.LevelLoadingFailed -= LevelLoader_LevelLoadingFailed;

            UnsubscriveFromBoardStateEventAggregator();

            PlayerControlEventAggregator.MoveRequested -= OnMoveRequested;
            PlayerControlEventAggregator.StopRequested -= OnStopRequested;
            PlayerControlEventAggregator.TurnRequested -= OnTurnRequested;
            PlayerControlEventAggregator.ShootRequested -= OnShootRequested;

            if (_cameraManipulator != null)
            {
                _cameraManipulator.Release();
            }

            // Resets the activity manager with both flags false, the same call that replay and
            // ghost setup make.
            PlayerControllerActivityManager.Instance.Setup(false, false);
        }

        /// <summary>
        /// Each handler is removed before it is added, so the repeated calls from SetLevelToPlay
        /// leave exactly one subscription per event. Removing a handler that is not attached does
        /// nothing in C#.
        /// </summary>
        private void SubscribeToBoardStateEventAggregator()
        {
            BoardStateEventAggregator.Instance.PlayerSucceededToPass -= OnLevelPassed;
            BoardStateEventAggregator.Instance.PlayerSucceededToPass += OnLevelPassed;

            BoardStateEventAggregator.Instance.PlayerFailedToPass -= OnLevelFailed;
            BoardStateEventAggregator.Instance.PlayerFailedToPass += OnLevelFailed;

            BoardStateEventAggregator.Instance.CoinsCollected -= OnCoinsCollected;
            BoardStateEventAggregator.Instance.CoinsCollected += OnCoinsCollected;

            BoardStateEventAggregator.Instance.PlayerLostAttempt -= OnPlayerLostAttempt;
            BoardStateEventAggregator.Instance.PlayerLostAttempt += OnPlayerLostAttempt;
        }

        /// <summary>
        /// Also drops GhostModeExited, which only SetOnlineGhostMode attaches.
        /// </summary>
        private void UnsubscriveFromBoardStateEventAggregator()
        {
            BoardStateEventAggregator.Instance.PlayerSucceededToPass -= OnLevelPassed;
            BoardStateEventAggregator.Instance.PlayerFailedToPass -= OnLevelFailed;
            BoardStateEventAggregator.Instance.CoinsCollected -= OnCoinsCollected;
            BoardStateEventAggregator.Instance.PlayerLostAttempt -= OnPlayerLostAttempt;
            BoardStateEventAggregator.Instance.GhostModeExited -= BoardStateEventAggregator_GhostModeExited;
        }

        /// <summary>
        /// Handles every load result, including reloads after a skip. It clears the old board,
        /// stores the new info, configures controllers for the level type, builds the board, starts
        /// the level, sets up the camera, and finishes with the mode-specific step.
        /// </summary>
        private void LevelLoader_LevelLoaded(object sender, LevelLoadedEventArgs e)
        {
            var shouldRebuildBoard = false;
            // When ghost mode receives offline level info, the board mode is recomputed from
            // LevelLoader's current level type.
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.GhostMode
                && e.BaseLevelInfo.LevelType == LevelType.Offline)
            {
                SetBoardOperationModeByLevelType();
                shouldRebuildBoard = false;
            }

            // On a second or later load, the previous board is cleared before the new one is
            // built.
            if (_levelInfo != null && shouldRebuildBoard == false)
            {
                boardBuilderBehavior.ClearAll();
            }
            _levelInfo = e.BaseLevelInfo;
            // Publishes the new info on the loader so other code reading CurrentLevelInfo sees
            // this level.
            LevelLoader.Instance.CurrentLevelInfo = _levelInfo;

            if (LevelPlayIsActive)
            {
                SetLevelToPlay();
            }
            else if (_levelInfo.LevelType == LevelType.Replay)
            {
                // Replay plays back the recorded action history and time from the playback stream,
                // and applies the recorded customization when one is present.
                _playerControllerBehavior.enabled = false;
                _replayPlayerControllerBehavior.enabled = true;
                _replayPlayerControllerBehavior.Initialize(PlaybackStreamItemProvider.Value.Summary.PlayerActionHistory,
                    PlaybackStreamItemProvider.Value.Summary.Time);

                if (PlaybackStreamItemProvider.Value.Summary.Customization != null)
                {
                    GameManager.Instance.PlayerCustomizationShop.SetPlayerCustomizationDisplayInfoSettings(PlaybackStreamItemProvider.Value.Summary.Customization);
                }

                // All board-state handlers are dropped, and only the pass handler is re-attached.
                // A finished replay therefore returns to the level board, while fail, coin and
                // lost-attempt events go unhandled.
                UnsubscriveFromBoardStateEventAggregator();
                BoardStateEventAggregator.Instance.PlayerSucceededToPass += OnLevelPassed;
                PlayerControllerActivityManager.Instance.Setup(false, false);

                // Tutorial story hook: fires only when both the fake defense log and the
                // tap-on-watch flags are set.
                if (MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.ForceToShowFakeDefenseLog
                    && MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.Data.ForceToTapOnWatch)
                {
                    MainStoryEventAggregator.RaiseDefenseLogFakeEntryWatchStarted();
                }
            }
            else
            {
                // Any remaining type must implement IGhostLevelInfo, otherwise this cast throws
                // InvalidCastException.
                InitializeGhostMode((IGhostLevelInfo)_levelInfo);
            }

            // Without a level complex there is nothing to build, so control returns to the level
            // board after the controllers are already configured.
            if (_levelInfo.LevelComplex == null)
            {
                Game.Navigation.LoadLevelBoard(null);
                return;
            }

            if (shouldRebuildBoard == false)
            {
                boardBuilderBehavior.Build(_levelInfo.LevelComplex.Level, BoardOperationInfo.Instance.BoardOperationMode, true);
            }
            else
            {
                boardBuilderBehavior.Rebuild(_levelInfo.LevelComplex.Level, BoardOperationInfo.Instance.BoardOperationMode, true);
            }

            // Runs after the build; it logs analytics, reloads board health and starts the level
            // info.
            StartLevel();

            var camera = Camera.main;
            if (_cameraInputs == null)
            {
                _cameraInputs = CameraInputsFactory.CreateWithInternalRecognizers();
            }

            if (_executorCameraManipulatorInput == null)
            {
                _executorCameraManipulatorInput = CameraInputsFactory.CreateExecutorCameraManipulatorInput();
            }

            // The old manipulator is released before the new one takes its place, as in OnDestroy.
            if (_cameraManipulator != null)
            {
                _cameraManipulator.Release();
            }

            _cameraManipulator = new ExecutorCameraManipulator(_cameraInputs, _executorCameraManipulatorInput);

            if (_loadingUiBehavior != null)
            {
                Ui.HideUiObject(_loadingUiBehavior);
            }

            // Play consumes the selected boosters immediately. The preview modes defer that to
            // PlayOnlineLevel, which runs from the rival screen's play callback.
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play)
            {
                BoardSelectedBoosterManager.Instance.SubtractBoosters();
            }
            else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.PlayPreview)
            {
                ShowAttackUi(e.Rival);
            }
            else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.RevengePreview)
            {
                // Tutorial story hook for revenge: requires both the fake defense log and the
                // tap-on-revenge flags.
                if (MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.ForceToShowFakeDefenseLog
                    && MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.Data.ForceToTapOnRevenge)
                {
                    MainStoryEventAggregator.RaiseDefenseLogFakeEntryRevengeStarted();
                }
                ShowRevengeUi(e.Rival);
            }
        }

        /// <summary>
        /// Switches to live input and resets the displayed customization. Because subscription is
        /// remove-then-add, this can be called again after a ghost run without doubling handlers.
        /// </summary>
        private void SetLevelToPlay()
        {
            _playerControllerBehavior.enabled = true;
            _replayPlayerControllerBehavior.enabled = false;
            GameManager.Instance.PlayerCustomizationShop.ResetPlayerCustomizationDisplayInfoSettings();
            SubscribeToBoardStateEventAggregator();
            PlayerControllerActivityManager.Instance.Setup(true, true);
        }

        /// <summary>
        /// Plays the ghost stream's recorded actions. Unsubscribing means pass, fail, coin and
        /// lost-attempt events are ignored while the ghost runs. It also removes GhostModeExited,
        /// which is why SetOnlineGhostMode re-attaches that handler after calling this.
        /// </summary>
        private void InitializeGhostMode(IGhostLevelInfo ghostLevelInfo)
        {
            _playerControllerBehavior.enabled = false;
            _replayPlayerControllerBehavior.enabled = true;
            _replayPlayerControllerBehavior.Initialize(ghostLevelInfo.Stream.Summary.PlayerActionHistory, ghostLevelInfo.Stream.Summary.Time);
            if (ghostLevelInfo.Stream.Summary.Customization != null)
            {
                GameManager.Instance.PlayerCustomizationShop.SetPlayerCustomizationDisplayInfoSettings(ghostLevelInfo.Stream.Summary.Customization);
            }

            UnsubscriveFromBoardStateEventAggregator();
            PlayerControllerActivityManager.Instance.Setup(false, false);
        }

        /// <summary>
        /// Clears board health info and shows the shared online screen, with play and skip
        /// callbacks.
        /// </summary>
        private void ShowAttackUi(RivalInfo rival)
        {
            BoardHealthInfo.Instance.ClearInfo();

            var ui = Ui.PlayOnlineUi;
            ui.InitializeAttack(rival.OnlinePlayer, PlayOnlineLevel, SkipOnlineLevel);
            Ui.ShowUiObject(ui, null);
        }

        /// <summary>
        /// Same as the attack screen, but with a play callback only and no skip option.
        /// </summary>
        private void ShowRevengeUi(RivalInfo rival)
        {
            BoardHealthInfo.Instance.ClearInfo();

            var ui = Ui.PlayOnlineUi;
            ui.InitializeRevenge(rival.OnlinePlayer, PlayOnlineLevel);
            Ui.ShowUiObject(ui, null);
        }

        /// <summary>
        /// A failed load sends the player back to the level board.
        /// </summary>
        private void LevelLoader_LevelLoadingFailed(object sender, EventArgs e)
        {
            Game.Navigation.LoadLevelBoard(null);
        }

        /// <summary>
        /// Active play stamps EndTime with Time.time, pauses, and then runs the reward flow. Replay
        /// pauses and returns to the board. Any other type does nothing here.
        /// </summary>
        private void OnLevelPassed(object sender, EventArgs e)
        {
            if (LevelPlayIsActive)
            {
                _levelInfo.LevelPoint.EndTime = Time.time;
                LevelPassOrFailPause.Instance.LevelPassPause(OnLevelPassedInternal);
            }
            else if (_levelInfo.LevelType == LevelType.Replay)
            {
                LevelPassOrFailPause.Instance.LevelPassPause(() => Game.Navigation.LoadLevelBoard(null));
            }
        }

        private void OnLevelFailed(object sender, PlayerFailedEventArgs e)
        {
            // A failure caused by restarting skips the fail pause and shows the failed popup at
            // once.
            if (e.FailedDueToRestart)
            {
                OnLevelFailedInternal();
            }
            else
            {
                LevelPassOrFailPause.Instance.LevelFailPause(OnLevelFailedInternal);
            }
        }

        /// <summary>
        /// Computes the point result and picks values per level type, with bestDoorsCount
        /// defaulting to 3. Online uses the rival's DoorsCount unless it is 0: a count of 0 keeps
        /// 3, and a count of 5 gives 5. Fake online takes the count as is, even 0. Offline levels
        /// show the reward screen only when the level has a princess; online and fake online always
        /// show it.
        /// </summary>
        private void OnLevelPassedInternal()
        {
            var levelPointResult = Game.LevelPoint.CalculateResult(_levelInfo.LevelPoint);
            var isOnline = false;
            var hasPrincess = false;
            var bestDoorsCount = 3;
            int? levelNumber = null;

            if (_levelInfo.LevelType == LevelType.Offline)
            {
                var offlineLevelInfo = _levelInfo as OfflineLevelInfo;
                levelNumber = offlineLevelInfo.Level.Number;
                isOnline = false;
                hasPrincess = Game.Level.HasPrincess(offlineLevelInfo.Level);
            }
            else if (_levelInfo.LevelType == LevelType.Online)
            {
                var onlineLevelInfo = _levelInfo as OnlineLevelInfo;

                if (onlineLevelInfo.Player.SummaryFriendData.DoorsCount != 0)
                {
                    bestDoorsCount = onlineLevelInfo.Player.SummaryFriendData.DoorsCount;
                }

                isOnline = true;
                hasPrincess = true;
            }
            else if (_levelInfo.LevelType == LevelType.FakeOnlineAttack || _levelInfo.LevelType == LevelType.FakeOnlineRevenge)
            {
                var onlineLevelInfo = _levelInfo as FakeOnlineLevelInfo;
                bestDoorsCount = onlineLevelInfo.Player.SummaryFriendData.DoorsCount;

                isOnline = true;
                hasPrincess = true;
            }

            // Counterpart of SetRemoveLifeAfterStartGame in PlayOnlineLevelInternal; it runs on
            // every pass before the end screens.
            Game.Life.DisableRemoveLifeAfterStartGame();

            if (hasPrincess)
            {
                var ui = Ui.LevelPassRewardUi;
                ui.Configure(isOnline, levelPointResult, _levelInfo.LevelPoint.AuthorScore, bestDoorsCount, levelNumber, OnRewardFinish);
                Ui.ShowUiObject(ui, null);
            }
            else
            {
                // Without a princess, the summary is shown directly with no reward.
                EndLevel(null);
            }
        }

        /// <summary>
        /// Callback from the reward screen, which hands the collected rewards to EndLevel.
        /// </summary>
        private void OnRewardFinish(ILevelPassReward[] collectedRewards)
        {
            EndLevel(collectedRewards);
        }

        /// <summary>
        /// The offline failed popup has no second callback. Every other type gets FailOnlineLevel,
        /// which acts only for OnlineLevelInfo.
        /// </summary>
        private void OnLevelFailedInternal()
        {
            if (_levelInfo.LevelType == LevelType.Offline)
            {
                var offlineLevelInfo = _levelInfo as OfflineLevelInfo;
                Game.Analytics.LevelFailedEvent(offlineLevelInfo.Level.Number);
                _levelFailedUiContent = Ui.ShowLevelFailedPopup(PlayAgain, null);
            }
            else
            {
                Game.Analytics.ChallengeFailedEvent();
                _levelFailedUiContent = Ui.ShowLevelFailedPopup(PlayAgain, FailOnlineLevel);
            }
        }

        /// <summary>
        /// In premium mode, neither a life is taken nor the level failed. Otherwise, a set flag
        /// costs one life before FailLevel runs.
        /// </summary>
        private void OnPlayerLostAttempt(object sender, EventArgs<bool> e)
        {
            if (Game.Version.PremiumMode) return;

            if (e.Data)
            {
                // Offline levels book the life as a level loss. Every other type books it as a challenge loss.
                var resourceItemType = _levelInfo.LevelType == LevelType.Offline ? ResourceItemType.Level : ResourceItemType.Challange;
                Game.Store.TakeLives(1, resourceItemType, "lost");
            }
            FailLevel();
        }

        /// <summary>
        /// Ghost types are not recorded. Each move is added to the action history and also raises
        /// MoveCount, which is part of the LevelPoint later passed to CalculateResult.
        /// </summary>
        private void OnMoveRequested(object sender, PlayerMoveRequestedEventArgs e)
        {
            if (_levelInfo.LevelType == LevelType.GhostModeOffline || _levelInfo.LevelType == LevelType.GhostModeOnline) return;

            _levelInfo.LevelStatistics.AddMoveToActionHistory(e.MoveRequest);
            _levelInfo.LevelPoint.MoveCount++;
        }

        private void OnTurnRequested(object sender, PlayerTurnRequestedEventArgs e)
        {
            if (_levelInfo.LevelType == LevelType.GhostModeOffline || _levelInfo.LevelType == LevelType.GhostModeOnline) return;

            _levelInfo.LevelStatistics.AddTurnToActionHistory(e.TurnRequest);
        }

        private void OnStopRequested(object sender, PlayerStopRequestedEventArgs e)
        {
            if (_levelInfo.LevelType == LevelType.GhostModeOffline || _levelInfo.LevelType == LevelType.GhostModeOnline) return;

            _levelInfo.LevelStatistics.AddStopToActionHistory();
        }

        private void OnShootRequested(object sender, PlayerShootRequestedEventArgs e)
        {
            if (_levelInfo.LevelType == LevelType.GhostModeOffline || _levelInfo.LevelType == LevelType.GhostModeOnline) return;

            _levelInfo.LevelStatistics.AddShootToActionHistory(e.ShootRequest);
        }

        /// <summary>
        /// Adds one per event regardless of the event's value, so an event carrying 5 still adds 1.
        /// </summary>
        private void OnCoinsCollected(object sender, EventArgs<int> e)
        {
            if (_levelInfo.LevelType == LevelType.GhostModeOffline || _levelInfo.LevelType == LevelType.GhostModeOnline) return;

            _levelInfo.LevelPoint.CollectedCoinsValue++;
        }

        /// <summary>
        /// Logs a level or challenge start, reloads board health, then starts the level info.
        /// </summary>
        protected void StartLevel()
        {
            GameAnalyticsEvent(o => Game.Analytics.LevelStartedEvent(o.Level.Number), o => Game.Analytics.ChallengeStartedEvent());
            BoardHealthInfo.Instance.Reload();
            _levelInfo.StartLevel();
        }

        /// <summary>
        /// Rebuilds in Play mode whatever the current mode is, then restarts the level info.
        /// </summary>
        public void RestartLevel()
        {
            GameAnalyticsEvent(o => Game.Analytics.LevelTryAgainEvent(o.Level.Number), o => Game.Analytics.ChallengeTryAgainEvent());

            boardBuilderBehavior.Rebuild(_levelInfo.LevelComplex.Level, BoardOperationMode.Play, true);
            _levelInfo.RestartLevel();
        }

        /// <summary>
        /// Needs at least one life; with none, the out-of-life popup opens over the stored failed
        /// popup. The Ghost booster check runs after SubtractBoosters, against the same selected
        /// set. With a ghost, the level info becomes a ghost variant and the board is rebuilt in
        /// GhostMode. Without one, health reloads and RestartLevel runs.
        /// </summary>
        public void PlayAgain()
        {
            var livesQuantity = Game.Store.GetLivesBalance();

            if (livesQuantity > 0)
            {
                BoardHealthInfo.Instance.DisableReload = true;
                BoardOperationInfo.Instance.BoardObjectsActivityMode = BoardObjectActivityMode.Active;
                BoardSelectedBoosterManager.Instance.SubtractBoosters();

                if (BoardSelectedBoosterManager.Instance.SelectedBoosters.Contains(BoosterTypes.Ghost))
                {
                    // LevelLoader's level type, not _levelInfo, decides between offline and online
                    // ghost.
                    if (LevelLoader.Instance.LevelType == LevelType.Offline)
                    {
                        LevelLoader.Instance.LevelType = LevelType.GhostModeOffline;
                        var selectedOfflineLevelInfo = (_levelInfo as OfflineLevelInfo);
                        _levelInfo = new GhostOfflineLevelInfo(selectedOfflineLevelInfo.LevelComplex);
                        InitializeGhostMode((IGhostLevelInfo)_levelInfo);
                    }
                    else
                    {
                        // SetOnlineGhostMode replaces _levelInfo only for OnlineLevelInfo or
                        // FakeOnlineLevelInfo, and it also attaches GhostModeExited.
                        LevelLoader.Instance.LevelType = LevelType.GhostModeOnline;
                        SetOnlineGhostMode();
                    }
                    boardBuilderBehavior.Rebuild(_levelInfo.LevelComplex.Level, BoardOperationMode.GhostMode, true);
                    _levelInfo.RestartLevel();
                }
                else
                {
                    BoardHealthInfo.Instance.Reload();
                    RestartLevel();
                }
            }
            else
            {
                Ui.ShowOutOfLifePopup(_levelFailedUiContent);
            }
        }

        /// <summary>
        /// Delegates to the level info; called after a lost attempt.
        /// </summary>
        public void FailLevel()
        {
            _levelInfo.FailLevel();
        }

        /// <summary>
        /// Reports the loss to the server with the rival's platform, the stream id and the attempt
        /// count. It does nothing when no level is loaded or when the info is not an
        /// OnlineLevelInfo, such as offline, fake online or ghost.
        /// </summary>
        private void FailOnlineLevel()
        {
            if (_levelInfo == null)
            {
                return;
            }

            var onlineLevelInfo = _levelInfo as OnlineLevelInfo;
            if (onlineLevelInfo == null)
            {
                return;
            }

            var request = new FailOnlineLevelRequest(
                onlineLevelInfo.Player.SummaryFriendData.Platform,
                onlineLevelInfo.PlaybackStreamId,
                onlineLevelInfo.NumberOfAttempts);

            Game.Server.FailOnlineLevel(request);
        }

        /// <summary>
        /// Only the last collected reward is passed on: rewards of [coins, princess] give princess,
        /// and null or empty gives null.
        /// </summary>
        public void EndLevel(ILevelPassReward[] collectedRewards)
        {
            var lastReward = (collectedRewards != null && collectedRewards.Length > 0) ?
                collectedRewards[collectedRewards.Length - 1] : null;

            var ui = EndLevelAndGetSummaryUi(lastReward);

            Ui.ShowUiObject(ui, null);
        }

        /// <summary>
        /// Dispatches by level type and returns the configured summary screen without showing it.
        /// Any other type throws InvalidOperationException.
        /// </summary>
        public UiBehaviour EndLevelAndGetSummaryUi(ILevelPassReward reward)
        {
            if (_levelInfo.LevelType == LevelType.Offline)
            {
                return EndOfflineLevel(reward);
            }
            else if (_levelInfo.LevelType == LevelType.Online)
            {
                return EndOnlineLevel(reward);
            }
            else if (_levelInfo.LevelType == LevelType.FakeOnlineAttack || _levelInfo.LevelType == LevelType.FakeOnlineRevenge)
            {
                return EndFakeOnlineLevel(reward);
            }

            throw new InvalidOperationException("Cannot show level summary if LevelType is different than LevelType.Offline or LevelType.Online or LevelType.FakeOnlineRevenge or LevelType.FakeOnlineRevenge");
        }

        private UiBehaviour EndOfflineLevel(ILevelPassReward reward)
        {
            var offlineLevelInfo = _levelInfo as OfflineLevelInfo;

            // IsCompleted is read before CompleteOfflineLevel runs, so the unlock and rating
            // checks see the state from before this pass.
            if (!offlineLevelInfo.Level.IsCompleted)
            {
                Game.Inventory.CheckAndSetNewBoardObjectUnlocked(offlineLevelInfo.Level.Number);
                Game.RatingApp.CheckAndSetIsAppRatingCanShow(offlineLevelInfo.Level.Number);
            }

            var levelFullResult = Game.LevelComplete.CompleteOfflineLevel(offlineLevelInfo, reward);
            var nextLevel = Game.Level.GetNextLevel(offlineLevelInfo.Level.Id);
            // For example, a level text of "Level" and number 12 gives "LEVEL 12".
            var title = string.Format("{0} {1}", Texts.UI_Level.ToUpper(), offlineLevelInfo.Level.Number);
            // A null score becomes 0, and the next level id is null when there is no next level.
            var summary = new LevelBoardSummary(title, levelFullResult, reward, offlineLevelInfo.Level.Score ?? 0,
                offlineLevelInfo.Level.Id, nextLevel != null ? nextLevel.Id : null);
            Game.Analytics.LevelCompletedEvent(offlineLevelInfo.Level.Number,
                levelFullResult.Stars, levelFullResult.Coins, reward != null && reward.Type == LevelPassRewardType.Princess);

            return CreateSummary(summary);
        }

        /// <summary>
        /// The Ghost booster is checked here, before PlayOnlineLevelInternal subtracts the
        /// boosters. The story event is raised after the board is rebuilt and health is reloaded.
        /// </summary>
        public void PlayOnlineLevel()
        {
            var boardOperationMode = BoardOperationMode.Play;

            if (BoardSelectedBoosterManager.Instance.SelectedBoosters.Contains(BoosterTypes.Ghost))
            {
                boardOperationMode = BoardOperationMode.GhostMode;
                SetOnlineGhostMode();
            }

            PlayOnlineLevelInternal(boardOperationMode);
            BoardHealthInfo.Instance.Reload();
            MainStoryEventAggregator.RaiseOnlineLevelPlayStarted();
        }

        /// <summary>
        /// A real online level keeps its playback stream id in the ghost info; a fake online level
        /// gets null. The exit handler is attached remove-then-add, so repeated ghost starts leave
        /// a single subscription.
        /// </summary>
        private void SetOnlineGhostMode()
        {
            var onlineLevelInfo = _levelInfo as OnlineLevelInfo;
            if (onlineLevelInfo != null)
            {
                _levelInfo = new GhostOnlineLevelInfo(_levelInfo.LevelComplex, onlineLevelInfo.Player, onlineLevelInfo.PlaybackStreamId);
                LevelLoader.Instance.LevelType = LevelType.GhostModeOnline;
                InitializeGhostMode((IGhostLevelInfo)_levelInfo);
            }

            var fakeOnlineLevelInfo = _levelInfo as FakeOnlineLevelInfo;
            if (fakeOnlineLevelInfo != null)
            {
                _levelInfo = new GhostOnlineLevelInfo(_levelInfo.LevelComplex, fakeOnlineLevelInfo.Player, null);
                LevelLoader.Instance.LevelType = LevelType.GhostModeOnline;
                InitializeGhostMode((IGhostLevelInfo)_levelInfo);
            }
                        
            BoardStateEventAggregator.Instance.GhostModeExited -= BoardStateEventAggregator_GhostModeExited;
            BoardStateEventAggregator.Instance.GhostModeExited += BoardStateEventAggregator_GhostModeExited;
        }

        /// <summary>
        /// Leaving ghost mode always creates an OnlineLevelInfo that carries over the ghost's
        /// player and stream id, and the cast throws if the info is not a GhostOnlineLevelInfo.
        /// Play is then re-enabled and resubscribed, the board is rebuilt in Play mode, and the
        /// level is started. The rebuild step also logs a challenge start and subtracts boosters
        /// again.
        /// </summary>
        private void BoardStateEventAggregator_GhostModeExited(object sender, EventArgs e)
        {
            LevelLoader.Instance.LevelType = LevelType.Online;
            var ghostOnlineLevelInfo = (GhostOnlineLevelInfo)_levelInfo;
            _levelInfo = new OnlineLevelInfo(ghostOnlineLevelInfo.LevelComplex, ghostOnlineLevelInfo.Player, ghostOnlineLevelInfo.PlaybackStreamId);
            SetLevelToPlay();
            PlayOnlineLevelInternal(BoardOperationMode.Play);
            _levelInfo.StartLevel();
            BoardHealthInfo.Instance.Reload();
        }

        /// <summary>
        /// Logs a challenge start, marks a life to be removed after the start, consumes boosters
        /// and rebuilds the board in the given mode.
        /// </summary>
        private void PlayOnlineLevelInternal(BoardOperationMode boardOperationMode)
        {
            Game.Analytics.ChallengeStartedEvent();
            Game.Life.SetRemoveLifeAfterStartGame();

            BoardSelectedBoosterManager.Instance.SubtractBoosters();
            boardBuilderBehavior.Rebuild(_levelInfo.LevelComplex.Level, boardOperationMode, true);
        }

        /// <summary>
        /// Titles the summary with the rival's name and uses the level's author score.
        /// </summary>
        public UiBehaviour EndOnlineLevel(ILevelPassReward reward)
        {
            var onlineLevelInfo = _levelInfo as OnlineLevelInfo;
            var levelFullResult = Game.LevelComplete.CompleteOnlineLevel(onlineLevelInfo, reward);
            var summary = new LevelBoardSummary(onlineLevelInfo.Player.PlayerName, levelFullResult, reward, onlineLevelInfo.LevelPoint.AuthorScore);
            Game.Analytics.ChallengeCompletedEvent(levelFullResult.Stars, levelFullResult.Coins, reward != null && reward.Type == LevelPassRewardType.Princess);

            return CreateSummary(summary);
        }

        /// <summary>
        /// Same flow as EndOnlineLevel, but completed through the fake-online path.
        /// </summary>
        public UiBehaviour EndFakeOnlineLevel(ILevelPassReward reward)
        {
            var onlineLevelInfo = _levelInfo as FakeOnlineLevelInfo;
            var levelFullResult = Game.LevelComplete.CompleteFakeOnlineLevel(onlineLevelInfo, reward);
            var summary = new LevelBoardSummary(onlineLevelInfo.Player.PlayerName, levelFullResult, reward, onlineLevelInfo.LevelPoint.AuthorScore);
            Game.Analytics.ChallengeCompletedEvent(levelFullResult.Stars, levelFullResult.Coins, reward != null && reward.Type == LevelPassRewardType.Princess);

            return CreateSummary(summary);
        }

        /// <summary>
        /// Charges the skip cost only if the store allows it, passing the online screen along. On
        /// success, the loader is asked to skip this stream, and the LevelLoaded event that follows
        /// clears and rebuilds the board.
        /// </summary>
        public void SkipOnlineLevel()
        {
            if (Game.StoreTaker.IsTakeCoinsPossible(Game.Config.CoinCostForSkipOnlineLevel, Ui.PlayOnlineUi))
            {
                Game.Analytics.ChallengeSkipedEvent();
                Ui.ShowLoadingUi(Ui.PlayOnlineUi);
                var onlineLevelInfo = _levelInfo as OnlineLevelInfo;
                LevelLoader.Instance.SkipOnlineLevel(onlineLevelInfo.PlaybackStreamId);
            }
        }

        /// <summary>
        /// Configures the single summary screen instance held by UiManager; the caller decides when
        /// to show it.
        /// </summary>
        private UiBehaviour CreateSummary(LevelBoardSummary levelBoardSummary)
        {
            LevelPassSummaryUiBehaviour ui = Ui.LevelPassSummaryUi;
            ui.SetConfiguration(levelBoardSummary);
            return ui;
        }

        /// <summary>
        /// Each fake online type maps to the same mode as its real counterpart, and both ghost
        /// types map to GhostMode. Any other type throws InvalidOperationException.
        /// </summary>
        private void SetBoardOperationModeByLevelType()
        {
            BoardOperationMode boardOperationMode = BoardOperationMode.None;
            switch (LevelLoader.Instance.LevelType)
            {
                case LevelType.Offline:
                    boardOperationMode = BoardOperationMode.Play;
                    break;
                case LevelType.Online:
                    boardOperationMode = BoardOperationMode.PlayPreview;
                    break;
                case LevelType.Revenge:
                    boardOperationMode = BoardOperationMode.RevengePreview;
                    break;
                case LevelType.Replay:
                    boardOperationMode = BoardOperationMode.Replay;
                    break;
                case LevelType.GhostModeOffline:
                case LevelType.GhostModeOnline:
                    boardOperationMode = BoardOperationMode.GhostMode;
                    break;
                case LevelType.FakeOnlineAttack:
                    boardOperationMode = BoardOperationMode.PlayPreview;
                    break;
                case LevelType.FakeOnlineRevenge:
                    boardOperationMode = BoardOperationMode.RevengePreview;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            BoardOperationInfo.Instance.BoardOperationMode = boardOperationMode;
        }

        /// <summary>
        /// Offline goes to the first callback. Every other type goes to the second, receiving
        /// _levelInfo as OnlineLevelInfo, which is null for other types. The online callbacks in
        /// this class ignore that argument.
        /// </summary>
        private void GameAnalyticsEvent(Action<OfflineLevelInfo> offlineLevelEvent, Action<OnlineLevelInfo> onlineLevelEvent)
        {
            if (_levelInfo.LevelType == LevelType.Offline)
            {
                var offlineLevelInfo = _levelInfo as OfflineLevelInfo;
                if (offlineLevelEvent != null)
                {
                    offlineLevelEvent(offlineLevelInfo);
                }
            }
            else
            {
                var onlineLevelInfo = _levelInfo as OnlineLevelInfo;
                if (onlineLevelEvent != null)
                {
                    onlineLevelEvent(onlineLevelInfo);
                }
            }
        }
    }
}
