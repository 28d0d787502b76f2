/*
 * Runs the full-screen door-picking reward screen shown after a level is passed. Configure stores
 * the level result, builds one or two rows of doors and draws the reward up front into a context
 * object that every door shares. When a door raises Opened, OnDoorOpened shows the matching title,
 * sound and effects, collects the reward and reveals Accept, Wake Up or Try Again. Buying Try
 * Again draws a new reward and re-enables the unopened doors. Accept and Wake Up lead to Finish,
 * directly or through a popup, and Finish hands the collected rewards to the caller's callback and
 * hides the screen.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.Fx;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Hud;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.UI.Narration;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.Ftux.MainStory;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
    public class LevelPassRewardUiBehavior : UiBehaviour
    {
        /// <summary>
        /// One entry per door, created by InstantiateDoors. The array index is the door index used
        /// by OnDoorOpened, the effect methods and the ftux pointer, and it is the range that
        /// controller selection moves within.
        /// </summary>
        private RewardDoorBehavior[] _rewardDoorBehaviors;
        public RewardDoorBehavior RewardDoorUiPrefab;
        public RectTransform DoorPanel1Transform;
        public RectTransform DoorPanel2Transform;
        public GameObject ChooseDoorsTitle;
        public Text ChooseDoorsTitleText;
        public GameObject PrincessRewardTitle;
        public Text PrincessRewardTitleText;
        public GameObject GemRewardTitle;
        public Text GemRewardTitleText;
        public GameObject CoinsRewardTitle;
        public Text CoinsRewardTitleText;
        public GameObject AcceptButton;
        public GameObject WakeUpButton;
        public GameObject TryAgainButton;
        public GameObject TryAgainGemCost;
        public GameObject TryAgainCoinsCost;
        public Text TryAgainGemCostText;
        public Text TryAgainCoinsCostText;

        public GameObject OpenPrincessDoorFxPrefab;
        private GameObject _openPrincessDoorFx;
        private DoorFxScalerBehavior _openPrincessDoorFxScaler;
        public CollectScoreFxBehavior CollectAttackScoreFxPrefab;
        private CollectScoreFxBehavior _collectAttackScoreFx;
        private RectTransform _wakeUpButtonRectTransform;
        private Canvas _wakeUpButtonCanvas;
        private int _tryAgainGemsCost;
        private int _tryAgainCoinsCost;
        private int _doorCount;
        /// <summary>
        /// Set when a princess reward is won while Game.Princess reports zero empty chambers. It
        /// then sends both Accept and Wake Up to the no-empty-chambers popup instead of finishing
        /// or opening the chambers.
        /// </summary>
        private bool _princessPendingDueToLackOfEmptyBeds;
        private bool _isOnline;

        /// <summary>
        /// Caller-supplied callback that receives the collected rewards in Finish; when it is null,
        /// Finish only hides.
        /// </summary>
        private Action<ILevelPassReward[]> _onRewardFinished;

        /// <summary>
        /// InstantiateDoors gives every door this same object, so the AllowedToOpen and Reward
        /// values set here are what the doors see.
        /// </summary>
        private LevelPassRewardContext RewardContext { get; set; }

        /// <summary>
        /// The reward is drawn before any door opens and does not depend on which door is picked;
        /// the door index only positions the effects and the pointer.
        /// </summary>
        private ILevelPassReward Reward
        {
            get { return RewardContext.Reward; }
            set { RewardContext.Reward = value; }
        }

        /// <summary>
        /// Every reward collected on this screen, in order; a purchased Try Again can add a second
        /// entry.
        /// </summary>
        private List<ILevelPassReward> CollectedRewards { get; set; }
        // ReSharper disable once StyleCop.SA1650
        private LevelPointResult _calculateResult;
        // ReSharper disable once StyleCop.SA1650
        private int _authorScore;
        // ReSharper disable once StyleCop.SA1650
        private int? _levelNumber;
        // ReSharper disable once StyleCop.SA1650
        private int? _selectedDoor;
        /// <summary>
        /// Read from the persistent main-story output on each access, so every ftux check sees the
        /// flag's current value.
        /// </summary>
        private PersistentOutputDataV3 FtuxMainStoryContext
        {
            get
            {
                return MainStoryProvider.PersistentContext.Output;
            }
        }
        private readonly UiElementFtuxPointerTarget _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
        private readonly FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup();

        /// <summary>
        /// True after a Try Again has been bought. It is passed to GetRandomReward and keeps the
        /// Try Again button from being offered again.
        /// </summary>
        private bool TryAgainEnabled { get; set; }

        public static event EventHandler<EventArgs> Showed;

        /// <summary>
        /// Creates both effect objects once from their prefabs and keeps them inactive until a
        /// princess door opens; the wake-up button's RectTransform and Canvas are cached for the
        /// ftux pointer.
        /// </summary>
        public override void Start()
        {
            base.Start();
            _openPrincessDoorFx = Instantiate(OpenPrincessDoorFxPrefab);
            _openPrincessDoorFxScaler = _openPrincessDoorFx.GetComponent<DoorFxScalerBehavior>();
            _openPrincessDoorFx.SetActive(false);
            _collectAttackScoreFx = Instantiate(CollectAttackScoreFxPrefab);
            _collectAttackScoreFx.gameObject.SetActive(false);
            _wakeUpButtonRectTransform = WakeUpButton.GetComponent<RectTransform>();
            _wakeUpButtonCanvas = WakeUpButton.GetComponent<Canvas>();
        }

        protected override void Show(IUiObject parent, bool showAnimation)
        {
            base.Show(parent, showAnimation);
            SoundController.Instance.MuteGameplayMixer();
            SoundController.Instance.PlayDoorsShow();
            // Input events ==========
            XBoxControllerManager.Instance.DPadPressed += XBoxControllerManager_SelectedChangeRequest;
            XBoxControllerManager.Instance.LeftStickPosition += XBoxControllerManager_SelectedChangeRequest;
            XBoxControllerManager.Instance.ButtonAPressed += XBoxControllerManager_ButtonAPressed;
            // =======================
            TryAgainGemCost.SetActive(!GameManager.Instance.Version.PremiumMode);
            TryAgainCoinsCost.SetActive(GameManager.Instance.Version.PremiumMode);
            // During the forced princess step of the main story, the narrator explains that only
            // one door hides the princess.
            if (FtuxMainStoryContext.PrincessWakeupExplanation.ForceToGivePrincess)
            {
                NarratorBehavior.Current.Show("FtuxLevelPassRewardShowDoors", Passage.Assets.Scripts.Localization.Texts.Ftux_MS_OnlyOneDoorHidesThePrincess, null, NarratorCharacterType.NeutralSorcerer);
            }
            // Raised only when at least one listener is attached.
            if (Showed != null)
                EventRaiser.Instance.RaiseEvent(Showed, EventArgs.Empty);
            Game.Analytics.DoorsOpenEvent();
        }

        protected override void Hide(bool showAnimation)
        {
            base.Hide(showAnimation);
            _openPrincessDoorFx.SetActive(false);
            // Input events ==========
            XBoxControllerManager.Instance.DPadPressed -= XBoxControllerManager_SelectedChangeRequest;
            XBoxControllerManager.Instance.LeftStickPosition -= XBoxControllerManager_SelectedChangeRequest;
            XBoxControllerManager.Instance.ButtonAPressed -= XBoxControllerManager_ButtonAPressed;
            // =======================
        }

        public override UiObjectType ObjectType
        {
            get { return UiObjectType.FullScreen; }
        }

        public void Configure(bool isOnline, LevelPointResult calculateResult, int authorScore, int doorCount, int? levelNumber, Action<ILevelPassReward[]> onRewardFinished)
        {
            // In dev builds, a repeated Configure first clears the reward and destroys the door
            // components from the previous run.
            if (GameManager.Instance.Version.DevVersion && _rewardDoorBehaviors != null)
            {
                Reset();
            }
            DisableHideControl = true;
            _isOnline = isOnline;
            _onRewardFinished = onRewardFinished;
            _calculateResult = calculateResult;
            _authorScore = authorScore;
            _levelNumber = levelNumber;
            _doorCount = doorCount;
            // A new context is created on each Configure with opening allowed. It must exist
            // before InstantiateDoors, which hands it to each door, and before SetupReward, which
            // writes the reward into it.
            RewardContext = new LevelPassRewardContext();
            RewardContext.AllowedToOpen = true;
            CollectedRewards = new List<ILevelPassReward>();
            HideAllButtons();
            InstantiateDoors(doorCount);
            SetupReward();
        }

        private void SetupReward()
        {
            // The forced princess is given only when a level number is present. Otherwise a random
            // reward is drawn from the online flag, the player's score against the author score,
            // the try-again state and the door count.
            if (FtuxMainStoryContext.PrincessWakeupExplanation.ForceToGivePrincess && _levelNumber.HasValue)
            {
                Reward = Game.LevelPassReward.GetPrincessReward(FtuxMainStoryContext.PrincessWakeupExplanation.ForcedGivenPrincessRank);
            }
            else
            {
                Reward = Game.LevelPassReward.GetRandomReward(_isOnline, _calculateResult.Score, _authorScore, TryAgainEnabled, _doorCount);
            }
        }

        private void OnDoorOpened(int doorIndex)
        {
            ShowOpenedDoorGraphics();
            PlayOpenedDoorAudio();
            // Cleared first, so no further door can be opened unless a Try Again is bought.
            RewardContext.AllowedToOpen = false;
            // The bed check runs before CollectReward, so the flag reflects the chambers as they
            // were when the door opened.
            if (Reward.Type == LevelPassRewardType.Princess && Game.Princess.GetEmptyChambers() == 0)
            {
                _princessPendingDueToLackOfEmptyBeds = true;
            }
            CollectReward(Reward);
            ShowAcceptButton();
            if (Reward.Type == LevelPassRewardType.Princess)
            {
                Game.Analytics.DoorsPrincessReward(Reward.Value);
                ShowWakeUpButton();
                ShowOpenPrincessDoorFx(doorIndex);
                ShowCollectAttackScoreFx(doorIndex);
                // Animates the attack score to its current value plus the reward; for example, 120
                // + 3 shows 123. This runs alongside the effect that travels from the door to the
                // score text.
                ScoreIndicatorBehavior.Current.ChangeAttackScoreWithDelay(Game.PlayerStatistics.AttackScore +
                                                                          Reward.Value);
            }
            else
            {
                Game.Analytics.DoorsCoinsReward(Reward.Value);
                // Try Again is offered only for coin or gem rewards and only while none has been
                // bought; princess rewards lead to Accept and Wake Up instead.
                if (!TryAgainEnabled)
                {
                    ShowTryAgainButton();
                    BoardStateEventAggregator.Instance.RaiseRewardDoorTryAgainEnabled();
                    SetTryAgainCosts(Game.LevelPassReward.TryAgainGemsCost, Game.LevelPassReward.TryAgainCoinsCost);
                }
            }
            // Every other door is disabled unless it was already opened, so a door opened earlier
            // keeps its revealed state.
            for (int i = 0; i < _rewardDoorBehaviors.Length; i++)
            {
                if (i != doorIndex)
                {
                    _rewardDoorBehaviors[i].DisableIfNotOpened();
                }
            }
            // In the wake-up tutorial step, the ftux pointer targets the wake-up button. The
            // opened door's canvas and the button's canvas are drawn over the pointer overlay, so
            // both stay visible.
            if (FtuxMainStoryContext.PrincessWakeupExplanation.ForceToTapWakeUpAtDoorsScreen)
            {
                _uiElementFtuxPointerTarget.SetUiElement(_wakeUpButtonRectTransform, new Vector2(1.8f, 0.22f), new Vector2(6, 2));
                _uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new Canvas[] { _rewardDoorBehaviors[doorIndex].Canvas, _wakeUpButtonCanvas });
                _ftuxPointerSetup.DisplayLayer = FtuxPointerDisplayLayer.UnderPopup;
                _ftuxPointerSetup.PointerFxScale = 0.55f;
                UiManager.Instance.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
            }
        }

        /// <summary>
        /// Keeps both prices for the purchase check and writes them into the cost labels; Show
        /// makes only the label for the current mode visible.
        /// </summary>
        public void SetTryAgainCosts(int gems, int coins)
        {
            _tryAgainGemsCost = gems;
            _tryAgainCoinsCost = coins;
            TryAgainGemCostText.text = gems.ToString();
            TryAgainCoinsCostText.text = coins.ToString();
        }

        public void UE_OnAcceptButtonClicked()
        {
            if (_princessPendingDueToLackOfEmptyBeds)
            {
                ShowLackOfEmptyBeds();
            }
            else
            {
                Finish();
            }
        }

        public void UE_OnWakeupButtonClicked()
        {
            if (_princessPendingDueToLackOfEmptyBeds)
            {
                ShowLackOfEmptyBeds();
            }
            else
            {
                ShowPrincessesChamber();
            }
        }
        /// <summary>
        /// A successful purchase returns the screen to its pre-open state: buttons hidden, opening
        /// allowed, unopened doors re-enabled, and a fresh reward drawn into the shared context. A
        /// failed purchase changes nothing.
        /// </summary>
        public void UE_OnTryAgainButtonClicked()
        {
            if (CheckAndBuyTryAgain())
            {
                TryAgainEnabled = true;
                HideAllButtons();
                RewardContext.AllowedToOpen = true;
                foreach (var doorBehavior in _rewardDoorBehaviors)
                {
                    doorBehavior.EnableIfNotOpened();
                }
                SetupReward();
            }
        }

        private void ShowPrincessesChamber()
        {
            // The chambers popup gets Finish as its callback, so closing it ends this screen.
            Ui.ShowPrincessChambersPopup(Finish);
        }

        private void ShowLackOfEmptyBeds()
        {
            // The popup gets two continuations: Finish directly, or first showing the princess
            // wake-up reward and then Finish.
            Ui.ShowPrincessRewardNoEmptyChambersPopup(Reward as PrincessLevelPassReward, Finish, ShowPrincessPrizeBeforeFinish);
        }

        private void ShowPrincessPrizeBeforeFinish()
        {
            GameManager.Instance.PrincessWakeUpReward.ShowWakeUpReward(Reward.Value, null, Finish);
        }

        private void Finish()
        {
            // The callback runs before the screen hides and gets a new array copied from
            // CollectedRewards.
            if (_onRewardFinished != null)
                _onRewardFinished(CollectedRewards.ToArray());

            Hide(false);
        }

        private void Reset()
        {
            Reward = null;
            foreach (var doorBehavior in _rewardDoorBehaviors)
            {
                Destroy(doorBehavior);
            }
        }

        private void XBoxControllerManager_SelectedChangeRequest(object sender, EventArgs<Vector2> eventArgs)
        {
            // Only exact left or right vectors move the selection; diagonal or partial stick
            // positions are ignored.
            if (eventArgs.Data == Vector2.left) SelectLeft();
            if (eventArgs.Data == Vector2.right) SelectRight();
        }

        private void XBoxControllerManager_ButtonAPressed(object sender, EventArgs e)
        {
            // Button A does nothing until a door has been selected with the D-pad or the stick.
            if (!_selectedDoor.HasValue)
                return;
            var currentDoor = _rewardDoorBehaviors[_selectedDoor.Value];
            currentDoor.TryOpenDoor();
        }

        private void SelectLeft()
        {
            // With nothing selected, the first left press computes 0 - 1 = -1, which is clamped to
            // 0, so it selects the first door.
            if (!_selectedDoor.HasValue)
                _selectedDoor = 0;
            int newValue = _selectedDoor.Value - 1;
            if (newValue < 0)
                newValue = 0;
            _selectedDoor = newValue;
            RefreshSelectedDoor();
        }

        /// <summary>
        /// With nothing selected, the first press to the right selects door 1. The index is capped
        /// at the last door.
        /// </summary>
        private void SelectRight()
        {
            if (!_selectedDoor.HasValue)
                _selectedDoor = 0;
            int newValue = _selectedDoor.Value + 1;
            if (newValue > _rewardDoorBehaviors.Length - 1)
                newValue = _rewardDoorBehaviors.Length - 1;
            _selectedDoor = newValue;
            RefreshSelectedDoor();
        }

        private void RefreshSelectedDoor()
        {
            // Marks only the selected door. Both callers set _selectedDoor before calling, so it
            // has a value here.
            for (int i = 0; i < _rewardDoorBehaviors.Length; i++)
            {
                _rewardDoorBehaviors[i].IsSelected = i == _selectedDoor.Value;
            }
        }

        bool CheckAndBuyTryAgain()
        {
            // Premium mode pays with coins and free-to-play with gems; each returns whether the
            // amount could be taken.
            if (GameManager.Instance.Version.PremiumMode)
            {
                return CheckAndBuyTryAgainPremium();
            }
            else
            {
                return CheckAndBuyTryAgainFree2Play();
            }

        }

        private bool CheckAndBuyTryAgainPremium()
        {
            // Takes the coin price only if the player can afford it and returns whether it did;
            // the item type and tag are passed along with the purchase.
            return GameManager.Instance.StoreTaker.TakeCoinsIfPossible(
                _tryAgainCoinsCost,
                null,
                ResourceItemType.Princess,
                "princessTryAgain"
            );
        }

        private bool CheckAndBuyTryAgainFree2Play()
        {
            return GameManager.Instance.StoreTaker.TakeGemsIfPossible(_tryAgainGemsCost, null, ResourceItemType.Princess, "princessTryAgain");
        }

        private void InstantiateDoors(int doorCount)
        {
            // Example: 7 doors gives 3.5, so 4 doors go on the first panel and 3 on the second.
            // With 5 or fewer, every door goes on the first panel and the second panel is not
            // activated.
            int firstPanelDoors = doorCount;
            int secondPanelDoors = 0;
            if (doorCount > 5) // divide to two rows
            {
                float count = (doorCount / 2.0f);
                firstPanelDoors = Mathf.CeilToInt(count);
                secondPanelDoors = Mathf.FloorToInt(count);
                DoorPanel2Transform.gameObject.SetActive(true);
            }
            _rewardDoorBehaviors = new RewardDoorBehavior[doorCount];
            for (int i = 0; i < _rewardDoorBehaviors.Length; i++)
            {
                // Copied on each pass so each Opened handler reports its own door index instead of
                // the shared loop variable.
                int index = i;
                if (RewardDoorUiPrefab == null)
                {
                    Debug.LogError("czy to mozliwe ze prefab jest nullem ? wtf?");
                }
                _rewardDoorBehaviors[i] = Instantiate<RewardDoorBehavior>(RewardDoorUiPrefab);
                _rewardDoorBehaviors[i].RewardContext = RewardContext;
                _rewardDoorBehaviors[i].Opened += (sender, args) => OnDoorOpened(index);
                if (index < firstPanelDoors)
                {
                    // Passing false for worldPositionStays lets the panel's layout place the door
                    // instead of keeping the prefab's world position.
                    _rewardDoorBehaviors[i].transform.SetParent(DoorPanel1Transform, false);
                }
                else
                {
                    _rewardDoorBehaviors[i].transform.SetParent(DoorPanel2Transform, false);
                }
            }
            Destroy(RewardDoorUiPrefab.gameObject);
        }

        private void ShowOpenedDoorGraphics()
        {
            // All four titles are hidden first, then only the one for the reward type is shown.
            ChooseDoorsTitle.SetActive(false);
            PrincessRewardTitle.SetActive(false);
            GemRewardTitle.SetActive(false);
            CoinsRewardTitle.SetActive(false);
            switch (Reward.Type)
            {
                case LevelPassRewardType.Princess:
                    PrincessRewardTitle.SetActive(true);
                    // A Reward.Value of 1 picks the singular text and any other value the plural
                    // one; the value fills the format placeholder.
                    PrincessRewardTitleText.text =
                        string.Format(
                            Reward.Value == 1
                                ? Passage.Assets.Scripts.Localization.Texts.UI_LevelReward_PrincessTitleSinglePoint
                                : Passage.Assets.Scripts.Localization.Texts.UI_LevelReward_PrincessTitleMultiplePoints,
                            Reward.Value);
                    if (MainStoryProvider.PersistentContext.Output.PrincessWakeupExplanation.ForceToTapWakeUpAtDoorsScreen)
                    {
                        // During the wake-up tutorial the title gets its own sorting canvas, so it
                        // is drawn above the pointer overlay like the door and the button.
                        var title = PrincessRewardTitle.AddComponent<Canvas>();
                        title.overrideSorting = true;
                        title.sortingLayerName = "UI";
                        title.sortingOrder = 50;
                    }
                    break;
                case LevelPassRewardType.Coins:
                    CoinsRewardTitle.gameObject.SetActive(true);
                    CoinsRewardTitleText.text = string.Format(Texts.UI_LevelReward_CoinsTitle, Reward.Value);
                    break;
                case LevelPassRewardType.Gem:
                    GemRewardTitle.SetActive(true);
                    GemRewardTitleText.text = string.Format(Texts.UI_LevelReward_GemTitle, Reward.Value);
                    break;
            }
        }

        private void PlayOpenedDoorAudio()
        {
            // Coins and gems share the money sound; the princess has her own.
            switch (Reward.Type)
            {
                case LevelPassRewardType.Coins:
                    SoundController.Instance.PlayDoorOpenMoney();
                    break;
                case LevelPassRewardType.Gem:
                    SoundController.Instance.PlayDoorOpenMoney();
                    break;
                case LevelPassRewardType.Princess:
                    SoundController.Instance.PlayDoorOpenPrincess();
                    break;
            }
        }

        private void CollectReward(ILevelPassReward reward)
        {
            // Kept locally for the finish callback, and also passed to the reward service with the
            // level number, which may be null.
            CollectedRewards.Add(reward);
            Game.LevelPassReward.CollectReward(reward, _levelNumber);
        }

        private void HideAllButtons()
        {
            // Called from Configure and after a Try Again purchase, so no button shows until a
            // door is opened.
            AcceptButton.SetActive(false);
            WakeUpButton.SetActive(false);
            TryAgainButton.SetActive(false);
        }

        private void ShowAcceptButton()
        {
            AcceptButton.SetActive(true);
        }

        private void ShowWakeUpButton()
        {
            WakeUpButton.SetActive(true);
        }

        private void ShowTryAgainButton()
        {
            TryAgainButton.SetActive(true);
        }

        private void ShowOpenPrincessDoorFx(int doorIndex)
        {
            RewardDoorBehavior behavior = _rewardDoorBehaviors[doorIndex];
            RectTransform doorRectTransform = behavior.RectTransform;
            Transform openPrincessDoorTransform = _openPrincessDoorFx.transform;
            // The princess effect is moved onto the opened door and scaled from the door's height
            // before it is shown.
            openPrincessDoorTransform.position = doorRectTransform.position;

            _openPrincessDoorFxScaler.SetCurrentDoorHeight(doorRectTransform.sizeDelta.y);
            _openPrincessDoorFx.SetActive(true);
        }

        private void ShowCollectAttackScoreFx(int doorIndex)
        {
            RewardDoorBehavior behavior = _rewardDoorBehaviors[doorIndex];
            RectTransform doorRectTransform = behavior.RectTransform;
            // The effect runs from the opened door to the attack score text on the HUD.
            _collectAttackScoreFx.SetPositions(
                doorRectTransform.position,
                ScoreIndicatorBehavior.Current.AttackScoreText.transform.position
            );
            _collectAttackScoreFx.gameObject.SetActive(true);
        }
    }
}
