/*
 * Drives the heads-up display: it mirrors the player's wallet, lives, experience and in-level
 * counters into UI widgets and shows or hides panels and buttons by active scene and board
 * operation mode. Start fills the widgets once from HudData, subscribes to HudData and to the
 * board, editor, controller, mode and welcome-offer event sources, and starts a one-second Tick
 * for the life countdown; OnDestroy unsubscribes again. Each board build runs EnablePanels, fills
 * the level info, and prepares the list of elements under the level name. Update then slides that
 * list upward every frame. Button handlers route back, restart, shop and popup actions by scene
 * and mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Foundation;

using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Action = System.Action;

namespace Passage.Assets.Scripts.UI.Hud
{
    /// <summary>
    /// Content is a HudData supplied by the base class; the handlers below assume it is set once
    /// Start has run.
    /// </summary>
    public class HudUiBehaviour : UiBehaviour<HudData>
    {
        public Canvas LeftPanelCanvas;

        public Text lifeValueText;
        public GameObject lifeWaitingTimePanel;
        public Text lifeWaitingTimeText;
        public IncrementTextBehaviour coinValueText;
        public IncrementTextBehaviour gemValueText;
        public Text levelExperienceText;
        public Scrollbar levelExperienceScrollBar;

        public GameObject pass1Checked;
        public GameObject pass2Checked;

        public Text exitKeysValueText;
        public Text objectsCountValueText;
        public Text fieldsCountValueText;
        public Text magicPotionCountValueText;

        public Button CoinButton;
        public RectTransform CoinBackground;
        public GameObject CoinPlusImage;
        public LayoutElement CoinPanel;

        public WaitingTimer SpecialOfferTimer;
        public Image playerPhoto;

        /// <summary>
        /// Read and cleared by Update; when non-null, Update loads the image once and sets the
        /// field back to null.
        /// </summary>
        private string _photoUrl;

        public GameObject levelName;
        public GameObject levelNumber;
        public GameObject levelPanel;
        public GameObject lifePanel;
        public GameObject healthPanel;
        public GameObject coinPanel;
        public GameObject diamondsPanel;
        public GameObject objectsPanel;
        public GameObject fieldsPanel;
        public GameObject testPassPanel;
        public GameObject exitKeysPanel;
        public GameObject exitKeysLastChecked;
        public GameObject portalKeysPanel;
        public GameObject magicPotionPanel;
        public GameObject coinsCollectedPanel;
        public GameObject specialOfferPanel;

        public GameObject settingButton;
        public GameObject restartButton;
        public GameObject exitButton;
        public GameObject defenseLogButton;
        public GameObject leaderboardButton;

        public GameObject portalKeyPrefab;

        /// <summary>
        /// Holds one spawned key widget per portal type collected on the current board;
        /// ResetPortalKeys destroys and clears them all.
        /// </summary>
        private readonly Dictionary<PortalBoardObjectType, PortalKeyBehaviour> _keysBehavior = new Dictionary<PortalBoardObjectType, PortalKeyBehaviour>();

        public Text levelNameText;
        public Text levelNumberText;
        public UiGhostModeBehavior ghostModePanel;

        public RectTransform levelNameContent;
        public RectTransform levelNumberContent;
        public RectTransform healthContent;
        public RectTransform keysContent;
        public RectTransform portalKeysContent;
        public RectTransform magicPotionContent;

        /// <summary>
        /// Set by SetElementsUnderNameToChange; Update moves the level name block only while this
        /// is true and the level name is active.
        /// </summary>
        private bool _hideLevelNameAndMoveRelatedElements;
        /// <summary>
        /// True when the magic potion block was put into the sliding list, so
        /// SetOffsetIfNameVisible also pushes it down under the name.
        /// </summary>
        private bool _isShurikenInside;
        /// <summary>
        /// Index 0 is always levelNameContent, because SetElementsUnderNameToChange adds it first;
        /// Update reads its height to decide when the slide stops.
        /// </summary>
        private List<RectTransform> _elementsUnderNameToChangePosition = new List<RectTransform>();

        public LayoutElement portalKeysLayout;

        public Animator energyAnimator;

        /// <summary>
        /// The slide in Update stops once the level name block reaches this anchored height.
        /// </summary>
        private const float LevelNameOffsetToHide = 77f;
        /// <summary>
        /// The *IfNameVisible offsets place each block below a visible level name before Update
        /// slides them all upward together.
        /// </summary>
        private const float LevelNumberOffsetIfNameVisible = -95f;
        private const float HealthOffsetIfNameVisible = -95f;
        private const float KeysOffsetIfNameVisible = -85f;
        private const float PortalKeysOffsetIfNameVisible = -90f;
        private const float ShurikenOffsetIfNameVisible = -85f;

        /// <summary>
        /// Last mode for which the name-panel layout was prepared; PrepareNamePanelDataToAnimation
        /// rebuilds the layout only when the mode differs.
        /// </summary>
        private BoardOperationMode _currentOperationMode;

        #region MonoBehaviour

        public override void Start()
        {
            base.Start();
            // Unity calls Tick by its string name, once at once and then every second, so renaming
            // Tick would stop the life countdown without any compile error.
            InvokeRepeating("Tick", 0f, 1f);
            this.UpdateContent(HudData.Instance);

            // Unsubscribing first keeps a handler from being attached twice if SubscribeEvents
            // already ran; removing a handler that was never added does nothing.
            UnsubscribeEvents();
            // SubscribeEvents reads Content with no null check, so Content must be non-null by
            // this point.
            SubscribeEvents();
            EnablePanels(BoardOperationInfo.Instance.BoardOperationMode);

            // Premium builds have no coin shop, so the coin button is disabled and its layout
            // shrunk.
            if (Game.Version.PremiumMode)
            {
                HideCoinShopButton();
            }

            // The offer countdown starts only when the offer panel would show and the offer
            // reports an end time; with no end time the timer is left alone.
            if (ShowWelcomeOffer())
            {
                var secondsToEnd = Game.WelcomeOffer.GetSecondsToEnd();

                if (secondsToEnd.HasValue)
                {
                    SpecialOfferTimer.Initialize(TimeSpan.FromSeconds(secondsToEnd.Value));
                    SpecialOfferTimer.StartCounting();
                }
            }
        }

        /// <summary>
        /// Performs the one-shot profile image load, then the level-name slide whose layout
        /// PrepareNamePanelDataToAnimation set up.
        /// </summary>
        public void Update()
        {
            if (_photoUrl != null)
            {
                LoadProfileImage();
                // LoadProfileImage has already passed the URL on, by value, to the cache lookup or
                // the coroutine, so clearing it here only stops the load repeating next frame.
                _photoUrl = null;
            }

            if (levelName.activeInHierarchy && _hideLevelNameAndMoveRelatedElements)
            {
                // All sliding elements move by the same amount, so the level name block's height
                // stands for the whole group.
                var yOffset = _elementsUnderNameToChangePosition[0].anchoredPosition.y;

                if (yOffset < LevelNameOffsetToHide)
                {
                    // The step grows with the current height, so the motion starts very slowly and
                    // speeds up. From y = 0 the first 60 fps frame moves about 0.00024 units;
                    // since dy/dt = 1.5·(y + 0.01), reaching 77 takes about ln(7701)/1.5, roughly
                    // six seconds.
                    var change = Time.deltaTime * 1.5f * (yOffset + 0.01f);

                    foreach (var icon in _elementsUnderNameToChangePosition)
                    {
                        if (icon != null && icon.transform != null)
                        {
                            // The offset is added to each element's own height, so blocks that
                            // began at different offsets keep their spacing while they rise.
                            icon.anchoredPosition = new Vector3(icon.anchoredPosition.x, icon.anchoredPosition.y + change);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no regeneration time set, SetLifeWaitingTime clears the countdown text; otherwise
        /// the text is refreshed every second.
        /// </summary>
        public void Tick()
        {
            if (Content != null)
            {
                SetLifeWaitingTime(Content.LifeRegenerationTime);
            }
        }

        #endregion

        #region UiBehaviour

        /// <summary>
        /// Re-read on every access, so EnablePanels always sees the story's current exit and
        /// restart permissions.
        /// </summary>
        private PersistentOutputDataV3 MainStoryOutput => MainStoryProvider.PersistentContext.Output;

        /// <summary>
        /// Full refresh of the wallet, life and experience widgets. The bar fill is the level
        /// progress fraction, for example 30 of 120 points gives a size of 0.25. The countdown
        /// panel shows only when no lives are left.
        /// </summary>
        protected override void FillContent(HudData content)
        {
            lifeValueText.text = content.LifeBalance.ToString();

            coinValueText.SetValue(content.CoinBalance);
            gemValueText.SetValue(content.GemBalance);

            levelExperienceText.text = content.Experience.Level.ToString();
            levelExperienceScrollBar.size = (float)content.Experience.LevelPoints / (float)content.Experience.LevelCapacity;

            lifeWaitingTimePanel.SetActive(content.LifeBalance == 0);
        }

        public override UiObjectType ObjectType
        {
            get { return UiObjectType.Hud; }
        }

        /// <summary>
        /// Unsubscribing from the long-lived singletons keeps them from calling handlers on a
        /// destroyed HUD.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            UnsubscribeEvents();
        }

        private void UnsubscribeEvents()
        {
            // Only the HudData subscriptions are guarded; the singleton events are unsubscribed
            // unconditionally.
            if (Content != null)
            {
                Content.CoinBalanceChanged -= Content_CoinBalanceChanged;
                Content.GemBalanceChanged -= Content_GemBalanceChanged;
                Content.LifeBalanceChanged -= Content_LifeBalanceChanged;
                Content.ExperienceChanged -= Content_ExperienceChanged;
                Content.LifeRegenerationTimeChanged -= Content_LifeRegenerationTimeChanged;
            }

            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested -= SetPassCount;
            BoardEditorLevelApprovalManager.Instance.LevelPassCountChanged -= OnLevelPassCountChanged;
            BoardStateEventAggregator.Instance.BoardBuildDone -= OnStateChanged;
            BoardStateEventAggregator.Instance.PlayerFailedToPass -= SetPassCount;
            BoardStateEventAggregator.Instance.PlayerSucceededToPass -= BoardStateEventAggregator_LevelPassed;
            BoardStateEventAggregator.Instance.MainKeyCollected -= OnMainKeyCollected;
            BoardStateEventAggregator.Instance.PortalKeyCollected -= OnPortalKeyCollected;
            BoardStateEventAggregator.Instance.BulletCollected -= OnMagicPotionChanged;
            BoardStateEventAggregator.Instance.MagicPotionUsed -= OnMagicPotionChanged;
            BoardStateEventAggregator.Instance.HealthChanged -= OnHealthChanged;
            BoardStateEventAggregator.Instance.FieldsCountChanged -= OnFieldsCountChanged;
            BoardStateEventAggregator.Instance.ObjectsCountChanged -= OnObjectsCountChanged;
            BoardStateEventAggregator.Instance.ReplayActionStart -= OnReplayActionStart;
            BoardStateEventAggregator.Instance.RewardDoorTryAgainEnabled -= OnRewardDoorTryAgainEnabled;

            XBoxControllerManager.Instance.ButtonYPressed -= OnReset;

            BoardOperationInfo.Instance.OnBoardOperationModeChanged -= BoardOperationInfo_OnBoardOperationModeChanged;

            Game.WelcomeOffer.OnBoughtSuccess -= OnWelcomeOfferBoughtSuccess;
        }

        private void SubscribeEvents()
        {
            Content.CoinBalanceChanged += Content_CoinBalanceChanged;
            Content.GemBalanceChanged += Content_GemBalanceChanged;
            Content.LifeBalanceChanged += Content_LifeBalanceChanged;
            Content.ExperienceChanged += Content_ExperienceChanged;
            Content.LifeRegenerationTimeChanged += Content_LifeRegenerationTimeChanged;

            BoardEditorManagementEventAggregator.Instance.RestartAliveLevelRequested += SetPassCount;
            BoardEditorLevelApprovalManager.Instance.LevelPassCountChanged += OnLevelPassCountChanged;
            BoardStateEventAggregator.Instance.BoardBuildDone += OnStateChanged;
            BoardStateEventAggregator.Instance.PlayerFailedToPass += SetPassCount;
            BoardStateEventAggregator.Instance.PlayerSucceededToPass += BoardStateEventAggregator_LevelPassed;
            BoardStateEventAggregator.Instance.MainKeyCollected += OnMainKeyCollected;
            BoardStateEventAggregator.Instance.PortalKeyCollected += OnPortalKeyCollected;
            BoardStateEventAggregator.Instance.BulletCollected += OnMagicPotionChanged;
            BoardStateEventAggregator.Instance.MagicPotionUsed += OnMagicPotionChanged;
            BoardStateEventAggregator.Instance.HealthChanged += OnHealthChanged;
            BoardStateEventAggregator.Instance.FieldsCountChanged += OnFieldsCountChanged;
            BoardStateEventAggregator.Instance.ObjectsCountChanged += OnObjectsCountChanged;
            BoardStateEventAggregator.Instance.ReplayActionStart += OnReplayActionStart;
            BoardStateEventAggregator.Instance.RewardDoorTryAgainEnabled += OnRewardDoorTryAgainEnabled;

            XBoxControllerManager.Instance.ButtonYPressed += OnReset;

            BoardOperationInfo.Instance.OnBoardOperationModeChanged += BoardOperationInfo_OnBoardOperationModeChanged;

            Game.WelcomeOffer.OnBoughtSuccess += OnWelcomeOfferBoughtSuccess;
        }

        /// <summary>
        /// The controller's Y button acts as restart only while the restart button is visible and
        /// no modal is open, so it never fires behind a dialog or in modes without restart.
        /// </summary>
        private void OnReset(object sender, EventArgs args)
        {
            if (restartButton.activeInHierarchy && !UiManager.Instance.IsActive(UiObjectType.Modal))
            {
                Reset();
            }
        }

        /// <summary>
        /// Moves the coin background 55 units left and fixes the panel width at 245, closing the
        /// gap left by the hidden plus sign.
        /// </summary>
        private void HideCoinShopButton()
        {
            CoinButton.enabled = false;
            CoinBackground.localPosition = new Vector3(CoinBackground.localPosition.x - 55f, CoinBackground.localPosition.y, CoinBackground.localPosition.z);
            CoinPlusImage.SetActive(false);
            CoinPanel.minWidth = 245f;
        }

        public void ShowOptionsUi()
        {
            Ui.ShowOptionsUi(null);
        }

        public void ShowShopUi()
        {
            Ui.ShowShopPopup();
        }

        /// <summary>
        /// The popup opens only when no lives remain; otherwise the tap does nothing.
        /// </summary>
        public void ShowOutOfLifeUi()
        {
            if (Content.LifeBalance == 0)
            {
                Ui.ShowOutOfLifePopup(null);
            }
        }

        /// <summary>
        /// The editor modes are checked before the executor scene, so EditApproval and EditPreview
        /// always return to the editor whatever scene is active.
        /// </summary>
        public void GoBack()
        {
            string activeSceneName = SceneManager.GetActiveScene().name;

            if (activeSceneName == "CastleScene")
            {
                Game.Navigation.LoadLevelBoard();
            }
            else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditApproval || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditPreview)
            {
                UiManager.Instance.HideUiTapOnScreenToExitFreeCameraMode();
                new GoBackToEditorAction().Execute(null);
            }
            else if (activeSceneName == "PassageBoardExecutorScene")
            {
                if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play)
                {
                    // Leaving a live level goes through a confirmation. If confirmed, it counts as
                    // a failed attempt, costs one health point and resets the attempts indicator
                    // before loading the level board.
                    Ui.ShowLevelExitPopup(()=>
                        {
                            LevelActions.LevelFailedAction();
                            BoardHealthInfo.Instance.TakeHealth(1);
                            LevelAttemptsIndicatorBehavior.Current.ResetInfo();
                            Game.Navigation.LoadLevelBoard();
                        });

                }
                else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Replay)
                {
                    Game.Navigation.LoadLevelBoard();
                }
                else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.PlayPreview || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.RevengePreview)
                {
                    // Fake online levels have nothing to cancel on the server, so they just
                    // navigate back.
                    if (LevelLoader.Instance.LevelType == LevelType.FakeOnlineAttack || LevelLoader.Instance.LevelType == LevelType.FakeOnlineRevenge)
                    {
                        Game.Navigation.LoadLevelBoard();
                    }
                    else
                    {
                        // The cast requires the current level info to be an OnlineLevelInfo. The
                        // server is told to cancel the playback stream with the opponent's
                        // platform and stream id, and then the board is loaded.
                        var onlineLevelInfo = (OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo;
                        var cancelOnlineLevelRequest = new CancelOnlineLevelRequest(onlineLevelInfo.Player.SummaryFriendData.Platform, onlineLevelInfo.PlaybackStreamId);
                        Game.Server.CancelOnlineLevel(cancelOnlineLevelRequest);
                        Game.Navigation.LoadLevelBoard();
                    }
                }
            }
        }

        public void DefenseLog()
        {
            var streams = Game.DefenseLog.GetAllStreams();
            Ui.ShowDefenseLogUi(streams, null);
        }

        public void Leaderboard()
        {
            Ui.ShowLeaderboardsUi(null);
        }

        /// <summary>
        /// Play and PlayPreview restarts cost one health point and are reported as a failed pass.
        /// EditPreview asks for the edited level to be previewed again. Any other mode raises a
        /// restart of the alive level, which also refreshes the pass checkmarks through
        /// SetPassCount.
        /// </summary>
        public void Reset()
        {
            if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.PlayPreview)
            {
                BoardHealthInfo.Instance.TakeHealth(1);
                BoardStateEventAggregator.Instance.RaisePlayerFailedToPass(true);
            }
            else if (BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditPreview)
            {
                BoardEditorManagementEventAggregator.Instance.RaisePreviewEditedLevelRequested();
            }
            else
            {
                BoardEditorManagementEventAggregator.Instance.RaiseRestartAliveLevelRequested();
            }
        }

        /// <summary>
        /// Recomputes every panel and button from the active scene, the given mode, premium mode
        /// and what the board holds. It is run on start, on mode change, on board build and on
        /// pass-count change, so each call must fully restore state rather than toggle it.
        /// </summary>
        public void EnablePanels(BoardOperationMode operationMode)
        {
            string activeSceneName = SceneManager.GetActiveScene().name;

            levelPanel.SetActive(activeSceneName == "LevelBoardScene" || activeSceneName == "CastleScene");
            lifePanel.SetActive((activeSceneName == "LevelBoardScene" || activeSceneName == "CastleScene") && !Game.Version.PremiumMode);
            coinPanel.SetActive(activeSceneName == "LevelBoardScene" || activeSceneName == "CastleScene" || operationMode == BoardOperationMode.Edit || operationMode == BoardOperationMode.PlayPreview);
            diamondsPanel.SetActive((activeSceneName == "LevelBoardScene" || activeSceneName == "CastleScene" || operationMode == BoardOperationMode.Edit) && !Game.Version.PremiumMode);
            objectsPanel.SetActive(operationMode == BoardOperationMode.Edit);
            fieldsPanel.SetActive(operationMode == BoardOperationMode.Edit);
            testPassPanel.SetActive(operationMode == BoardOperationMode.EditApproval);
            // Counter panels such as keys, portal keys, potion and collected coins appear only
            // when the board actually contains that item.
            exitKeysPanel.SetActive((operationMode == BoardOperationMode.EditApproval || operationMode == BoardOperationMode.Play) && BoardCollectedItemInfo.Instance.MainKeysCount > 0);
            portalKeysPanel.SetActive((operationMode == BoardOperationMode.EditApproval || operationMode == BoardOperationMode.Play) && BoardCollectedItemInfo.Instance.AvailablePortalKeys.Count > 0);
            healthPanel.SetActive(operationMode == BoardOperationMode.Play || operationMode == BoardOperationMode.PlayPreview || operationMode == BoardOperationMode.RevengePreview);
            magicPotionPanel.SetActive((operationMode == BoardOperationMode.EditApproval || operationMode == BoardOperationMode.Play || operationMode == BoardOperationMode.PlayPreview || operationMode == BoardOperationMode.RevengePreview) && BoardCollectedItemInfo.Instance.MagicPotionExists);
            coinsCollectedPanel.SetActive(operationMode == BoardOperationMode.Play && BoardCollectedItemInfo.Instance.CoinsCount > 0);
            specialOfferPanel.SetActive(ShowWelcomeOffer());

            settingButton.SetActive(activeSceneName == "LevelBoardScene" || activeSceneName == "CastleScene");
            // The defense log button needs the level board scene and either a stored log or at
            // least one recorded attack.
            defenseLogButton.SetActive(activeSceneName == "LevelBoardScene" && (Game.DefenseLog.HasAnyDefenseLog || Game.DefenseStatistics.TotalAttacks > 0));
            leaderboardButton.SetActive(false);
            
            // Exit is shown in the castle. Elsewhere it is hidden in the level board scene and in
            // Edit and GhostMode. In Play it is shown only for offline levels, with no level info,
            // or when the story allows exiting attack scenes.
            exitButton.SetActive(
                activeSceneName == "CastleScene"
                ||
                (
                    activeSceneName != "LevelBoardScene" &&
                    operationMode != BoardOperationMode.Edit &&
                    operationMode != BoardOperationMode.GhostMode &&
                    (
                        operationMode != BoardOperationMode.Play ||
                        LevelLoader.Instance.CurrentLevelInfo == null ||
                        LevelLoader.Instance.CurrentLevelInfo.LevelType == LevelType.Offline
                        || MainStoryOutput.AttackExplanation.ExitAllowedInAttackScene
                    )
                ));
            
            // Restart shows only in EditApproval, EditPreview or Play, and then only while the
            // main story allows restarting.
            restartButton.SetActive((operationMode == BoardOperationMode.EditApproval || operationMode == BoardOperationMode.EditPreview || operationMode == BoardOperationMode.Play) && MainStoryOutput.ExecutorExplanation.RestartLevelAllowed);
            ghostModePanel.gameObject.SetActive(activeSceneName == "PassageBoardExecutorScene" && operationMode == BoardOperationMode.GhostMode);
        }

        public void ShowWelomeOffer()
        {
            UiManager.Instance.ShowWelcomeOfferPopup();
        }

        #endregion

        #region Content

        private void Content_CoinBalanceChanged(object sender, EventArgs<int> e)
        {
            // Passes the event's value to IncrementValue, unlike FillContent, which uses SetValue.
            coinValueText.IncrementValue(e.Data);
        }

        /// <summary>
        /// Keeps the countdown panel in step with the balance, shown only at zero lives, as
        /// FillContent does.
        /// </summary>
        private void Content_LifeBalanceChanged(object sender, EventArgs<int> e)
        {
            lifeValueText.text = e.Data.ToString();
            lifeWaitingTimePanel.SetActive(e.Data == 0);
        }

        private void Content_GemBalanceChanged(object sender, EventArgs<int> e)
        {
            gemValueText.IncrementValue(e.Data);
        }

        private void Content_ExperienceChanged(object sender, EventArgs<Passage.Assets.Scripts.GameManagment.Experience> e)
        {
            levelExperienceText.text = e.Data.Level.ToString();
            levelExperienceScrollBar.size = (float)e.Data.LevelPoints / (float)e.Data.LevelCapacity;
        }

        private void Content_LifeRegenerationTimeChanged(object sender, EventArgs<DateTime?> e)
        {
            SetLifeWaitingTime(e.Data);
        }

        #endregion
        
        /// <summary>
        /// A mode switch re-runs the whole panel layout for the new mode.
        /// </summary>
        private void BoardOperationInfo_OnBoardOperationModeChanged(object sender, EventArgs<BoardOperationMode> e)
        {
            EnablePanels(e.Data);
        }

        #region State Events

        /// <summary>
        /// The order matters. EnablePanels and SetLevelInfoData set which panels are active before
        /// PrepareNamePanelDataToAnimation reads activeInHierarchy to choose which blocks slide
        /// with the level name.
        /// </summary>
        private void OnStateChanged(object sender, EventArgs eventArgs)
        {
            EnablePanels(BoardOperationInfo.Instance.BoardOperationMode);
            
            SetLevelInfoData();
            PrepareNamePanelDataToAnimation();

            SetPassCount();
            SetMainKeys();
            ResetPortalKeys();
            SetObjectsCount();
            SetFieldsCount();
            MagicPotionChanged();
        }

        /// <summary>
        /// With no current level info the name and number panels keep their previous state.
        /// </summary>
        private void SetLevelInfoData()
        {
            if (LevelLoader.Instance.CurrentLevelInfo == null)
            {
                return;
            }
            
            // Online levels show the opponent's player name and no level number; the name appears
            // only in Play.
            if (LevelLoader.Instance.CurrentLevelInfo.LevelType == LevelType.Online)
            {
                levelNameText.text = ((OnlineLevelInfo)LevelLoader.Instance.CurrentLevelInfo).Player.PlayerName;
                levelName.SetActive(BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play);
                levelNumber.SetActive(false);
            }
            else if (LevelLoader.Instance.CurrentLevelInfo.LevelType == LevelType.Offline)
            {
                OfflineLevelInfo levelInfo = (OfflineLevelInfo) LevelLoader.Instance.CurrentLevelInfo;
                var currentName = LocalizationService.Instance.Get(levelInfo.Level.Name);

                // An offline level's name panel shows only in Play and only when the localized
                // name is non-empty, while its number shows in any Play session.
                levelName.SetActive(BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play && !String.IsNullOrEmpty(currentName));
                levelNameText.text = currentName;
                levelNumber.SetActive(BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play);
                levelNumberText.text = levelInfo.Level.Number.ToString();
            }
        }

        private void OnStateReset(object sender, EventArgs eventArgs)
        {
            SetMainKeys();
            ResetPortalKeys();
            ResetMagicPotion();
        }

        private void SetPassCount(object sender, EventArgs e)
        {
            SetPassCount();
        }

        /// <summary>
        /// After a pass the in-level panels are hidden, and the left panel's canvas is put on the
        /// UI sorting layer at order 8888, which draws it above canvases in that layer with lower
        /// orders.
        /// </summary>
        private void BoardStateEventAggregator_LevelPassed(object sender, EventArgs e)
        {
            levelPanel.SetActive(false);
            healthPanel.SetActive(false);
            magicPotionPanel.SetActive(false);
            exitKeysPanel.SetActive(false);
            portalKeysPanel.SetActive(false);
            coinsCollectedPanel.SetActive(false);
            levelName.SetActive(false);
            levelNumber.SetActive(false);

            LeftPanelCanvas.overrideSorting = true;
            LeftPanelCanvas.sortingLayerName = "UI";
            LeftPanelCanvas.sortingOrder = 8888;
        }

        /// <summary>
        /// A pass-count change can alter which panels EditApproval shows, so the layout is re-run
        /// after the checkmarks.
        /// </summary>
        private void OnLevelPassCountChanged(object sender, EventArgs e)
        {
            SetPassCount(sender, e);
            EnablePanels(BoardOperationInfo.Instance.BoardOperationMode);
        }

        /// <summary>
        /// The two checkmarks fill in as passes accumulate: a count of 1 ticks the first, 2 or more
        /// ticks both.
        /// </summary>
        private void SetPassCount()
        {
            pass1Checked.SetActive(BoardEditorLevelApprovalManager.Instance.LevelPassCount >= 1);
            pass2Checked.SetActive(BoardEditorLevelApprovalManager.Instance.LevelPassCount >= 2);
        }

        /// <summary>
        /// Shows collected over total, for example "2/3", and ticks the last-key mark once all keys
        /// are collected.
        /// </summary>
        private void SetMainKeys()
        {
            exitKeysValueText.text = string.Format("{0}/{1}", BoardCollectedItemInfo.Instance.CollectedMainKeys, BoardCollectedItemInfo.Instance.MainKeysCount);
            exitKeysLastChecked.SetActive(BoardCollectedItemInfo.Instance.CollectedMainKeys == BoardCollectedItemInfo.Instance.MainKeysCount);
        }

        /// <summary>
        /// Shows placed objects against the game's capacity, for example "12 / 40"; SetFieldsCount
        /// does the same for fields.
        /// </summary>
        private void SetObjectsCount()
        {
            objectsCountValueText.text = string.Format("{0} / {1}",
                                                       BoardEditorInfo.Instance.ObjectsCount,
                                                       GameManagment.GameManager.Instance.Attribute.GetMaxObjectsCapacity());
        }

        private void SetFieldsCount()
        {
            fieldsCountValueText.text = string.Format("{0} / {1}",
                                                      BoardEditorInfo.Instance.FieldsCount,
                                                      GameManagment.GameManager.Instance.Attribute.GetMaxFieldCapacity());
        }

        /// <summary>
        /// Destroys every spawned key widget and empties the dictionary, so the same portal types
        /// can be added again on the next board. The panel visibility follows the same rule as in
        /// EnablePanels.
        /// </summary>
        private void ResetPortalKeys()
        {
            foreach (var behaviour in _keysBehavior)
            {
                behaviour.Value.DestroyMe();
            }

            _keysBehavior.Clear();
            portalKeysPanel.SetActive((BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditApproval || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play) && BoardCollectedItemInfo.Instance.AvailablePortalKeys.Count > 0);
        }

        private void ResetMagicPotion()
        {
            magicPotionPanel.SetActive((BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.EditApproval || BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play) && BoardCollectedItemInfo.Instance.MagicPotionExists);
        }

        /// <summary>
        /// Only updates the count text; panel visibility is decided by EnablePanels.
        /// </summary>
        private void MagicPotionChanged()
        {
            magicPotionCountValueText.text = BoardCollectedItemInfo.Instance.MagicPotionCount.ToString();
        }

        private void OnMainKeyCollected(object sender, EventArgs e)
        {
            SetMainKeys();
        }

        /// <summary>
        /// Each collected portal key spawns one widget parented under the key panel without keeping
        /// world position, so the panel's layout places it. Dictionary.Add throws if the same
        /// portal type is collected twice before ResetPortalKeys clears the dictionary.
        /// </summary>
        private void OnPortalKeyCollected(object sender, EventArgs<PortalBoardObjectType> e)
        {
            var key = Instantiate(portalKeyPrefab);
            var behaviour = key.GetComponent<PortalKeyBehaviour>();
            behaviour.SetTagType(e.Data);

            key.transform.SetParent(portalKeysPanel.transform, false);
            behaviour.Collected();
            _keysBehavior.Add(e.Data, behaviour);
        }

        private void OnMagicPotionChanged(object sender, EventArgs e)
        {
            MagicPotionChanged();
        }

        private void OnFieldsCountChanged(object sender, EventArgs e)
        {
            SetFieldsCount();
        }

        private void OnObjectsCountChanged(object sender, EventArgs e)
        {
            SetObjectsCount();
        }
        
        private void OnReplayActionStart(object sender, EventArgs<float> e)
        {
            ghostModePanel.SetGhostModeTime(e.Data);
        }

        /// <summary>
        /// When the reward door's try-again becomes available in Play, the gem panel shows for
        /// non-premium builds and the coin panel for premium ones, so exactly one of them is
        /// visible in Play.
        /// </summary>
        private void OnRewardDoorTryAgainEnabled(object sender, EventArgs e)
        {
            diamondsPanel.SetActive(BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play && !Game.Version.PremiumMode);
            coinPanel.SetActive(BoardOperationInfo.Instance.BoardOperationMode == BoardOperationMode.Play && Game.Version.PremiumMode);
        }

        #endregion

        /// <summary>
        /// The layout is rebuilt only when the mode differs from the last one prepared, so
        /// rebuilding the board in the same mode does not reset positions mid-slide.
        /// </summary>
        private void PrepareNamePanelDataToAnimation()
        {
            if (_currentOperationMode != BoardOperationInfo.Instance.BoardOperationMode)
            {
                _currentOperationMode = BoardOperationInfo.Instance.BoardOperationMode;
                SetElementsUnderNameToChange();
                SetOffsetIfNameVisible();
            }
        }

        /// <summary>
        /// With the level name visible, the blocks beneath it are pushed down to fixed negative
        /// offsets so Update can slide the whole group up. Otherwise every block returns to its
        /// resting position.
        /// </summary>
        private void SetOffsetIfNameVisible()
        {
            if (levelNameContent.gameObject.activeInHierarchy)
            {
                ResetTabsPosition();

                levelNameContent.anchoredPosition = new Vector3(levelNameContent.anchoredPosition.x, 0);
                
                if (levelNumber.activeInHierarchy)
                {
                    levelNumberContent.anchoredPosition = new Vector3(levelNumberContent.anchoredPosition.x, LevelNumberOffsetIfNameVisible);
                }

                healthContent.anchoredPosition = new Vector3(healthContent.anchoredPosition.x, HealthOffsetIfNameVisible);

                if (exitKeysPanel.activeInHierarchy)
                {
                    keysContent.anchoredPosition = new Vector3(keysContent.anchoredPosition.x, KeysOffsetIfNameVisible);
                }

                if (portalKeysPanel.activeInHierarchy)
                {
                    // Portal keys are shifted and widened to 255 only when exit keys and level
                    // number are not both showing, the same rule SetElementsUnderNameToChange uses
                    // to decide whether they slide.
                    if (!exitKeysPanel.activeInHierarchy || !levelNumber.activeInHierarchy)
                    {
                        portalKeysLayout.minWidth = 255f;
                        portalKeysContent.anchoredPosition = new Vector3(portalKeysContent.anchoredPosition.x, PortalKeysOffsetIfNameVisible);
                    }
                }

                // The potion block moves only if SetElementsUnderNameToChange put it in the
                // sliding list, so moved blocks and sliding blocks stay the same set.
                if (magicPotionPanel.activeInHierarchy && _isShurikenInside)
                {
                    magicPotionContent.anchoredPosition = new Vector3(magicPotionContent.anchoredPosition.x, ShurikenOffsetIfNameVisible);
                }
            }
            else
            {
                levelNameContent.anchoredPosition = new Vector3(levelNameContent.anchoredPosition.x, 0);
                // With no name shown, the level number rests at y = 5 instead of 0.
                levelNumberContent.anchoredPosition = new Vector3(levelNumberContent.anchoredPosition.x, 5);
                healthContent.anchoredPosition = new Vector3(healthContent.anchoredPosition.x, 0);

                ResetTabsPosition();
            }
        }
        
        /// <summary>
        /// Clears the side blocks' offsets and restores the portal key width to 115, undoing the
        /// 255 widening above.
        /// </summary>
        private void ResetTabsPosition()
        {
            keysContent.anchoredPosition = new Vector3(keysContent.anchoredPosition.x, 0);
            portalKeysContent.anchoredPosition = new Vector3(portalKeysContent.anchoredPosition.x, 0);
            magicPotionContent.anchoredPosition = new Vector3(magicPotionContent.anchoredPosition.x, 0);
            portalKeysLayout.minWidth = 115f;
        }

        /// <summary>
        /// Builds the set of blocks that slide with the level name, in a fixed order: name, number
        /// if active, health, exit keys if active, portal keys under the same rule as the offsets,
        /// then the potion. The potion joins only while fewer than 4 blocks are listed. For
        /// example, name, number and health give 3, so the potion joins; adding exit keys makes 4,
        /// so it does not.
        /// </summary>
        private void SetElementsUnderNameToChange()
        {
            _isShurikenInside = false;
            _elementsUnderNameToChangePosition.Clear();
            _elementsUnderNameToChangePosition.Add(levelNameContent);

            if (levelNumber.activeInHierarchy)
            {
                _elementsUnderNameToChangePosition.Add(levelNumberContent);
            }

            _elementsUnderNameToChangePosition.Add(healthContent);

            if (exitKeysPanel.activeInHierarchy)
            {
                _elementsUnderNameToChangePosition.Add(keysContent);
            }

            if (portalKeysPanel.activeInHierarchy)
            {
                if (!exitKeysPanel.activeInHierarchy || !levelNumber.activeInHierarchy)
                {
                    _elementsUnderNameToChangePosition.Add(portalKeysContent);
                }
            }

            if (magicPotionPanel.activeInHierarchy && _elementsUnderNameToChangePosition.Count < 4)
            {
                _elementsUnderNameToChangePosition.Add(magicPotionContent);
                _isShurikenInside = true;
            }

            // Setting the flag last means Update never reads a half-built list.
            _hideLevelNameAndMoveRelatedElements = true;
        }

        /// <summary>
        /// The value is the time the current life began regenerating; the display is the time left
        /// in the period. With a 30-minute period, a start at 12:00:00 and server time 12:25:05,
        /// 25:05 has elapsed and the text reads "4:55".
        /// </summary>
        private void SetLifeWaitingTime(DateTime? value)
        {
            // The period is fetched lazily on first use and then cached in
            // _lifeRegenerationPeriod.
            if (_lifeRegenerationPeriod == TimeSpan.Zero)
            {
                _lifeRegenerationPeriod = Game.Attribute.GetLifePeriod();
            }

            if (value.HasValue)
            {
                var now = Game.Time.GetServerTime();

                var difference = now - value.Value;

                difference = _lifeRegenerationPeriod - difference;

                // Only the minutes and seconds parts are shown, with seconds padded to two digits,
                // so 4 minutes 5 seconds becomes "4:05".
                lifeWaitingTimeText.text = string.Format(
                    "{0}:{1}",
                    difference.Minutes,
                    difference.Seconds < 10 ? string.Format("0{0}", difference.Seconds) : difference.Seconds.ToString());

                // Once the period has run out, a life is regenerated; because Tick calls here
                // every second, this repeats each tick until the regeneration time changes.
                if (difference < TimeSpan.Zero)
                {
                    Game.Life.RegenerateLife();
                }
            }
            else 
            {
                lifeWaitingTimeText.text = null;
            }
        }

        private TimeSpan _lifeRegenerationPeriod;

        #region Event Handlers

        /// <summary>
        /// Health is turned into a whole percentage rounded up, then into a normalized animation
        /// time. For example, 2 of 3 gives 66.67, rounded up to 67, so the clip plays from 0.67.
        /// Rounding up means only zero health fires the LifeLost trigger.
        /// </summary>
        private void OnHealthChanged(object sender, EventArgs<int> e)
        {
            var value = Mathf.CeilToInt((float)e.Data / (float)BoardHealthInfo.Instance.MaxHealth * 100);
            var animationValue = value / 100f;

            if (animationValue == 0f)
            {
                energyAnimator.SetTrigger("LifeLost");
            }
            else
            {
                energyAnimator.Play("EnergyState", 0, animationValue);
            }
        }
        #endregion

        #region User profile login and load user image
        /// <summary>
        /// A cached texture is used at once; otherwise the URL is downloaded in a coroutine that
        /// fills the cache afterwards.
        /// </summary>
        private void LoadProfileImage()
        {
            Texture2D texture;
            if (GameManagment.GameManager.ProfileTextures.TryGetValue(_photoUrl, out texture))
            {
                SetProfileImageTexture(texture);
            }
            else
            {
                StartCoroutine(RealLoadProfileImage(_photoUrl));
            }
        }

        private void SetProfileImageTexture(Texture2D texture)
        {
            playerPhoto.gameObject.SetActive(true);
            // The sprite covers the whole texture with a centred pivot.
            playerPhoto.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// On a download error the message is only logged, so the photo keeps whatever it showed
        /// before.
        /// </summary>
        private IEnumerator RealLoadProfileImage(string url)
        {
            var www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            else
            {
                Texture2D texture = www.texture;
                SetProfileImageTexture(texture);
                // Two loads may fetch the same URL at once, so the cache entry is overwritten
                // rather than added.
                GameManager.ProfileTextures[url] = texture;
            }
        }
        #endregion

        /// <summary>
        /// The offer shows only on the level board scene while the offer is enabled; Start,
        /// EnablePanels and the purchase handler all share this rule.
        /// </summary>
        private bool ShowWelcomeOffer()
        {
            return SceneManager.GetActiveScene().name == "LevelBoardScene" && Game.WelcomeOffer.IsEnabled();
        }

        /// <summary>
        /// After a purchase the panel is re-evaluated, so it follows whatever IsEnabled reports at
        /// that point.
        /// </summary>
        private void OnWelcomeOfferBoughtSuccess(object sender, EventArgs e)
        {
            specialOfferPanel.SetActive(ShowWelcomeOffer());
        }
    }
}
