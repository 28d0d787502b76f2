/*
 * Acts as the single scene-wide entry point that creates, reuses and tracks the game's screens and
 * popups. Standalone screens and popup contents are built from inspector prefabs under the canvas
 * on first request. One instance per component type is cached in a registry, and popup contents
 * are hosted inside a wrapper from a shared popup prefab. The Show methods build a configuration
 * of texts, buttons, costs and action objects, then pass the content to ShowUiObject. ShowUiObject
 * keeps at most one open object per UiObjectType and hides whatever it replaces. HideUiObject
 * closes an object, shows its parent again and keeps the open map in step, so Show and Hide calls
 * should go through this class.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.Common;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.ObjectEditors;
using Passage.Assets.Scripts.UI.Hud;
using Passage.Assets.Scripts.UI.EditorMenu;
using Passage.Assets.Scripts.UI.LevelCompleted;
using Passage.Assets.Scripts.UI.Options;
using Passage.Assets.Scripts.UI.Question;
using Passage.Assets.Scripts.UI.Shop;
using UnityEngine;

namespace Passage.Assets.Scripts.UI.Base
{
    /// <summary>
    /// Holds the prefab references assigned in the inspector and two maps: the registry of created
    /// instances keyed by component type, and the open object per UiObjectType. IsActive and
    /// GetOpenedPopup read only the open map, so an object shown or hidden by calling its own
    /// methods directly is not reflected in them.
    /// </summary>
    public class UiManager : MonoBehaviour
    {
        /// <summary>
        /// Pairs a created GameObject with the popup wrapper that hosts it. Popup stays null for
        /// screens made by GetAndInstantieteWhenNotExistUi, so only popup-content registrations can
        /// be reconfigured in GetUiPopupContent or returned by GetOpenedPopup.
        /// </summary>
        public class UiObjectRegistration
        {
            /// <summary>
            /// Registration for a standalone screen that has no popup wrapper.
            /// </summary>
            public UiObjectRegistration(GameObject gameObject)
                : this(gameObject, null)
            {
            }

            public UiObjectRegistration(GameObject gameObject, UiPopupBehavior popup)
            {
                GameObject = gameObject;
                Popup = popup;
            }

            public GameObject GameObject { get; set; }
            public UiPopupBehavior Popup { get; set; }
        }

        /// <summary>
        /// Assigned in Awake; it is null until that runs, and if several UiManager components wake,
        /// the one assigned last is kept.
        /// </summary>
        public static UiManager Instance { get; private set; }
        /// <summary>
        /// Parent transform for every instance created here, both standalone screens and popup
        /// wrappers. It must be assigned before the first lazy creation, because SetParent reads it
        /// then.
        /// </summary>
        public Canvas canvas;

        public UiBehaviour initiallyOpen;

        /// <summary>
        /// Prefabs for standalone screens. Each is instantiated on first access through the
        /// matching property near the end of the class, unless a matching component already exists
        /// in the scene.
        /// </summary>
        public GameObject hudUiPrefab;
        public GameObject levelDetailsUiPrefab;
        public GameObject levelCompletedUiPrefab;
        public GameObject editorMenuUiPrefab;
        public GameObject floorEditorConfigUIPrefab;
        public GameObject ghostEditorConfigUIPrefab;
        public GameObject watchmanEditorConfigUIPrefab;
        public GameObject goblinEditorConfigUIPrefab;
        public GameObject wallmanEditorConfigUIPrefab;
        public GameObject spikesEditorConfigUIPrefab;
        public GameObject laserTowerEditorConfigUIPrefab;
        public GameObject cannonTowerEditorConfigUIPrefab;
        public GameObject harmonicTowerEditorConfigUIPrefab;
        public GameObject tapToContinueUIPrefab;
        public GameObject levelPassRevardUIPrefab;
        public GameObject levelPassSummaryUIPrefab;
        public GameObject loadingUiPrefab;
        public GameObject playOnlineUiPrefab;
        public GameObject ftuxPointerManagerPrefab;

        /// <summary>
        /// Prefabs for popup contents. Each is instantiated once and hosted inside its own instance
        /// of UiPopupPrefab, which is then reused for every later request of that content type.
        /// </summary>
        public GameObject UiInfoContentPrefab;
        public GameObject UiObjectUpgradedContentPrefab;
        public GameObject UiUpgradeObjectContentPrefab;
        public GameObject UiOutOfLifeContentPrefab;
        public GameObject UiNewExperienceLevelContentPrefab;
        public GameObject UiLevelFailedContentPrefab;
        public GameObject UiLevelExitContentPrefab;
        public GameObject UiPrincessLeaderboardContentPrefab;
        public GameObject UiOptionsContentPrefab;
        public GameObject UiQuestionContentPrefab;
        public GameObject UiSellQuestionContentPrefab;
        public GameObject UiDailyRewardingContentPrefab;
        public GameObject UiCastleNameContentPrefab;
        public GameObject UiShopContentPrefab;
        public GameObject UiSingleShopContentPrefab;
        public GameObject UiPrincessesChamberContentPrefab;
        public GameObject UiDefenseLogContentPrefab;
        public GameObject UiPlayerWardrobeContentPrefab;
        public GameObject UiPrincessWakeUpRewardContentPrefab;
        public GameObject UiUpgradeCastleContentPrefab;
        public GameObject UiWelcomeOfferContentPrefab;
        public GameObject UiRewardForBuildingMazeContentPrefab;
        public GameObject UiBuyBoosterContentPrefab;
        public GameObject UiEditorObjectUnlockedContentPrefab;
        public GameObject UiLevelApprovedContentPrefab;
        public GameObject UiTapOnScreenToExitCameraModePrefab;

        /// <summary>
        /// Wrapper instantiated once per content type. It receives the content through SetContent
        /// and is reconfigured (size, title, tabs, close option) on every request.
        /// </summary>
        public GameObject UiPopupPrefab;
        /// <summary>
        /// GetPlayerWardrobeContent adds one popup tab per entry, in array order; an empty array
        /// yields a wardrobe popup without tabs.
        /// </summary>
        public WardrobeTabConfiguration[] WardrobeTabConfigurations;

        /// <summary>
        /// Both creation helpers fill this map, keyed by the requested component type, so each type
        /// has at most one instance for the life of this manager. Nothing in this class removes
        /// entries, so later requests reuse the same object.
        /// </summary>
        private readonly Dictionary<Type, UiObjectRegistration> _uiObjectRegister =
            new Dictionary<Type, UiObjectRegistration>();

        /// <summary>
        /// ShowUiObject overwrites the entry for an object's type, the hide methods remove or
        /// replace it, and the IsActive and GetOpenedPopup queries read it. A newer object of the
        /// same type therefore displaces the older one here.
        /// </summary>
        private readonly Dictionary<UiObjectType, IUiObject> _open = new Dictionary<UiObjectType, IUiObject>();
        /// <summary>
        /// Evaluated on every access, so it follows whatever GameManager.Instance currently holds.
        /// </summary>
        private GameManager Game => GameManager.Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowOutOfLifePopup(IUiObject parent)
        {
            // Uses the dedicated out-of-life content rather than the generic info content, in a
            // small popup that can be closed.
            UiOutOfLifeContentBehavior outOfLifeContent = GetUiOutOfLifeContent(
                UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            ShowUiObject(outOfLifeContent, parent);
        }

        public void ShowObjectsNotEnoughGoToCastleQuestionPopup(IUiObject parent)
        {
            // The generic info content gets the translated message and one green button whose
            // CastleNavigatorAction leads to the castle; null is passed in the second-button
            // position.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(Translations.GetText("UI.Info.ObjectsNotEnough"),
                    UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Info_GoToCastleQuestion,
                        new CastleNavigatorAction()), null), parent);
        }

        public void ShowFieldsNotEnoughGoToCastleQuestionPopup(IUiObject parent)
        {
            // Same layout as the objects-not-enough question; only the translation key of the
            // message differs.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(Translations.GetText("UI.Info.FieldsNotEnough"),
                    UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Info_GoToCastleQuestion,
                        new CastleNavigatorAction()), null), parent);
        }

        public void ShowFreeSpaceNotEnoughPopup(IUiObject parent)
        {
            // Message only, with no button configuration; the popup keeps its close option.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(Translations.GetText("UI.Info.FreeSpaceNotEnough")), parent);
        }

        public void ShowObjectUnavailablePopup(IUiObject parent, string levelAvailable,
            string text = "UI.Info.ObjectUnavailable")
        {
            // The text parameter is a translation key, and the translated string's {0} placeholder
            // receives levelAvailable. A translation without {0} drops the value, and one that
            // uses {1} or higher makes string.Format throw FormatException.
            string msg = string.Format(Translations.GetText(text), levelAvailable);
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(msg), parent);
        }

        public void ShowExitWithoutSavePopup()
        {
            // Reading EditorMenuUi creates the editor menu from its prefab if it does not exist
            // yet, so the Pass now action always gets a menu instance. Pass later uses
            // LevelBoardNavigatorAction instead.
            UiInfoContentConfiguration config = new UiInfoContentConfiguration(
                Translations.GetText("UI.Info.EditorExitWithoutSave"),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Info_PassNow,
                    new TestPlayerMazeAction(EditorMenuUi)),
                UiContentButtonConfigurationFactory.CreateRectGrey(Texts.UI_Info_PassLater,
                    new LevelBoardNavigatorAction()));
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration, config, null);
        }

        public void ShowConnectionErrorPopup(Action action)
        {
            var config = new UiInfoContentConfiguration(Texts.UI_ConnectionLostDescription,
                UiContentButtonConfigurationFactory.CreateRectOrange(Texts.UI_TryAgain, new ExecuteAction(action)));
            // WithoutClose leaves Try again as the popup's only button; it wraps the caller's
            // callback in ExecuteAction, so the retry logic stays with the caller.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.WithoutClose.Configuration,
                config, null);
        }

        public void ShowServerErrorPopup(Action action)
        {
            var config = new UiInfoContentConfiguration(Texts.UI_ServerErrorDescription,
                UiContentButtonConfigurationFactory.CreateRectOrange(Texts.UI_TryAgain, new ExecuteAction(action)));
            // Built like ShowConnectionErrorPopup, with the server-error description in place of
            // the connection-lost text.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.WithoutClose.Configuration,
                config, null);
        }
        
        public void ShowPurchaseErrorPopup(IUiObject parent)
        {
            // No button configuration is passed, and the small popup keeps its close option.
            var config = new UiInfoContentConfiguration(Texts.UI_PurchaseErrorDescription);
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                config, parent);
        }

        public void ShowDownloadNewGameVersion(Action action)
        {
            var config = new UiInfoContentConfiguration(Texts.UI_YouHaveToDownloadNewGameVersion,
                UiContentButtonConfigurationFactory.CreateRectOrange(Texts.UI_Download, new ExecuteAction(action)));
            // As with the error popups, WithoutClose leaves the download button as the only
            // control, and the button runs the caller's action.
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.WithoutClose.Configuration,
                config, null);
        }


        public void ShowAvailableAfterLevelSaved(IUiObject parent)
        {
            string msg = Translations.GetText("UI.GameType.AvailableAfterLevelSaved");
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(msg), parent);
        }

        public void ShowNotEnoughCurrency(IUiObject parent)
        {
            // When the caller itself has a parent, that grandparent becomes the parent of the info
            // popup instead. For example, content C shown under H passes H here, so closing the
            // message through HideUiObject shows H rather than C.
            var moveToParent = parent != null && parent.Parent != null ? parent.Parent : parent;
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration,
                new UiInfoContentConfiguration(Translations.GetText("UI.Info.NotEnoughCoins")), moveToParent);
        }

        public void ShowObjectOutsideRouteUi(IUiObject parent, Action moveBoardObject)
        {
            // The OK button runs moveBoardObject through ExecuteAction. The fourth argument tags
            // the configuration with ModalWindowDontShowAgainType.MoveObjectOutsideRoute.
            UiInfoContentConfiguration configuration = new UiInfoContentConfiguration(
                Translations.GetText("UI.Warning.ObjectOutsideRoute"),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Ok, new ExecuteAction(moveBoardObject)),
                null, ModalWindowDontShowAgainType.MoveObjectOutsideRoute);
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration, configuration,
                parent);
        }

        public void ShowObjectUpgradedPopup(ObjectUpgradInfo objectUpgraded)
        {
            // The content is configured with the upgrade info before ShowUiObject, and is shown
            // with no parent.
            var content = GetUiObjectUpgradedContent(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            content.Configure(objectUpgraded);
            ShowUiObject(content, null);
        }

        public void ShowObjectUpgradePopup(int level, int price, int waitingTime, int delayPayment,
            IBoardObject boardObject, Action upgradeConfirmActionInternal)
        {
            // The cast yields null when boardObject does not implement IUpgradableObject, and
            // UpgradeObjectAction then receives null. delayPayment and the internal callback are
            // handed straight to the action.
            var confirmAction = UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Upgrade,
                new UpgradeObjectAction(upgradeConfirmActionInternal, delayPayment, boardObject as IUpgradableObject));
            var content = GetUiObjectUpgradeContent(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            content.Configure(level, price, waitingTime, boardObject, confirmAction);
            ShowUiObject(content, null);
        }

        public void ShowExpandChambersPopup(IUiObject parent)
        {
            // The same CostByCurrency instance feeds the formatted message, the buy action and the
            // button's cost display, so all three show one price.
            CostByCurrency chamberCost = Game.Config.GetPrincessExtraChamberCost();
            var qcc = new UiQuestionContentConfig(
                string.Format(Texts.UI_Info_ExtraPrincessChambers, chamberCost.Value),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Buy,
                    new ExpandPrincessChamberAction(chamberCost), chamberCost));

            // Question contents share one instance; Configure replaces whatever an earlier
            // question popup set.
            var qcb = GetUiQuestionContentBehavior(UiPopupConfigurationCreator.Create().AsSmall
                .WithTitle(Texts.UI_Castle_ExpandChambersTitle).Configuration);
            qcb.Configure(qcc);
            ShowUiObject(qcb, parent);
        }

        public void ShowPrincessRewardNoEmptyChambersPopup(PrincessLevelPassReward reward, UnityEngine.Events.UnityAction exitAction, UnityEngine.Events.UnityAction confirmAction)
        {
            // The gem price comes from the princess balance for the reward's value. In premium
            // mode it is converted to coins through the store and charged in coins; otherwise it
            // is charged in gems.
            int gemsCost = Game.PrincessBalance.GetPrincessWakeUpSpeedUpCost(reward.Value);
            CostByCurrency cost;
            if (Game.Version.PremiumMode)
            {
                cost = new CostByCurrency(Game.Store.GetCoinsFromGems(gemsCost),
                    CostByCurrency.CostCurrency.Coins);
            }
            else
            {
                cost = new CostByCurrency(gemsCost, CostByCurrency.CostCurrency.Gems);
            }

            // cost.Value is formatted into the message, so in premium mode the text shows the
            // converted coin figure. exitAction goes to the question configuration and
            // confirmAction to the immediate wake-up action.
            var qcc = new UiQuestionContentConfig(string.Format(Texts.UI_PrincessReward_NoEmptyChambers, cost.Value),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_SpeedUp,
                    new WakeUpPrincessImmediatelyAction(cost, reward.Value, confirmAction), cost), exitAction);

            var qcb = GetUiQuestionContentBehavior(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            qcb.Configure(qcc);
            ShowUiObject(qcb, null);
        }

        public void ShowWakingUpAnotherPrincessPopup(SleepingPrincessInfo wakingUpPrincessInfo, IUiObject parent)
        {
            // Remaining sleep time drives the price. For example, a wake-up time 90 minutes after
            // the current server time gives a TimeSpan of 1:30 for GetGemsFromTime. WakeUpTime is
            // nullable, and .Value throws InvalidOperationException when it has no value.
            TimeSpan time = wakingUpPrincessInfo.WakeUpTime.Value - Game.Time.GetServerTime();
            int gemsCost = Game.Config.GetGemsFromTime(time);
            CostByCurrency cost;
            // Same premium rule as the reward popup: gems are converted to coins through the store
            // when PremiumMode is set.
            if (Game.Version.PremiumMode)
            {
                cost = new CostByCurrency(Game.Store.GetCoinsFromGems(gemsCost),
                    CostByCurrency.CostCurrency.Coins);
            }
            else
            {
                cost = new CostByCurrency(gemsCost, CostByCurrency.CostCurrency.Gems);
            }

            var qcc = new UiQuestionContentConfig(
                string.Format(Texts.UI_Info_WakingUpAnotherPrincess, cost.Value),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_SpeedUp,
                    new WakeUpPrincessAction(cost, wakingUpPrincessInfo), cost));

            var qcb = GetUiQuestionContentBehavior(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            qcb.Configure(qcc);
            ShowUiObject(qcb, parent);
        }

        public void ShowUpgradingAnotherObjectPopup(int gemCost, UnityEngine.Events.UnityAction confirmAction)
        {
            // Here the gem price is supplied by the caller; only the currency choice happens here.
            CostByCurrency cost;
            if (Game.Version.PremiumMode)
            {
                cost = new CostByCurrency(Game.Store.GetCoinsFromGems(gemCost),
                    CostByCurrency.CostCurrency.Coins);
            }
            else
            {
                cost = new CostByCurrency(gemCost, CostByCurrency.CostCurrency.Gems);
            }

            var qcc = new UiQuestionContentConfig(string.Format(Texts.UI_Info_UpgradingAnotherObject, cost.Value),
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_SpeedUp,
                    new SpeedUpUpgradingObjectAction(cost, confirmAction), cost));

            var qcb = GetUiQuestionContentBehavior(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            qcb.Configure(qcc);
            ShowUiObject(qcb, null);
        }

        public void ShowShopPopup()
        {
            // A large popup titled Shop, configured from the ShopData singleton each time it is
            // shown.
            var content = GetUiShopContentBehavior(UiPopupConfigurationCreator.Create().AsLarge
                .WithTitle(Texts.UI_Shop).Configuration);
            content.Configure(ShopData.Instance);
            ShowUiObject(content, null);
        }

        public void ShowSingleShopPopup(string description, ShopItemData shopItemData, IUiObject ui)
        {
            var content = GetUiSingleShopContentBehavior(UiPopupConfigurationCreator.Create().AsSmall
                .WithTitle(Texts.UI_Shop).Configuration);
            // The single-item shop content is configured with the description and item, then shown
            // with ui as its parent.
            content.Configure(description, shopItemData);
            ShowUiObject(content, ui);
        }

        public void ShowLevelApprovedPopup()
        {
            var content = GetUiLevelApprovedContent(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            // The exit button leads to the level board, and GoBackToEditorAction is passed as the
            // content's second configuration value.
            content.Configure(
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Exit, new LevelBoardNavigatorAction()),
                new GoBackToEditorAction());
            ShowUiObject(content, null);
        }

        public void ShowLevelApprovedFaildPopup(Action saveAgain)
        {
            // The Try again button is grey and runs saveAgain; GoBackToEditorAction is passed in
            // the fifth position of the info configuration.
            var config = new UiInfoContentConfiguration(Texts.UI_LevelFailApproveInfo,
                UiContentButtonConfigurationFactory.Create(ButtonStyle.RectGrey, Texts.UI_TryAgain, new ExecuteAction(saveAgain)),
                null, null, new GoBackToEditorAction());
            ShowUiInfoContentInPopup(UiPopupConfigurationCreator.Create().AsSmall.Configuration, config, null);
        }

        public void ShowUncollectedCoinsQuestionPopup(Action tryAgain, Action sellCoins)
        {
            // The info content is fetched directly rather than through ShowUiInfoContentInPopup.
            // It uses WithoutClose, so the popup is left only through the two buttons: green Try
            // again and blue Sell.
            var content = GetUiPopupInfoContent(UiPopupConfigurationCreator.Create().AsSmall.WithoutClose.Configuration);
            var config = new UiInfoContentConfiguration(Texts.UI_LevelApprovedWithoutCoins,
                UiContentButtonConfigurationFactory.Create(ButtonStyle.RectGreen, Texts.UI_TryAgain, new ExecuteAction(tryAgain)),
                UiContentButtonConfigurationFactory.Create(ButtonStyle.RectBlue, Texts.UI_Sell, new ExecuteAction(sellCoins)));
            content.Configure(config);
            ShowUiObject(content, null);
        }

        public void ShowSellQuestionPopup(int cost, Action action)
        {
            // The cost is handed to the sell-question content beside the Yes button, and the
            // button runs the caller's action.
            var content = GetUiSellQuestionContent(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            content.Configure(
               UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Yes, new ExecuteAction(action)), cost);
            ShowUiObject(content, null);
        }

        public void ShowPrincessWakeUpRewardPopup(IPrincessWakeUpReward reward, IUiObject parent, Action okCallback)
        {
            UiPrincessWakeUpRewardContentBehavior content =
                GetUiPrincessWakeUpRewardContent(
                    UiPopupConfigurationCreator.Create().WithoutClose.AsSmall.Configuration);
            // The popup has no close option, so the OK button is the way out of it.
            content.Configure(reward, UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Ok,
                new ExecuteAction(() =>
                {
                    // The content is hidden before the callback runs. Any parent re-shown by
                    // HideUiObject is therefore already open when okCallback starts, and a null
                    // okCallback is skipped.
                    HideUiObject(content);
                    if (okCallback != null)
                    {
                        okCallback();
                    }
                })));
            ShowUiObject(content, parent);
        }
        

        /// <summary>
        /// Builds and configures the rating question without showing it; the caller decides when to
        /// pass it to a Show method. It shares the generic info content instance with the other
        /// info popups.
        /// </summary>
        public IUiObject GetRatingQuestionPopup()
        {
            var reviewContent = GetUiPopupInfoContent(UiPopupConfigurationCreator.Create()
                .WithTitle(Texts.UI_LikeQuestion_Title).AsSmall.Configuration);
            var reviewQuestionConfig = new UiInfoContentConfiguration(Texts.UI_Rating_Question,
                UiContentButtonConfigurationFactory.Create(ButtonStyle.RectGrey, Texts.UI_Later,
                    new ExecuteAction(() =>
                    {
                        // Later logs the analytics event before hiding the same content instance.
                        // Review runs ReviewAction, and the trailing true is passed as the
                        // configuration's last argument.
                        Game.Analytics.ReviewUiClickedLaterEvent();
                        HideUiObject(reviewContent);
                    })),
                UiContentButtonConfigurationFactory.Create(ButtonStyle.RectGreen, Texts.UI_Review,
                    new ReviewAction()),
                null, null, true);
            reviewContent.Configure(reviewQuestionConfig);
            return reviewContent;
        }

        public IUiObject GetEditorObjectUnlockedPopup(string boardObjectName)
        {
            // Returned configured but not shown. The Try it button carries the unlocked object's
            // name into GoToEditorAction.
            var content =
                GetUiEditorObjectUnlockedContent(UiPopupConfigurationCreator.Create().AsSmall.Configuration);
            content.Configure(boardObjectName, UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_TryIt,
                new GoToEditorAction(boardObjectName)));
            return content;
        }

        public void ShowCastlePropertyPopup(int power, CastlePropertyItemUpgrade nextUpgrade,
            CastlePropertyType propertyType, Action upgradeConfirmActionInternal)
        {
            // A property type missing from the switch leaves the title as an empty string rather
            // than failing.
            string title = string.Empty;
            switch (propertyType)
            {
                case CastlePropertyType.BoardObjectCount:
                    title = Texts.Castle_BoardObjectCount;
                    break;
                case CastlePropertyType.BoardSize:
                    title = Texts.Castle_BoardSize;
                    break;
                case CastlePropertyType.Doors:
                    title = Texts.Castle_Doors;
                    break;
                case CastlePropertyType.Energy:
                    title = Texts.Castle_Energy;
                    break;
                case CastlePropertyType.VaultCapacity:
                    title = Texts.Castle_VaultCapacity;
                    break;
                case CastlePropertyType.VaultRegenerationTime:
                    title = Texts.Castle_ValutRegenerationTime;
                    break;
            }

            var content = GetUiUpgradeCastleContentBehaviour(UiPopupConfigurationCreator.Create().WithTitle(title)
                .AsSmall.Configuration);
            // power, nextUpgrade and propertyType configure the content. The upgrade action
            // receives the internal callback together with the same nextUpgrade and type.
            content.Configure(power, nextUpgrade, propertyType,
                UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Upgrade,
                    new UpgradeCastlePropertyAction(upgradeConfirmActionInternal, nextUpgrade, propertyType)));
            ShowUiObject(content, null);
        }

        public void ShowBuyBoosterPopup(IUiObject parent, BoosterTypes boosterType,
            UnityEngine.Events.UnityAction execAfterBuy)
        {
            // The price is read once, when the popup opens, and passed to BuyBoosterAction
            // together with the callback to run after purchase.
            int gemsCost = Game.LevelBooster.GetBoosterPrice(boosterType);

            var content = GetUiBuyBoosterContentBehavior(UiPopupConfigurationCreator.Create().WithTitle(Texts.UI_BuyBooster)
                .AsSmall.Configuration);
            content.Configure(boosterType, UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Buy,
                new BuyBoosterAction(gemsCost, boosterType, execAfterBuy)));
            ShowUiObject(content, parent);
        }

        public IUiObject ShowPrincessChambersPopup(Action closeCallback = null)
        {
            // The optional closeCallback reaches the popup configuration through
            // GetPrincessChambersPopup; null passes no callback.
            var content = GetPrincessChambersPopup(closeCallback);
            ShowUiObject(content, null);
            return content;
        }

        public IUiObject ShowLevelFailedPopup(Action playAgain, Action leaveAction)
        {
            // Without playAgain, Configure receives null rather than a Try again button.
            // leaveAction is always set as the popup's close callback.
            UiContentButtonConfiguration bc = null;
            if (playAgain != null)
            {
                bc = UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_TryAgain, new ExecuteAction(playAgain));
            }

            var content = GetUiLevelFailedContent(UiPopupConfigurationCreator.Create().AsSmall
                .WithTitle(Texts.UI_LevelFailed).WithCloseCallback(leaveAction).Configuration);
            content.Configure(bc);
            ShowUiObject(content, null);
            return content;
        }

        public IUiObject ShowLevelExitPopup(Action leaveAction)
        {
            // WithoutClose removes the popup's own close control, and leaveAction goes to the
            // content itself.
            var content = GetUiLevelExitContent(UiPopupConfigurationCreator.Create().WithoutClose
                .WithTitle(Texts.UI_GameplayExit).AsSmall.Configuration);
            content.Configure(leaveAction);
            ShowUiObject(content, null);
            return content;
        }

        public IUiObject ShowLoadingUi(IUiObject parent)
        {
            // The loading screen is a standalone screen, not popup content: it is created through
            // the registry without a wrapper and shown under the given parent.
            var content = GetAndInstantieteWhenNotExistUi<LoadingUiBehaviour>(loadingUiPrefab);
            ShowUiObject(content, parent);
            return content;
        }

        public IUiObject ShowLeaderboardsUi(IUiObject parent)
        {
            // The analytics event is logged on every call, including when the leaderboard is
            // already open.
            GameManager.Instance.Analytics.CastleLeaderboardOpenedEvent();
            // Each tab maps the content GameObject to the leaderboard method that tab should call;
            // only the all-time tab is created selected.
            var popupConfiguration = UiPopupConfigurationCreator.Create().AsLarge
                .WithTitle(Texts.UI_Leaderboard)
                .WithTab(Texts.UI_Leaderboard_Day, null,
                    go => go.GetComponent<UiLeaderboardsContentBehavior>().ShowDailyLeaderboard, false)
                .WithTab(Texts.UI_Leaderboard_Week, null,
                    go => go.GetComponent<UiLeaderboardsContentBehavior>().ShowWeeklyLeaderboard, false)
                .WithTab(Texts.UI_Leaderboard_Month, null,
                    go => go.GetComponent<UiLeaderboardsContentBehavior>().ShowMonthlyLeaderboard, false)
                .WithTab(Texts.UI_Leaderboard_AllTime, null,
                    go => go.GetComponent<UiLeaderboardsContentBehavior>().ShowNeverLeaderboard,
                    true).Configuration;
            var leaderboardsUi = GetUiLeaderboardsContent(popupConfiguration);
            ShowUiObject(leaderboardsUi, parent);
            return leaderboardsUi;
        }

        public IUiObject ShowDailyRewardingUi(DailyReward dailyReward, IUiObject parent)
        {
            // The daily reward is applied through Initialize inside GetUiDailyRewardingContent
            // before the content is shown.
            UiDailyRewardingContentBehavior dailyRewardingUi = GetUiDailyRewardingContent(dailyReward);
            ShowUiObject(dailyRewardingUi, parent);
            return dailyRewardingUi;
        }

        public IUiObject ShowCastleNameUi(IUiObject parent)
        {
            UiCastleNameContentBehaviour ui = GetUiCastleNameContent();
            ShowUiObject(ui, parent);
            return ui;
        }

        public IUiObject ShowDefenseLogUi(IDictionary<PlaybackStreamItem, PlaybackStreamState> streams, IUiObject parent)
        {
            UiDefenseLogContentBehavior content = GetUiDefenseLogContent(streams);
            ShowUiObject(content, parent);
            return content;
        }

        public IUiObject ShowOptionsUi(IUiObject parent)
        {
            // The title gets a localization key here, and each tab gets its own key; the Options
            // tab starts selected and About does not.
            var popupConfiguration = UiPopupConfigurationCreator.Create().AsLarge
                .WithTitle(Texts.UI_Options)
                .WithTitleKey(LocalizationKeys.UiOptions)
                .WithTab(Texts.UI_Options, LocalizationKeys.UiOptions,
                    go => go.GetComponent<UiOptionsContentBehaviour>().ShowOptions, true)
                .WithTab(Texts.UI_About, LocalizationKeys.UiAbout,
                    go => go.GetComponent<UiOptionsContentBehaviour>().ShowAbout, false).Configuration;
            var ui = GetUiOptionsContent(popupConfiguration);
            ShowUiObject(ui, parent);
            return ui;
        }

        public IUiObject ShowCannotAttachGameService(IUiObject parent)
        {
            // Message-only info popup with the close option; the content is returned so the caller
            // can track or hide it.
            UiPopupConfigurationCreator configCreator = UiPopupConfigurationCreator.Create().AsSmall;
            var uiInfoConfig = new UiInfoContentConfiguration(Texts.UI_CannotAttachAccount);
            IUiObject infoContent = GetUiInfoContentInPopup(configCreator.Configuration, uiInfoConfig);
            ShowUiObject(infoContent, parent);
            return infoContent;
        }

        public IUiObject ShowPlayOnlineFailed(IUiObject parent, Action closeCallback, string text)
        {
            // closeCallback is attached to the popup configuration, and the caller supplies the
            // already translated text.
            UiPopupConfigurationCreator configCreator =
                UiPopupConfigurationCreator.Create().AsSmall.WithCloseCallback(closeCallback);

            var uiInfoConfig = new UiInfoContentConfiguration(text);
            IUiObject infoContent = GetUiInfoContentInPopup(configCreator.Configuration, uiInfoConfig);
            ShowUiObject(infoContent, parent);
            return infoContent;
        }

        public Castle.UI.UiPrincessesChamberContentBehavior GetPrincessChambersPopup(Action closeCallback = null)
        {
            // Large popup whose configuration carries closeCallback; it is returned without being
            // shown.
            Castle.UI.UiPrincessesChamberContentBehavior content = GetUiPrincessesChamberContentBehavior(
                UiPopupConfigurationCreator.Create().AsLarge.WithTitle(Texts.UI_Castle_PrincessChambersTitle)
                    .WithCloseCallback(closeCallback).Configuration);
            return content;
        }

        public IUiObject GetNewExperienceLevel(int expLevel)
        {
            // Exactly one of these ends up non-null. Outside premium mode the reward is expressed
            // in gems; in premium mode the same gem amount is converted to coins through the
            // store.
            int? gemSpace = null;
            int? coinSpace = null;
            if (!Game.Version.PremiumMode)
            {
                gemSpace = Game.Config.GemsForNextExpLevel;
            }
            else
            {
                coinSpace = Game.Store.GetCoinsFromGems(Game.Config.GemsForNextExpLevel);
            }

            UiNewExperienceLevelContentBehavior newExperienceLeve = GetUiNewExperienceLevelContent(
                UiPopupConfigurationCreator.Create().WithoutClose.AsSmall.Configuration);
            // The popup has no close option, so its OK button hides this same instance through
            // HideUiObject.
            newExperienceLeve.Configure(expLevel, UiContentButtonConfigurationFactory.CreateRectGreen(Texts.UI_Ok,
                new ExecuteAction(() => { HideUiObject(newExperienceLeve); })), gemSpace, coinSpace);
            return newExperienceLeve;
        }

        public IUiObject GetPlayerWardrobeContent()
        {
            UiPopupConfigurationCreator popupConfigCreator = UiPopupConfigurationCreator.Create().AsLarge
                .WithTitle(Texts.UI_Castle_PlayerWardrobeTitle);
            
            // wtc is declared inside the loop body, so each tab's lambda captures its own
            // configuration rather than the last one.
            for (int i = 0; i < WardrobeTabConfigurations.Length; i++)
            {
                WardrobeTabConfiguration wtc = WardrobeTabConfigurations[i];
                bool selected = false;
                // When the story context forces the red headband, the Cap tab is marked selected;
                // otherwise the Cloak tab is. Several entries of the chosen group would all be
                // flagged, and none of it means no tab starts selected.
                if (MainStoryProvider.PersistentContext.Output.CastleExplanation.WardrobeExplanation
                    .ForceToWearRedHeadband)
                {
                    selected = wtc.InventoryGroupType == PlayerCustomizationShopInventoryGroupType.Cap;
                }
                else
                {
                    selected = wtc.InventoryGroupType == PlayerCustomizationShopInventoryGroupType.Cloak;
                }

                // The tab callback takes the content GameObject and returns an action that
                // switches the wardrobe content to this tab's group.
                popupConfigCreator.WithTab(wtc.TabIcon,
                    (go) => () => go.GetComponent<UiPlayerWardrobeContentBehavior>().ChangeGroupSelected(wtc.InventoryGroupType),
                    selected);
            }


            UiPopupConfiguration popupConfig = popupConfigCreator.Configuration;

            return GetUiPlayerWardrobeContent(popupConfig);
        }

        public IUiObject ShowPlayerWardrobeUi()
        {
            // The wardrobe is rebuilt through GetPlayerWardrobeContent on each call, so the
            // selected tab reflects the story flag at that moment.
            IUiObject ui = GetPlayerWardrobeContent();
            ShowUiObject(ui, null);
            return ui;
        }

        public void ShowWelcomeOfferPopup()
        {
            // Small titled popup, shown without a parent.
            IUiObject welcomeOfferUi = GetUiWelcomeOfferContent();
            ShowUiObject(welcomeOfferUi, null);
        }

        public void ShowRewardForBuildingMazePopup()
        {
            // Medium popup without a close option, shown without a parent.
            ShowUiObject(GetUiRewardForBuildingMazeContent(), null);
        }

        public void ShowFtuxPointerManager(IFtuxPointerTarget target, IFtuxPointerSetup setup)
        {
            // Overload that passes no overlay click action.
            ShowFtuxPointerManager(target, setup, null);
        }

        public void ShowFtuxPointerManager(IFtuxPointerTarget target, IFtuxPointerSetup setup,
            Action onOverlayClickAction)
        {
            // Reading FtuxPointerManager creates the pointer manager on first access. It is
            // configured with target, setup and the overlay action before being shown without a
            // parent.
            FtuxPointerManager.Configure(target, setup, onOverlayClickAction);
            ShowUiObject(FtuxPointerManager, null);
        }

        public void HideFtuxPointerManager()
        {
            // The pointer manager is hidden only when an object of type FtuxFullScreen is open and
            // visible, and the manager itself is recorded in the open map. The && stops before the
            // property is read when no full-screen object is open, so nothing is created then.
            if (IsActive(UiObjectType.FtuxFullScreen) && IsActive(FtuxPointerManager))
            {
                HideUiObject(FtuxPointerManager);
            }
        }

        public void ShowUiTapOnScreenToExitFreeCameraMode()
        {
            // Standalone screen created on first access and shown without a parent; the matching
            // hide goes through HideUiObject.
            ShowUiObject(UiTapOnScreenToExitFreeCameraMode,null);
        }
        
        public void HideUiTapOnScreenToExitFreeCameraMode()
        {
            HideUiObject(UiTapOnScreenToExitFreeCameraMode);
        }

        /// <summary>
        /// The typed getters below each forward one prefab to GetUiPopupContent. They return the
        /// single shared instance for their type, after it has been reconfigured with the given
        /// popup configuration.
        /// </summary>
        public UiInfoContentBehavior GetUiPopupInfoContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiInfoContentBehavior>(UiInfoContentPrefab, configuratioin);
        }

        public UiObjectUpgradedContentBehavior GetUiObjectUpgradedContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiObjectUpgradedContentBehavior>(UiObjectUpgradedContentPrefab, configuratioin);
        }

        public UiUpgradeObjectContentBehaviour GetUiObjectUpgradeContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiUpgradeObjectContentBehaviour>(UiUpgradeObjectContentPrefab, configuratioin);
        }

        public UiOutOfLifeContentBehavior GetUiOutOfLifeContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiOutOfLifeContentBehavior>(UiOutOfLifeContentPrefab, configuratioin);
        }

        public UiNewExperienceLevelContentBehavior GetUiNewExperienceLevelContent(UiPopupConfiguration configuratioin)
        {
            return
                GetUiPopupContent<UiNewExperienceLevelContentBehavior>(UiNewExperienceLevelContentPrefab,
                    configuratioin);
        }

        public UiLevelFailedContentBehavior GetUiLevelFailedContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiLevelFailedContentBehavior>(UiLevelFailedContentPrefab, configuratioin);
        }

        public UiLevelExitContentBehavior GetUiLevelExitContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiLevelExitContentBehavior>(UiLevelExitContentPrefab, configuratioin);
        }

        private UiLeaderboardsContentBehavior GetUiLeaderboardsContent(UiPopupConfiguration configuration)
        {
            return GetUiPopupContent<UiLeaderboardsContentBehavior>(UiPrincessLeaderboardContentPrefab, configuration);
        }

        public UiDailyRewardingContentBehavior GetUiDailyRewardingContent(DailyReward dailyReward)
        {
            // Small popup without a close option, so the player leaves it through the content.
            UiPopupConfiguration configuration = UiPopupConfigurationCreator.Create().AsSmall.WithoutClose.Configuration;
            UiDailyRewardingContentBehavior ui = GetUiPopupContent<UiDailyRewardingContentBehavior>(UiDailyRewardingContentPrefab,
                configuration);
            // Initialize runs on every fetch, so the shared instance always shows the reward
            // passed in last.
            ui.Initialize(dailyReward);
            return ui;
        }

        public UiCastleNameContentBehaviour GetUiCastleNameContent()
        {
            UiPopupConfigurationCreator creator =
                UiPopupConfigurationCreator.Create().AsSmall.WithTitle(Texts.UI_CastleName);
            // While the server data holds no player name (null or empty), the popup loses its
            // close option, so it is left only through the content.
            if (string.IsNullOrEmpty(GameManager.Instance.Server.Data.PlayerName))
            {
                creator = creator.WithoutClose;
            }

            UiCastleNameContentBehaviour ui =
                GetUiPopupContent<UiCastleNameContentBehaviour>(UiCastleNameContentPrefab, creator.Configuration);
            ui.Configure();
            return ui;
        }

        public UiDefenseLogContentBehavior GetUiDefenseLogContent(IDictionary<PlaybackStreamItem, PlaybackStreamState> streams)
        {
            // Two tabs, Statistics and Report, with Report starting selected; the streams are
            // passed to Initialize after creation.
            UiPopupConfiguration popupConfiguration = UiPopupConfigurationCreator.Create()
                .AsLarge.WithTitle(Texts.UI_MazeInfo)
                .WithTab(Texts.UI_MazeInfo_Statistics, null, go => go.GetComponent<UiDefenseLogContentBehavior>().ShowStatistics, false)
                .WithTab(Texts.UI_MazeInfo_Report, null, go => go.GetComponent<UiDefenseLogContentBehavior>().ShowReport, true)
                .Configuration;
            UiDefenseLogContentBehavior ui = GetUiPopupContent<UiDefenseLogContentBehavior>(
                UiDefenseLogContentPrefab, popupConfiguration);
            ui.Initialize(streams);
            return ui;
        }

        private UiOptionsContentBehaviour GetUiOptionsContent(UiPopupConfiguration configuration)
        {
            return GetUiPopupContent<UiOptionsContentBehaviour>(UiOptionsContentPrefab, configuration);
        }

        private UiSellQuestionContentBehaviour GetUiSellQuestionContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiSellQuestionContentBehaviour>(UiSellQuestionContentPrefab, configuratioin);
        }

        private UiPrincessWakeUpRewardContentBehavior GetUiPrincessWakeUpRewardContent(
            UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiPrincessWakeUpRewardContentBehavior>(
                UiPrincessWakeUpRewardContentPrefab, configuratioin);
        }

        public UiEditorObjectUnlockedContentBehavior GetUiEditorObjectUnlockedContent(
            UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiEditorObjectUnlockedContentBehavior>(
                UiEditorObjectUnlockedContentPrefab, configuratioin);
        }

        public UiQuestionContentBehavior GetUiQuestionContentBehavior(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiQuestionContentBehavior>(UiQuestionContentPrefab, configuratioin);
        }

        public UiShopContentBehavior GetUiShopContentBehavior(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiShopContentBehavior>(UiShopContentPrefab, configuratioin);
        }

        public UiSingleShopContentBehavior GetUiSingleShopContentBehavior(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiSingleShopContentBehavior>(UiSingleShopContentPrefab, configuratioin);
        }

        public UiBuyBoosterContentBehavior GetUiBuyBoosterContentBehavior(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiBuyBoosterContentBehavior>(UiBuyBoosterContentPrefab, configuratioin);
        }

        public Castle.UI.UiPrincessesChamberContentBehavior GetUiPrincessesChamberContentBehavior(
            UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<Castle.UI.UiPrincessesChamberContentBehavior>(
                UiPrincessesChamberContentPrefab, configuratioin);
        }

        public Castle.UI.UiPlayerWardrobeContentBehavior GetUiPlayerWardrobeContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiPlayerWardrobeContentBehavior>(UiPlayerWardrobeContentPrefab,
                configuratioin);
        }

        private UiUpgradeCastleContentBehaviour GetUiUpgradeCastleContentBehaviour(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiUpgradeCastleContentBehaviour>(UiUpgradeCastleContentPrefab, configuratioin);
        }

        private UiLevelApprovedContentBehavior GetUiLevelApprovedContent(UiPopupConfiguration configuratioin)
        {
            return GetUiPopupContent<UiLevelApprovedContentBehavior>(UiLevelApprovedContentPrefab, configuratioin);
        }

        public IUiObject GetUiWelcomeOfferContent()
        {
            // Small popup titled with the welcome offer title.
            UiPopupConfiguration configuration = UiPopupConfigurationCreator.Create()
                .WithTitle(Texts.UI_WelcomeOffer_Title)
                .AsSmall.Configuration;
            return GetUiPopupContent<UiWelcomeOfferContentBehavior>(UiWelcomeOfferContentPrefab, configuration);
        }

        public IUiObject GetUiRewardForBuildingMazeContent()
        {
            // Medium popup without a close option.
            UiPopupConfiguration configuration = UiPopupConfigurationCreator.Create()
                .WithTitle(Texts.Ftux_MS_Editor_Q_RewardOfferForBuildingMaze_Title)
                .AsMedium
                .WithoutClose
                .Configuration;
            return GetUiPopupContent<UiRewardForBuildingMazeContentBehavior>(UiRewardForBuildingMazeContentPrefab, configuration);
        }

        /// <summary>
        /// These properties create each standalone screen lazily. Every read repeats the registry
        /// lookup and GetComponent, and returns the same instance.
        /// </summary>
        public HudUiBehaviour HudUi => GetAndInstantieteWhenNotExistUi<HudUiBehaviour>(hudUiPrefab);

        public LevelBoardDetailsUiBehaviour LevelDetailsUi =>
            GetAndInstantieteWhenNotExistUi<LevelBoardDetailsUiBehaviour>(levelDetailsUiPrefab);

        public LevelCompletedUiBehaviour LevelCompletedUi =>
            GetAndInstantieteWhenNotExistUi<LevelCompletedUiBehaviour>(levelCompletedUiPrefab);

        public EditorMenuUiBehaviour EditorMenuUi =>
            GetAndInstantieteWhenNotExistUi<EditorMenuUiBehaviour>(editorMenuUiPrefab);

        public TapToContinueUiBehavior TapToContinueUi =>
            GetAndInstantieteWhenNotExistUi<TapToContinueUiBehavior>(tapToContinueUIPrefab);

        public LevelPassRewardUiBehavior LevelPassRewardUi =>
            GetAndInstantieteWhenNotExistUi<LevelPassRewardUiBehavior>(levelPassRevardUIPrefab);

        public LevelPassSummaryUiBehaviour LevelPassSummaryUi =>
            GetAndInstantieteWhenNotExistUi<LevelPassSummaryUiBehaviour>(levelPassSummaryUIPrefab);

        public PlayOnlineUiBehaviour PlayOnlineUi =>
            GetAndInstantieteWhenNotExistUi<PlayOnlineUiBehaviour>(playOnlineUiPrefab);

        /// <summary>
        /// Read by ShowFtuxPointerManager and HideFtuxPointerManager. The first read instantiates
        /// the prefab hidden under the canvas.
        /// </summary>
        public FtuxPointerManagerBehavior FtuxPointerManager =>
            GetAndInstantieteWhenNotExistUi<FtuxPointerManagerBehavior>(ftuxPointerManagerPrefab);
        
        public UiTapOnScreenToExitFreeCameraModeBehavior UiTapOnScreenToExitFreeCameraMode =>
            GetAndInstantieteWhenNotExistUi<UiTapOnScreenToExitFreeCameraModeBehavior>(UiTapOnScreenToExitCameraModePrefab);

        public FieldBoardObjectEditorBehavior FloorObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<FieldBoardObjectEditorBehavior>(floorEditorConfigUIPrefab);

        public GhostBoardObjectEditorBehavior GhostObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<GhostBoardObjectEditorBehavior>(ghostEditorConfigUIPrefab);

        public WatchmanBoardObjectEditorBehavior WatchmanObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<WatchmanBoardObjectEditorBehavior>(watchmanEditorConfigUIPrefab);

        public GoblinBoardObjectEditorBehavior GoblinObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<GoblinBoardObjectEditorBehavior>(goblinEditorConfigUIPrefab);

        public WallmanBoardObjectEditorBehavior WallmanObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<WallmanBoardObjectEditorBehavior>(wallmanEditorConfigUIPrefab);

        public SpikesBoardObjectEditorBehavior SpikesObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<SpikesBoardObjectEditorBehavior>(spikesEditorConfigUIPrefab);

        public LaserTowerBoardObjectEditorBehavior LaserTowerObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<LaserTowerBoardObjectEditorBehavior>(laserTowerEditorConfigUIPrefab);
        
        public CannonTowerBoardObjectEditorBehavior CannonTowerObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<CannonTowerBoardObjectEditorBehavior>(cannonTowerEditorConfigUIPrefab);
        
        public HarmonicTowerBoardObjectEditorBehavior HarmonicTowerObjectConfigUi =>
            GetAndInstantieteWhenNotExistUi<HarmonicTowerBoardObjectEditorBehavior>(harmonicTowerEditorConfigUIPrefab);

        /// <summary>
        /// Resolves a standalone screen by component type. On the first request it reuses a
        /// matching component found in the scene or instantiates the prefab, then registers the
        /// GameObject. Later requests only read the registry.
        /// </summary>
        private T GetAndInstantieteWhenNotExistUi<T>(GameObject prefab)
            where T : class
        {
            var type = typeof(T);
            T element = null;

            if (!_uiObjectRegister.TryGetValue(type, out UiObjectRegistration ui))
            {
                // A matching component already in the scene is reused and registered with its
                // GameObject, so later calls return the same scene object.
                element = FindObjectOfType(typeof(T)) as T;
                if (element != null)
                {
                    ui = new UiObjectRegistration(((Component)(object)element).gameObject);
                }
                else
                {
                    // worldPositionStays is false, so the prefab keeps its local layout under the
                    // canvas. It starts inactive, and it is made visible later through Show.
                    GameObject e = Instantiate(prefab);
                    e.transform.SetParent(canvas.transform, false);
                    e.gameObject.SetActive(false);

                    ui = new UiObjectRegistration(e);
                }

                _uiObjectRegister.Add(type, ui);
            }

            if (ui != null)
            {
                // The component is taken from the registered GameObject on each call, so the first
                // call and later calls return the same component.
                element = ui.GameObject.GetComponent<T>();
            }

            return element;
        }

        /// <summary>
        /// Resolves a popup content by type. The first request creates both the content and a
        /// wrapper from UiPopupPrefab and links them. Every request applies the given popup
        /// configuration to that shared wrapper. Because the instance is shared, two requests of
        /// one content type configure the same object.
        /// </summary>
        private T GetUiPopupContent<T>(GameObject contentPrefab, UiPopupConfiguration configuration)
            where T : UiContentBehavior, IUiContent
        {
            var type = typeof(T);
            UiObjectRegistration element;
            T content = null;
            if (!_uiObjectRegister.TryGetValue(type, out element))
            {
                GameObject go = FindObjectOfType(type) as GameObject;
                UiPopupBehavior popup = null;
                if (go == null)
                {
                    // The content prefab and a fresh popup wrapper are instantiated together. Only
                    // the wrapper is parented to the canvas and deactivated; the content is handed
                    // to it through SetContent.
                    go = Instantiate(contentPrefab);
                    content = go.GetComponent<T>();
                    GameObject popupObject = Instantiate(UiPopupPrefab);
                    popupObject.transform.SetParent(canvas.transform, false);
                    popupObject.SetActive(false);
                    popup = popupObject.GetComponent<UiPopupBehavior>();
                    popup.SetContent(content);
                }

                // The registration keeps the content GameObject for later GetComponent calls and
                // the wrapper for reconfiguration and GetOpenedPopup.
                element = new UiObjectRegistration(go, popup);
                _uiObjectRegister.Add(type, element);
            }

            // Runs on every request, so the popup's size, title, tabs and close option follow the
            // latest caller.
            element.Popup.Configure(configuration);
            // content is set only on the creating call. Later calls fetch the component from the
            // registered GameObject.
            return content != null ? content : element.GameObject.GetComponent<T>();
        }

        private IUiObject ShowUiInfoContentInPopup(UiPopupConfiguration popupConfiguration,
            UiInfoContentConfiguration contentConfiguration, IUiObject parent)
        {
            // Fetches and configures the shared info content, then shows it under parent; the
            // content is returned so callers can hide it.
            IUiObject infoContent = GetUiInfoContentInPopup(popupConfiguration, contentConfiguration);
            ShowUiObject(infoContent, parent);
            return infoContent;
        }

        private IUiObject GetUiInfoContentInPopup(UiPopupConfiguration popupConfiguration,
            UiInfoContentConfiguration contentConfiguration)
        {
            UiInfoContentBehavior content = GetUiPopupInfoContent(popupConfiguration);
            content.Configure(contentConfiguration);
            return content;
        }

        public void ShowUiObjectWithAutoParent(IUiObject uiObject)
        {
            // The parent is whatever object of the same type is currently open, or null when none
            // is. For a Modal, the new popup thus opens over the current modal and replaces it in
            // the open map.
            _open.TryGetValue(uiObject.ObjectType, out IUiObject parent);
            ShowUiObject(uiObject, parent);
        }

        public void ShowUiObjectWithParentOfType(IUiObject uiObject, UiObjectType parentUiObjectType,
            bool hideParentIfTypesDiffer)
        {
            // Looks up the open object of parentUiObjectType, which may differ from the shown
            // object's type; a missing entry gives a null parent.
            _open.TryGetValue(parentUiObjectType, out IUiObject parent);
            // The parent is only hidden here when asked and its type differs; a parent of the same
            // type is hidden by ShowUiObject anyway.
            if (hideParentIfTypesDiffer && parent != null && uiObject.ObjectType != parent.ObjectType)
            {
                parent.HideImmediate();
            }

            ShowUiObject(uiObject, parent);
        }

        /// <summary>
        /// Keeps one open object per type. For example, with modal A open, showing modal B under A
        /// calls B.ShowImmediate(A) and then A.HideImmediate(), and records B for Modal. A
        /// non-modal replacement uses Show instead of ShowImmediate. With no open object, Show is
        /// called alone.
        /// </summary>
        public void ShowUiObject(IUiObject uiObject, IUiObject uiObjectParent)
        {
            UiObjectType uoType = uiObject.ObjectType;
            if (_open.TryGetValue(uoType, out IUiObject activeObject))
            {
                if (activeObject == uiObject)
                {
                    // Re-showing the already open object only refreshes it with the given parent;
                    // nothing is hidden.
                    uiObject.ShowImmediate(uiObjectParent);
                }
                else if (uoType == UiObjectType.Modal)
                {
                    // For modals, the new one is shown immediately before the old one is hidden,
                    // so the old one goes without its regular Hide.
                    uiObject.ShowImmediate(uiObjectParent);
                    activeObject.HideImmediate();
                }
                else
                {
                    // Other types show the new object with Show, while the replaced one is hidden
                    // immediately.
                    uiObject.Show(uiObjectParent);
                    activeObject.HideImmediate();
                }
            }
            else
            {
                uiObject.Show(uiObjectParent);
            }

            // Recorded in every branch, so the shown object is the open one for its type even if
            // it was passed in again.
            _open[uoType] = uiObject;
        }

        /// <summary>
        /// With a parent, the object is hidden immediately and its parent is shown under its own
        /// parent and recorded as open. For example, closing B shown under A removes B's entry and
        /// shows A again for Modal. Without a parent it is hidden normally, and its entry is
        /// removed only if it still points at it.
        /// </summary>
        public void HideUiObject(IUiObject uiObject)
        {
            // The controller's B button hides the popup wrapper itself; as in IsActive, the open map
            // holds its content, so the content is hidden in its place.
            UiPopupBehavior popup = uiObject as UiPopupBehavior;
            if (popup != null && popup.Content != null)
            {
                uiObject = popup.Content;
            }
            UiObjectType uoType = uiObject.ObjectType;
            if (uiObject.Parent != null)
            {
                uiObject.HideImmediate();
                // The closed child's own entry is removed first (when it still points at it), so
                // a child of another type than its parent does not stay recorded as open.
                if (_open.TryGetValue(uoType, out IUiObject openObject) && openObject == uiObject)
                {
                    _open.Remove(uoType);
                }
                // The parent is shown again under its own parent, so closing a chain of nested
                // objects steps back one level per call.
                uiObject.Parent.Show(uiObject.Parent.Parent);
                _open[uiObject.Parent.ObjectType] = uiObject.Parent;
            }
            else
            {
                // An object without a parent uses the regular Hide. A newer object of the same
                // type that is recorded as open keeps its entry.
                uiObject.Hide();
                if (_open.ContainsKey(uoType) && _open[uoType] == uiObject)
                {
                    _open.Remove(uoType);
                }
            }
        }

        /// <summary>
        /// Hides without re-showing any parent, and removes the entry for the object's type
        /// whichever object it points at.
        /// </summary>
        public void HideUiObjectAndIgnoreParent(IUiObject uiObject)
        {
            UiObjectType uoType = uiObject.ObjectType;
            uiObject.Hide();
            _open.Remove(uoType);
        }

        /// <summary>
        /// Checks only whether the object is recorded as open, not whether it is visible. A popup
        /// wrapper is looked up through its content, since the open map holds contents.
        /// </summary>
        public bool IsActive(IUiObject uiObject)
        {
            UiPopupBehavior popup = uiObject as UiPopupBehavior;
            if (popup != null)
            {
                return _open.ContainsValue(popup.Content);
            }

            return _open.ContainsValue(uiObject);
        }

        public bool IsActive(UiObjectType uiType)
        {
            // Unlike the object overload, this also requires the recorded object to report
            // IsVisible.
            return _open.ContainsKey(uiType) && _open[uiType].IsVisible;
        }

        public UiPopupBehavior GetOpenedPopup()
        {
            // Only the open Modal entry is considered; with no modal open, null is returned.
            if (!_open.TryGetValue(UiObjectType.Modal, out IUiObject ui))
                return null;

            // The lookup uses the open object's runtime type. A modal not created through
            // GetUiPopupContent has no registration, and a standalone registration has a null
            // Popup, so either case also returns null.
            if (!_uiObjectRegister.TryGetValue(ui.GetType(), out UiObjectRegistration uor))
                return null;

            return uor.Popup;
        }

    }
}
