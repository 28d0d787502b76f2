/*
 * Holds the string keys of localized texts as compile-time constants on a struct with no instance
 * data, so callers write LocalizationKeys.Name without creating a value. Each value is a
 * dot-separated path: the first segment groups the text by area (UI, Castle or Notification), and
 * later segments narrow it, as UI.Warning.ObjectOutsideRoute sits under UI.Warning. Because the
 * fields are const, each value is copied into the code that uses it when that code is compiled.
 * Changing a value therefore changes the key every caller uses, while renaming a field only breaks
 * the callers that name it.
 */
namespace Passage.Assets.Scripts.Common
{
    /// <summary>
    /// Keys of localized texts.
    /// </summary>
    public struct LocalizationKeys
    {
        /// <summary>
        /// The only key in the Eamples group. The field name keeps that segment as written, with
        /// the dot removed.
        /// </summary>
        public const string EamplesExampleString1 = "Eamples.ExampleString1";
        /// <summary>
        /// Most field names follow one pattern: keep each segment of the value in order, drop the
        /// dots and write the leading UI as Ui. For example, UI.Options becomes UiOptions.
        /// </summary>
        public const string UiOptions = "UI.Options";
        public const string UiMusic = "UI.Music";
        public const string UiSound = "UI.Sound";
        public const string UiGameServie = "UI.GameServie";
        public const string UiFacebook = "UI.Facebook";
        public const string UiAbout = "UI.About";
        public const string UiSupport = "UI.Support";
        public const string UiLanguage = "UI.Language";
        public const string UiShop = "UI.Shop";
        public const string UiLevel = "UI.Level";
        /// <summary>
        /// UI.LevelApprove and UI.LevelApproveInfo further down are two flat keys, not a parent and
        /// a child, because no dot divides them.
        /// </summary>
        public const string UiLevelApprove = "UI.LevelApprove";
        public const string UiPause = "UI.Pause";
        public const string UiRestart = "UI.Restart";
        public const string UiExitLevel = "UI.ExitLevel";
        public const string UiExit = "UI.Exit";
        public const string UiHome = "UI.Home";
        public const string UiLevelCompleted = "UI.LevelCompleted";
        public const string UiWarning = "UI.Warning";
        /// <summary>
        /// Warning texts nest one level below UI.Warning, so the group title and its entries are
        /// separate keys. ObjectOutsideRoute and ObjectIsOutsideRoute differ by one word and are
        /// two distinct keys.
        /// </summary>
        public const string UiWarningObjectOutsideRoute = "UI.Warning.ObjectOutsideRoute";
        public const string UiWarningObjectIsOutsideRoute = "UI.Warning.ObjectIsOutsideRoute";
        public const string UiWarningConfirmQuestion = "UI.Warning.ConfirmQuestion";
        public const string UiInfo = "UI.Info";
        public const string UiInfoFieldsNotEnough = "UI.Info.FieldsNotEnough";
        public const string UiInfoObjectsNotEnough = "UI.Info.ObjectsNotEnough";
        public const string UiInfoFreeSpaceNotEnough = "UI.Info.FreeSpaceNotEnough";
        public const string UiInfoObjectUnavailable = "UI.Info.ObjectUnavailable";
        public const string UiInfoCastleUpgradeUnavailable = "UI.Info.CastleUpgradeUnavailable";
        public const string UiInfoNotEnoughCoins = "UI.Info.NotEnoughCoins";
        public const string UiInfoNotEnoughGems = "UI.Info.NotEnoughGems";
        public const string UiInfoNotEnoughCoinsQuestion = "UI.Info.NotEnoughCoinsQuestion";
        public const string UiInfoNotEnoughGemsQuestion = "UI.Info.NotEnoughGemsQuestion";
        public const string UiInfoGoToCastleQuestion = "UI.Info.GoToCastleQuestion";
        public const string UiInfoUpgradeDone = "UI.Info.UpgradeDone";
        public const string UiInfoUpgradingAnotherObject = "UI.Info.UpgradingAnotherObject";
        public const string UiInfoWakingUpAnotherPrincess = "UI.Info.WakingUpAnotherPrincess";
        public const string UiInfoEditorExitWithoutSave = "UI.Info.EditorExitWithoutSave";
        public const string UiInfoExtraPrincessChambers = "UI.Info.ExtraPrincessChambers";
        /// <summary>
        /// This nested key is listed before its parent UI.Upgrade, but it belongs to the same group
        /// as ShotPower, Cost and Time. The order of const fields in a type has no effect on their
        /// values.
        /// </summary>
        public const string UiUpgradeSpeedUpQuestion = "UI.Upgrade.SpeedUpQuestion";
        public const string UiUpgrade = "UI.Upgrade";
        public const string UiUpgradeShotPower = "UI.Upgrade.ShotPower";
        public const string UiUpgradeCost = "UI.Upgrade.Cost";
        public const string UiUpgradeTime = "UI.Upgrade.Time";
        public const string UiLevelApproveInfo = "UI.LevelApproveInfo";
        public const string UiDShowAgain = "UI.DShowAgain";
        public const string UiNotImplemented = "UI.NotImplemented";
        public const string UiYes = "UI.Yes";
        public const string UiNo = "UI.No";
        public const string UiOk = "UI.Ok";
        public const string UiWait = "UI.Wait";
        public const string UiSpeedUp = "UI.SpeedUp";
        public const string UiGain = "UI.Gain";
        public const string UiSell = "UI.Sell";
        /// <summary>
        /// Here the field name and the value differ: the field UiRemovem holds UI.Remove. A search
        /// that builds the field name from the value will not find it.
        /// </summary>
        public const string UiRemovem = "UI.Remove";
        public const string UiPlay = "UI.Play";
        /// <summary>
        /// UI.Sell above is its own key, and this key nests one level under it.
        /// </summary>
        public const string UiSellRemoveObject = "UI.Sell.RemoveObject";
        /// <summary>
        /// The field names in this run leave out the Title part of the value. For example,
        /// UiObjectConfigCoins holds UI.ObjectConfigTitle.Coins, and every key in the run nests
        /// under ObjectConfigTitle.
        /// </summary>
        public const string UiObjectConfigCoins = "UI.ObjectConfigTitle.Coins";
        public const string UiObjectConfigFloor = "UI.ObjectConfigTitle.Floor";
        public const string UiObjectConfigSpeed = "UI.ObjectConfigTitle.Speed";
        public const string UiObjectConfigPursuitSpeed = "UI.ObjectConfigTitle.PursuitSpeed";
        public const string UiObjectConfigSlideOutDelay = "UI.ObjectConfigTitle.SlideOutDelay";
        public const string UiObjectConfigActiveTime = "UI.ObjectConfigTitle.ActiveTime";
        public const string UiObjectConfigInActiveTime = "UI.ObjectConfigTitle.InActiveTime";
        public const string UiObjectConfigShootDelay = "UI.ObjectConfigTitle.ShootDelay";
        public const string UiObjectConfigShootFrequency = "UI.ObjectConfigTitle.ShootFrequency";
        public const string UiObjectConfigShootDistance = "UI.ObjectConfigTitle.ShootDistance";
        public const string UiObjectConfigBallSpeed = "UI.ObjectConfigTitle.BallSpeed";
        public const string UiObjectConfigRotation = "UI.ObjectConfigTitle.Rotation";
        public const string UiCashCurrency = "UI.CashCurrency";
        /// <summary>
        /// Castle keys form a top-level group outside UI, so their field names have no Ui prefix.
        /// </summary>
        public const string CastleVaultCapacity = "Castle.VaultCapacity";
        public const string CastleValutRegenerationTime = "Castle.ValutRegenerationTime";
        public const string CastleBoardSize = "Castle.BoardSize";
        public const string CastleBoardObjectCount = "Castle.BoardObjectCount";
        public const string CastleEnergy = "Castle.Energy";
        /// <summary>
        /// Castle texts under UI are a separate UI.Castle group, so these fields keep the Ui
        /// prefix.
        /// </summary>
        public const string UiCastleShare = "UI.Castle.Share";
        public const string UiCastleTradeGems = "UI.Castle.TradeGems";
        /// <summary>
        /// Reward texts nest under UI.LevelReward. PrincessTitle and PrincessTitleChambers are
        /// sibling keys, not a parent and a child.
        /// </summary>
        public const string UiLevelRewardPrincessTitle = "UI.LevelReward.PrincessTitle";
        public const string UiLevelRewardPrincessTitleChambers = "UI.LevelReward.PrincessTitleChambers";
        public const string UiLevelRewardGemTitle = "UI.LevelReward.GemTitle";
        public const string UiLevelRewardCoinsTitle = "UI.LevelReward.CoinsTitle";
        public const string UiLevelRewardNextTry = "UI.LevelReward.NextTry";
        public const string UiLevelRewardCollect = "UI.LevelReward.Collect";
        public const string UiLevelRewardNotEnoughGemsToNextTry = "UI.LevelReward.NotEnoughGemsToNextTry";
        public const string UiLevelRewardNotEnoughCoinsToNextTry = "UI.LevelReward.NotEnoughCoinsToNextTry";
        public const string UiNewExperienceLevel = "UI.NewExperienceLevel";
        public const string UiPrincessRewardCoins = "UI.PrincessReward.Coins";
        public const string UiPrincessRewardGems = "UI.PrincessReward.Gems";
        public const string UiPrincessRewardBoardExpand = "UI.PrincessReward.BoardExpand";
        public const string UiPrincessRewardWardrobeElement = "UI.PrincessReward.WardrobeElement";
        public const string UiPrincessRewardNoEmptyChambers = "UI.PrincessReward.NoEmptyChambers";
        /// <summary>
        /// These two fields start with UI in capitals rather than Ui. Each value is used exactly as
        /// written, including the spelling of each segment.
        /// </summary>
        public const string UIConectionLostTitle = "UI.ConectionLostTitle";
        public const string UIConnectionLostDescription = "UI.ConnectionLostDescription";
        public const string NotificationReciveYourGold = "Notification.ReciveYourGold";
        public const string NotificationPrincessWokeUp = "Notification.PrincessWokeUp";
        public const string NotificationEnergyRefilled = "Notification.EnergyRefilled";
        /// <summary>
        /// The retention keys differ only in their last segment (D1, D2, D3, D7 and D14), and each
        /// is its own constant.
        /// </summary>
        public const string NotificationRetentionD1 = "Notification.RetentionD1";
        public const string NotificationRetentionD2 = "Notification.RetentionD2";
        public const string NotificationRetentionD3 = "Notification.RetentionD3";
        public const string NotificationRetentionD7 = "Notification.RetentionD7";
        public const string NotificationRetentionD14 = "Notification.RetentionD14";
        public const string NotificationCastleUpgrade = "Notification.CastleUpgrade";
        /// <summary>
        /// These last fields have no Ui prefix, although most of their values lie under UI. The two
        /// AvailableAfter keys nest under UI.GameType.
        /// </summary>
        public const string Watch = "UI.Watch";
        public const string GetLifeForWatchAds = "UI.GetLifeForWatchAds";
        public const string AvailableAfterLevelCompleted = "UI.GameType.AvailableAfterLevelCompleted";
        public const string AvailableAfterLevelSaved = "UI.GameType.AvailableAfterLevelSaved";
        /// <summary>
        /// The first segment of this value is spelled Ui, unlike the UI used by the keys above.
        /// </summary>
        public const string ObjectUpgraded = "Ui.ObjectUpgraded";
    }
}
