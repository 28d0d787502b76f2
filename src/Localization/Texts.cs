/*
 * Gives the rest of the game translated text for interface labels, notifications, tutorial hints
 * and offers by turning fixed string keys into calls on LocalizationService.Instance. Each static
 * property holds one hard-coded key and returns whatever Get gives back for it. The class keeps no
 * state and caches nothing, so every read makes a fresh lookup against the service's current data.
 * Callers reference a property instead of a raw key, so each key string sits in one place. The
 * regions only group entries for reading and have no effect on lookup.
 */
using Foundation;

namespace Passage.Assets.Scripts.Localization
{
    /// <summary>
    /// The class is static, has no fields and only read-only properties, so there is nothing to
    /// create, set up or tear down here. Any setup order that matters belongs to
    /// LocalizationService, which every property reads through its Instance member at access time.
    /// </summary>
    public static class Texts
    {
        #region Ui


        /// <summary>
        /// Every property follows the same shape: a getter-only static property whose name is
        /// usually its key with the dots turned into underscores. For example, UI_Options passes
        /// "UI.Options". To add an entry, copy this shape and make the key string match an entry
        /// the service knows. What Get returns for an unknown key is decided there, not here.
        /// </summary>
        public static string UI_Options
        {
            // Get runs again on every read and its result is not stored. Two reads taken either
            // side of a language change can therefore return different text. A caller that saved
            // the earlier string keeps the old text, because strings are immutable.
            get { return LocalizationService.Instance.Get("UI.Options"); }
        }

        /// <summary>
        /// Music and Sound are separate keys with no shared lookup. Each label can be translated on
        /// its own, even though both likely sit on the same options screen.
        /// </summary>
        public static string UI_Music
        {
            get { return LocalizationService.Instance.Get("UI.Music"); }
        }

        public static string UI_Sound
        {
            get { return LocalizationService.Instance.Get("UI.Sound"); }
        }

        /// <summary>
        /// The key string is spelled exactly like the property name. Changing only one of them
        /// would break the match either with the callers or with the existing entry in the
        /// localization data, so both must change together.
        /// </summary>
        public static string UI_GameServie
        {
            get { return LocalizationService.Instance.Get("UI.GameServie"); }
        }

        /// <summary>
        /// The label is only looked up here. Nothing in this class checks whether the related
        /// feature is available before the text is returned.
        /// </summary>
        public static string UI_Facebook
        {
            get { return LocalizationService.Instance.Get("UI.Facebook"); }
        }

        public static string UI_About
        {
            get { return LocalizationService.Instance.Get("UI.About"); }
        }

        public static string UI_Support
        {
            get { return LocalizationService.Instance.Get("UI.Support"); }
        }

        public static string UI_Language
        {
            get { return LocalizationService.Instance.Get("UI.Language"); }
        }

        public static string UI_Shop
        {
            get { return LocalizationService.Instance.Get("UI.Shop"); }
        }


        /// <summary>
        /// UI.Level and UI.LevelApprove are separate keys. The shorter one is not a prefix lookup
        /// that the longer one builds on.
        /// </summary>
        public static string UI_Level
        {
            get { return LocalizationService.Instance.Get("UI.Level"); }
        }

        /// <summary>
        /// The key keeps the same spelling as the property. Any rename has to be made in the
        /// localization data too, or Get will be asked for a key it does not hold.
        /// </summary>
        public static string UI_Revange
        {
            get { return LocalizationService.Instance.Get("UI.Revange"); }
        }

        /// <summary>
        /// This entry pairs with UI_LevelApproveInfo and UI_LevelFailApproveInfo further down. All
        /// three are independent lookups, with no shared formatting between them.
        /// </summary>
        public static string UI_LevelApprove
        {
            get { return LocalizationService.Instance.Get("UI.LevelApprove"); }
        }


        /// <summary>
        /// Pause, Restart, ExitLevel and Exit are four separate keys. Each button text can be
        /// translated differently, even where two of them read alike in one language.
        /// </summary>
        public static string UI_Pause
        {
            get { return LocalizationService.Instance.Get("UI.Pause"); }
        }

        public static string UI_Restart
        {
            get { return LocalizationService.Instance.Get("UI.Restart"); }
        }

        public static string UI_ExitLevel
        {
            get { return LocalizationService.Instance.Get("UI.ExitLevel"); }
        }

        public static string UI_Exit
        {
            get { return LocalizationService.Instance.Get("UI.Exit"); }
        }


        public static string UI_Home
        {
            get { return LocalizationService.Instance.Get("UI.Home"); }
        }

        /// <summary>
        /// The completed and failed headings are separate keys. Choosing which one to show is left
        /// to the caller, because this class does no branching on game state.
        /// </summary>
        public static string UI_LevelCompleted
        {
            get { return LocalizationService.Instance.Get("UI.LevelCompleted"); }
        }

        public static string UI_LevelFailed
        {
            get { return LocalizationService.Instance.Get("UI.LevelFailed"); }
        }

        /// <summary>
        /// LifeLost and TryAgain are read independently. If both appear together on one screen, the
        /// caller reads each property in turn.
        /// </summary>
        public static string UI_LifeLost
        {
            get { return LocalizationService.Instance.Get("UI.LifeLost"); }
        }

        public static string UI_TryAgain
        {
            get { return LocalizationService.Instance.Get("UI.TryAgain"); }
        }


        /// <summary>
        /// "UI.Warning" is a standalone key, and the "UI.Warning.*" entries below are not derived
        /// from it. Each dotted key is passed to Get whole, so a parent key and its children are
        /// unrelated lookups as far as this class is concerned.
        /// </summary>
        public static string UI_Warning
        {
            get { return LocalizationService.Instance.Get("UI.Warning"); }
        }

        public static string UI_DefenseLog
        {
            get { return LocalizationService.Instance.Get("UI.DefenseLog"); }
        }

        /// <summary>
        /// This shows a three-segment key. The property joins all segments with underscores:
        /// UI_Warning_ObjectOutsideRoute passes "UI.Warning.ObjectOutsideRoute".
        /// </summary>
        public static string UI_Warning_ObjectOutsideRoute
        {
            get { return LocalizationService.Instance.Get("UI.Warning.ObjectOutsideRoute"); }
        }

        /// <summary>
        /// The confirm question sits under the Warning segment of the key but is read on its own. A
        /// dialog showing both the warning and the question reads two properties.
        /// </summary>
        public static string UI_Warning_ConfirmQuestion
        {
            get { return LocalizationService.Instance.Get("UI.Warning.ConfirmQuestion"); }
        }


        /// <summary>
        /// "UI.Info" works as a heading text, while a long run of "UI.Info.*" keys follows. None of
        /// those keys is built from this one at run time; each is written out in full.
        /// </summary>
        public static string UI_Info
        {
            get { return LocalizationService.Instance.Get("UI.Info"); }
        }

        /// <summary>
        /// Fields, objects and free space each have their own shortage message. The test for which
        /// limit was hit happens wherever the property is read.
        /// </summary>
        public static string UI_Info_FieldsNotEnough
        {
            get { return LocalizationService.Instance.Get("UI.Info.FieldsNotEnough"); }
        }

        public static string UI_Info_ObjectsNotEnough
        {
            get { return LocalizationService.Instance.Get("UI.Info.ObjectsNotEnough"); }
        }
        
        public static string UI_Info_FreeSpaceNotEnough
        {
            get { return LocalizationService.Instance.Get("UI.Info.FreeSpaceNotEnough"); }
        }

        /// <summary>
        /// The object and castle-upgrade unavailability messages are plain strings. Any name or
        /// number that should appear in them has to be inserted by the caller, because these
        /// getters take no arguments.
        /// </summary>
        public static string UI_Info_ObjectUnavailable
        {
            get { return LocalizationService.Instance.Get("UI.Info.ObjectUnavailable"); }
        }

        public static string UI_Info_CastleUpgradeUnavailable
        {
            get { return LocalizationService.Instance.Get("UI.Info.CastleUpgradeUnavailable"); }
        }

        /// <summary>
        /// Coin and gem variants come in pairs, as with NotEnoughCoinsToBuy and NotEnoughGemsToBuy
        /// here. This class has no currency parameter, so the caller picks the property that
        /// matches the currency in play.
        /// </summary>
        public static string UI_Info_NotEnoughCoinsToBuy
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughCoinsToBuy"); }
        }
        public static string UI_Info_NotEnoughGemsToBuy
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughGemsToBuy"); }
        }

        /// <summary>
        /// The short "NotEnough" forms differ from the "ToBuy", "ToUpgrade" and "ToSpeedUp" forms
        /// only by key. Each context string is looked up and translated separately.
        /// </summary>
        public static string UI_Info_NotEnoughCoins
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughCoins"); }
        }

        public static string UI_Info_NotEnoughGems
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughGems"); }
        }

        public static string UI_Info_NotEnoughCoinsToUpgrade
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughCoinsToUpgrade"); }
        }

        public static string UI_Info_NotEnoughGemsToUpgrade
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughGemsToUpgrade"); }
        }

        /// <summary>
        /// Only a gem variant exists for speeding up. A caller working with coins has no matching
        /// property in this class.
        /// </summary>
        public static string UI_Info_NotEnoughGemsToSpeedUp
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughGemsToSpeedUp"); }
        }

        /// <summary>
        /// The "Question" variants are separate keys from the plain NotEnoughCoins and
        /// NotEnoughGems messages. A dialog that asks rather than informs must read these instead.
        /// </summary>
        public static string UI_Info_NotEnoughCoinsQuestion
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughCoinsQuestion"); }
        }

        public static string UI_Info_NotEnoughGemsQuestion
        {
            get { return LocalizationService.Instance.Get("UI.Info.NotEnoughGemsQuestion"); }
        }
        
        /// <summary>
        /// This question text has no paired answer keys of its own. Buttons for it would come from
        /// general entries such as UI_Yes and UI_No.
        /// </summary>
        public static string UI_Info_GoToCastleQuestion
        {
            get { return LocalizationService.Instance.Get("UI.Info.GoToCastleQuestion"); }
        }

        public static string UI_Info_UpgradeDone
        {
            get { return LocalizationService.Instance.Get("UI.Info.UpgradeDone"); }
        }

        /// <summary>
        /// UpgradingAnotherObject and WakingUpAnotherPrincess are parallel messages under separate
        /// keys. Both are returned as-is, with no count or name inserted here.
        /// </summary>
        public static string UI_Info_UpgradingAnotherObject
        {
            get { return LocalizationService.Instance.Get("UI.Info.UpgradingAnotherObject"); }
        }
        
        public static string UI_Info_WakingUpAnotherPrincess
        {
            get { return LocalizationService.Instance.Get("UI.Info.WakingUpAnotherPrincess"); }
        }

        /// <summary>
        /// This message is read only when the caller asks for it. Whether there are unsaved editor
        /// changes is not checked in this class.
        /// </summary>
        public static string UI_Info_EditorExitWithoutSave
        {
            get { return LocalizationService.Instance.Get("UI.Info.EditorExitWithoutSave"); }
        }

        public static string UI_Info_ExtraPrincessChambers
        {
            get { return LocalizationService.Instance.Get("UI.Info.ExtraPrincessChambers"); }
        }


        /// <summary>
        /// PassNow and PassLater are two button texts under separate keys. Both are needed for a
        /// two-choice prompt, and each is read independently.
        /// </summary>
        public static string UI_Info_PassNow
        {
            get { return LocalizationService.Instance.Get("UI.Info.PassNow"); }
        }

        public static string UI_Info_PassLater
        {
            get { return LocalizationService.Instance.Get("UI.Info.PassLater"); }
        }

        /// <summary>
        /// UI.Upgrade.SpeedUpQuestion is declared before UI.Upgrade. The order of properties in the
        /// file does not affect lookup, since each getter names its key directly.
        /// </summary>
        public static string UI_Upgrade_SpeedUpQuestion
        {
            get { return LocalizationService.Instance.Get("UI.Upgrade.SpeedUpQuestion"); }
        }

        public static string UI_Upgrade
        {
            get { return LocalizationService.Instance.Get("UI.Upgrade"); }
        }

        /// <summary>
        /// ShotPower, Cost and Time share the "UI.Upgrade." segment. The values shown next to these
        /// labels are supplied elsewhere, because these getters return only the label text.
        /// </summary>
        public static string UI_Upgrade_ShotPower
        {
            get { return LocalizationService.Instance.Get("UI.Upgrade.ShotPower"); }
        }

        public static string UI_Upgrade_Cost
        {
            get { return LocalizationService.Instance.Get("UI.Upgrade.Cost"); }
        }

        public static string UI_Upgrade_Time
        {
            get { return LocalizationService.Instance.Get("UI.Upgrade.Time"); }
        }

        public static string UI_LevelApproveInfo
        {
            get { return LocalizationService.Instance.Get("UI.LevelApproveInfo"); }
        }

        /// <summary>
        /// This is the counterpart to UI_LevelApproveInfo for a failed approval. It is chosen by
        /// the caller, and nothing here switches between the two.
        /// </summary>
        public static string UI_LevelFailApproveInfo
        {
            get { return LocalizationService.Instance.Get("UI.LevelFailApproveInfo"); }
        }

        /// <summary>
        /// The property and key use the same odd spelling, "DShowAgain". Keep the two aligned if
        /// either is touched.
        /// </summary>
        public static string UI_DShowAgain
        {
            get { return LocalizationService.Instance.Get("UI.DShowAgain"); }
        }


        /// <summary>
        /// This key is read like any other. Its text is whatever the data holds for
        /// "UI.NotImplemented", and the class adds nothing to it.
        /// </summary>
        public static string UI_NotImplemented
        {
            get { return LocalizationService.Instance.Get("UI.NotImplemented"); }
        }


        /// <summary>
        /// Yes, No and Ok are generic button labels. Many dialogs likely read them, so changing the
        /// key string affects every such dialog at once.
        /// </summary>
        public static string UI_Yes
        {
            get { return LocalizationService.Instance.Get("UI.Yes"); }
        }

        public static string UI_No
        {
            get { return LocalizationService.Instance.Get("UI.No"); }
        }

        public static string UI_Ok
        {
            get { return LocalizationService.Instance.Get("UI.Ok"); }
        }

        public static string UI_Wait
        {
            get { return LocalizationService.Instance.Get("UI.Wait"); }
        }

        public static string UI_SpeedUp
        {
            get { return LocalizationService.Instance.Get("UI.SpeedUp"); }
        }

        /// <summary>
        /// Gain, Sell and Remove are separate verbs. Sell and Remove are not aliases even if some
        /// language translates them alike.
        /// </summary>
        public static string UI_Gain
        {
            get { return LocalizationService.Instance.Get("UI.Gain"); }
        }

        public static string UI_Sell
        {
            get { return LocalizationService.Instance.Get("UI.Sell"); }
        }
        
        public static string UI_Remove
        {
            get { return LocalizationService.Instance.Get("UI.Remove"); }
        }
    

        /// <summary>
        /// UI.Sell.RemoveObject nests under the "UI.Sell" segment, but like every dotted key it is
        /// passed whole to Get, independent of UI_Sell above.
        /// </summary>
        public static string UI_Sell_RemoveObject
        {
            get { return LocalizationService.Instance.Get("UI.Sell.RemoveObject"); }
        }

        /// <summary>
        /// The "UI.ObjectConfigTitle." group has thirteen entries, from Coins through TurnType. A
        /// caller that maps a configurable setting to its title picks the property itself, because
        /// this class takes no setting identifier.
        /// </summary>
        public static string UI_ObjectConfigTitle_Coins
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.Coins"); }
        }

        public static string UI_ObjectConfigTitle_Floor
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.Floor"); }
        }

        public static string UI_ObjectConfigTitle_Speed
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.Speed"); }
        }

        /// <summary>
        /// Speed and PursuitSpeed are separate titles. A board object that has both settings shows
        /// two distinct labels.
        /// </summary>
        public static string UI_ObjectConfigTitle_PursuitSpeed
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.PursuitSpeed"); }
        }

        public static string UI_ObjectConfigTitle_SlideOutDelay
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.SlideOutDelay"); }
        }

        /// <summary>
        /// ActiveTime and InActiveTime keep the capitalisation used in their keys. The key strings
        /// must match the data exactly as written, whatever case rules Get applies.
        /// </summary>
        public static string UI_ObjectConfigTitle_ActiveTime
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.ActiveTime"); }
        }

        public static string UI_ObjectConfigTitle_InActiveTime
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.InActiveTime"); }
        }

        /// <summary>
        /// ShootDelay, ShootFrequency, ShootDistance and BallSpeed form a set of titles. Each is an
        /// independent lookup with no shared prefix resolution.
        /// </summary>
        public static string UI_ObjectConfigTitle_ShootDelay
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.ShootDelay"); }
        }

        public static string UI_ObjectConfigTitle_ShootFrequency
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.ShootFrequency"); }
        }

        public static string UI_ObjectConfigTitle_ShootDistance
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.ShootDistance"); }
        }

        public static string UI_ObjectConfigTitle_BallSpeed
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.BallSpeed"); }
        }

        public static string UI_ObjectConfigTitle_Rotation
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.Rotation"); }
        }

        public static string UI_ObjectConfigTitle_TurnType
        {
            get { return LocalizationService.Instance.Get("UI.ObjectConfigTitle.TurnType"); }
        }

        /// <summary>
        /// A single label for the cash currency. The amount it accompanies is not part of this
        /// string.
        /// </summary>
        public static string UI_CashCurrency
        {
            get { return LocalizationService.Instance.Get("UI.CashCurrency"); }
        }


        /// <summary>
        /// Castle entries use a "Castle." key prefix with no "UI." in front, and the property names
        /// follow that with a "Castle_" prefix. Searches for "UI." keys will not find them.
        /// </summary>
        public static string Castle_VaultCapacity
        {
            get { return LocalizationService.Instance.Get("Castle.VaultCapacity"); }
        }

        /// <summary>
        /// The key spelling matches the property name exactly. Change both together, along with the
        /// data, or the lookup will no longer line up.
        /// </summary>
        public static string Castle_ValutRegenerationTime
        {
            get { return LocalizationService.Instance.Get("Castle.ValutRegenerationTime"); }
        }

        public static string Castle_BoardSize
        {
            get { return LocalizationService.Instance.Get("Castle.BoardSize"); }
        }

        public static string Castle_BoardObjectCount
        {
            get { return LocalizationService.Instance.Get("Castle.BoardObjectCount"); }
        }

        public static string Castle_Energy
        {
            get { return LocalizationService.Instance.Get("Castle.Energy"); }
        }

        /// <summary>
        /// Doors and Upgrading are castle labels under the same "Castle." prefix. As elsewhere, no
        /// values are combined into the returned text.
        /// </summary>
        public static string Castle_Doors
        {
            get { return LocalizationService.Instance.Get("Castle.Doors"); }
        }

        public static string Castle_Upgrading
        {
            get { return LocalizationService.Instance.Get("Castle.Upgrading"); }
        }

        /// <summary>
        /// Unlike the Castle_ entries above, these castle actions use the "UI.Castle." prefix. The
        /// first segment of a key does not follow the topic consistently, so the exact string must
        /// be checked when searching.
        /// </summary>
        public static string UI_Castle_Share
        {
            get { return LocalizationService.Instance.Get("UI.Castle.Share"); }
        }

        public static string UI_Castle_TradeGems
        {
            get { return LocalizationService.Instance.Get("UI.Castle.TradeGems"); }
        }


        /// <summary>
        /// The "UI.LevelReward." group covers titles and buttons on the reward screen. Each is a
        /// fixed string, and no amounts are formatted in.
        /// </summary>
        public static string UI_LevelReward_ChooseDoorsTitle
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.ChooseDoorsTitle"); }
        }

        /// <summary>
        /// Single and multiple point titles are two keys. This class does no plural handling, so
        /// the caller picks one by count; for example, one point reads this property and three
        /// points reads the next.
        /// </summary>
        public static string UI_LevelReward_PrincessTitleSinglePoint
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.PrincessTitleSinglePoint"); }
        }

        public static string UI_LevelReward_PrincessTitleMultiplePoints
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.PrincessTitleMultiplePoints"); }
        }

        public static string UI_LevelReward_GemTitle
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.GemTitle"); }
        }

        public static string UI_LevelReward_CoinsTitle
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.CoinsTitle"); }
        }

        /// <summary>
        /// NextTry and Collect are button texts. The two shortage messages that follow are read
        /// when a next try can't be paid for, with gems or coins handled separately.
        /// </summary>
        public static string UI_LevelReward_NextTry
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.NextTry"); }
        }

        public static string UI_LevelReward_Collect
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.Collect"); }
        }

        public static string UI_LevelReward_NotEnoughGemsToNextTry
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.NotEnoughGemsToNextTry"); }
        }

        public static string UI_LevelReward_NotEnoughCoinsToNextTry
        {
            get { return LocalizationService.Instance.Get("UI.LevelReward.NotEnoughCoinsToNextTry"); }
        }


        /// <summary>
        /// The "UI.PrincessReward." group has a title per reward kind: coins, gems, board expansion
        /// and wardrobe element. A caller maps the kind to one of these properties itself.
        /// </summary>
        public static string UI_PrincessReward_Coins
        {
            get { return LocalizationService.Instance.Get("UI.PrincessReward.Coins"); }
        }

        public static string UI_PrincessReward_Gems
        {
            get { return LocalizationService.Instance.Get("UI.PrincessReward.Gems"); }
        }

        public static string UI_PrincessReward_BoardExpand
        {
            get { return LocalizationService.Instance.Get("UI.PrincessReward.BoardExpand"); }
        }

        public static string UI_PrincessReward_WardrobeElement
        {
            get { return LocalizationService.Instance.Get("UI.PrincessReward.WardrobeElement"); }
        }

        /// <summary>
        /// This message stands apart from the reward-kind titles above. It is read on its own when
        /// the situation calls for it.
        /// </summary>
        public static string UI_PrincessReward_NoEmptyChambers
        {
            get { return LocalizationService.Instance.Get("UI.PrincessReward.NoEmptyChambers"); }
        }

        /// <summary>
        /// Two availability notes share the "UI.GameType." prefix with the mode names below, but
        /// they are independent strings.
        /// </summary>
        public static string UI_GameType_AvailableAfterLevelCompleted
        {
            get { return LocalizationService.Instance.Get("UI.GameType.AvailableAfterLevelCompleted"); }
        }

        public static string UI_GameType_AvailableAfterLevelSaved
        {
            get { return LocalizationService.Instance.Get("UI.GameType.AvailableAfterLevelSaved"); }
        }

        /// <summary>
        /// UI.CastleName and UI.YourCastleName further down are different keys. One returning text
        /// does not mean the other does.
        /// </summary>
        public static string UI_CastleName
        {
            get { return LocalizationService.Instance.Get("UI.CastleName"); }
        }

        public static string UI_Castle_PrincessChambersTitle
        {
            get { return LocalizationService.Instance.Get("UI.Castle.PrincessChambersTitle"); }
        }

        public static string UI_Castle_WakeUp
        {
            get { return LocalizationService.Instance.Get("UI.Castle.WakeUp"); }
        }

        public static string UI_Castle_ExpandChambersTitle
        {
            get { return LocalizationService.Instance.Get("UI.Castle.ExpandChambersTitle"); }
        }

        /// <summary>
        /// Attack, MyCastle and Creator are three mode names under "UI.GameType.". The class has no
        /// list or enumeration of them, so code wanting all three reads each property.
        /// </summary>
        public static string UI_GameType_Attack
        {
            get { return LocalizationService.Instance.Get("UI.GameType.Attack"); }
        }

        public static string UI_GameType_MyCastle
        {
            get { return LocalizationService.Instance.Get("UI.GameType.MyCastle"); }
        }

        public static string UI_GameType_Creator
        {
            get { return LocalizationService.Instance.Get("UI.GameType.Creator"); }
        }

        /// <summary>
        /// PlayerWardrobeTitle and WardrobePurchased are separate strings. The purchased state is
        /// judged by the caller.
        /// </summary>
        public static string UI_Castle_PlayerWardrobeTitle
        {
            get { return LocalizationService.Instance.Get("UI.Castle.PlayerWardrobeTitle"); }
        }

        public static string UI_Castle_WardrobePurchased
        {
            get { return LocalizationService.Instance.Get("UI.Castle.WardrobePurchased"); }
        }

        public static string UI_DoorsView_OpenPrincessesChamber
        {
            get { return LocalizationService.Instance.Get("UI.DoorsView.OpenPrincessesChamber"); }
        }


        /// <summary>
        /// Play and Skip are generic action labels and are read without any context.
        /// </summary>
        public static string UI_Play
        {
            get { return LocalizationService.Instance.Get("UI.Play"); }
        }

        public static string UI_Skip
        {
            get { return LocalizationService.Instance.Get("UI.Skip"); }
        }

        /// <summary>
        /// NewExperienceLevel and NewBoardObject are announcement headings. Any level number or
        /// object name is added by the caller.
        /// </summary>
        public static string UI_NewExperienceLevel
        {
            get { return LocalizationService.Instance.Get("UI.NewExperienceLevel"); }
        }

        public static string UI_TryIt
        {
            get { return LocalizationService.Instance.Get("UI.TryIt"); }
        }

        public static string UI_NewBoardObject
        {
            get { return LocalizationService.Instance.Get("UI.NewBoardObject"); }
        }


        #endregion

        #region Notifications

        /// <summary>
        /// The Notifications region holds the texts for notifications. Each is resolved when the
        /// property is read, so it comes out in the language current at that moment; text read
        /// early and stored keeps that language. The key spelling, including "Recive", must match
        /// the data as it stands.
        /// </summary>
        public static string Notification_ReciveYourGold
        {
            get { return LocalizationService.Instance.Get("Notification.ReciveYourGold"); }
        }

        public static string Notification_PrincessWokeUp
        {
            get { return LocalizationService.Instance.Get("Notification.PrincessWokeUp"); }
        }

        public static string Notification_EnergyRefilled
        {
            get { return LocalizationService.Instance.Get("Notification.EnergyRefilled"); }
        }

        /// <summary>
        /// Retention messages exist only for D1, D2, D3, D7 and D14, each as its own property. No
        /// key is built from a day number, so a caller wanting day 5 has no entry. Adding one means
        /// a new property and a new key.
        /// </summary>
        public static string Notification_RetentionD1
        {
            get { return LocalizationService.Instance.Get("Notification.RetentionD1"); }
        }

        public static string Notification_RetentionD2
        {
            get { return LocalizationService.Instance.Get("Notification.RetentionD2"); }
        }

        public static string Notification_RetentionD3
        {
            get { return LocalizationService.Instance.Get("Notification.RetentionD3"); }
        }

        public static string Notification_RetentionD7
        {
            get { return LocalizationService.Instance.Get("Notification.RetentionD7"); }
        }

        public static string Notification_RetentionD14
        {
            get { return LocalizationService.Instance.Get("Notification.RetentionD14"); }
        }

        /// <summary>
        /// The castle-upgrade notification is separate from the Castle_Upgrading label, so the two
        /// can carry different wording.
        /// </summary>
        public static string Notification_CastleUpgrade
        {
            get { return LocalizationService.Instance.Get("Notification.CastleUpgrade"); }
        }

        /// <summary>
        /// These "UI." keys sit inside the Notifications region, yet they use the interface prefix.
        /// Region placement carries no meaning for lookup.
        /// </summary>
        public static string UI_DailyReward
        {
            get { return LocalizationService.Instance.Get("UI.DailyReward"); }
        }

        public static string UI_Claim
        {
            get { return LocalizationService.Instance.Get("UI.Claim"); }
        }

        public static string UI_DoubleReward
        {
            get { return LocalizationService.Instance.Get("UI.DoubleReward"); }
        }

        /// <summary>
        /// DailyVisitsMultiplier is a label only. The multiplier value itself is not part of this
        /// class.
        /// </summary>
        public static string UI_DailyVisitsMultiplier
        {
            get { return LocalizationService.Instance.Get("UI.DailyVisitsMultiplier"); }
        }

        #endregion

        /// <summary>
        /// From here on, entries sit outside any region. Grouping by prefix continues only through
        /// the key strings.
        /// </summary>
        public static string UI_Wardrobe_Change
        {
            get { return LocalizationService.Instance.Get("UI.Wardrobe.Change"); }
        }

        /// <summary>
        /// UI_WelcomeOffer returns the text for "UI.WelcomeOffer", which is a different key from
        /// "UI.WelcomeOffer.Title" further down. Both can exist with different text.
        /// </summary>
        public static string UI_WelcomeOffer
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer"); }
        }

        public static string UI_Buy
        {
            get { return LocalizationService.Instance.Get("UI.Buy"); }
        }

        public static string UI_Leaderboard
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard"); }
        }

        /// <summary>
        /// Here the property-to-key rule is not a plain underscore-to-dot swap. UI_Leaderboard_Day
        /// passes "UI.Leaderboard_Day", whereas UI_Leaderboard_FacebookInfo passes
        /// "UI.Leaderboard.FacebookInfo". Always copy the key string, never derive it from the
        /// name.
        /// </summary>
        public static string UI_Leaderboard_Day
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard_Day"); }
        }

        public static string UI_Leaderboard_Week
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard_Week"); }
        }

        public static string UI_Leaderboard_Month
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard_Month"); }
        }

        /// <summary>
        /// Day, Week, Month and AllTime are the four period labels, each written out with an
        /// underscore inside the key.
        /// </summary>
        public static string UI_Leaderboard_AllTime
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard_AllTime"); }
        }

        /// <summary>
        /// The title and description keys are spelled as their properties are, "Conection" and
        /// "Connection". A text search using one spelling will not find the other.
        /// </summary>
        public static string UI_ConectionLostTitle
        {
            get { return LocalizationService.Instance.Get("UI.ConectionLostTitle"); }
        }

        public static string UI_ConnectionLostDescription
        {
            get { return LocalizationService.Instance.Get("UI.ConnectionLostDescription"); }
        }

        public static string UI_Watch
        {
            get { return LocalizationService.Instance.Get("UI.Watch"); }
        }

        /// <summary>
        /// Watch and GetLifeForWatchAds are independent strings. A button and its explanation are
        /// two reads.
        /// </summary>
        public static string UI_GetLifeForWatchAds
        {
            get { return LocalizationService.Instance.Get("UI.GetLifeForWatchAds"); }
        }

        /// <summary>
        /// Entries from here use the "Ui." prefix in both name and key, distinct from "UI.". This
        /// class passes the string unchanged; whether the two prefixes can reach the same entry
        /// depends on Get.
        /// </summary>
        public static string Ui_ObjectUpgraded
        {
            get { return LocalizationService.Instance.Get("Ui.ObjectUpgraded"); }
        }

        /// <summary>
        /// The "Ui.BoardObjectTypeId." group has fourteen names, from Crate to SinglePass. This
        /// class offers no lookup by type id, so the code holding a type id must choose the
        /// matching property.
        /// </summary>
        public static string Ui_BoardObjectTypeId_Crate
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Crate"); }
        }

        public static string Ui_BoardObjectTypeId_Spikes
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Spikes"); }
        }

        public static string Ui_BoardObjectTypeId_Trap
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Trap"); }
        }

        public static string Ui_BoardObjectTypeId_FloorHole
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.FloorHole"); }
        }

        /// <summary>
        /// The three tower names differ only in the last segment of the key. A new tower type needs
        /// its own property and key alongside these.
        /// </summary>
        public static string Ui_BoardObjectTypeId_TowerCannon
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.TowerCannon"); }
        }

        public static string Ui_BoardObjectTypeId_TowerLaser
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.TowerLaser"); }
        }

        public static string Ui_BoardObjectTypeId_TowerHarmonic
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.TowerHarmonic"); }
        }

        public static string Ui_BoardObjectTypeId_Barrel
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Barrel"); }
        }

        public static string Ui_BoardObjectTypeId_Ghost
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Ghost"); }
        }

        public static string Ui_BoardObjectTypeId_Goblin
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Goblin"); }
        }

        public static string Ui_BoardObjectTypeId_Watchman
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Watchman"); }
        }

        public static string Ui_BoardObjectTypeId_Wallman
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.Wallman"); }
        }

        /// <summary>
        /// TriggeredPass and SinglePass end the board-object names. Their placement in the file
        /// does not mean anything for the order in which a UI lists objects.
        /// </summary>
        public static string Ui_BoardObjectTypeId_TriggeredPass
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.TriggeredPass"); }
        }

        public static string Ui_BoardObjectTypeId_SinglePass
        {
            get { return LocalizationService.Instance.Get("Ui.BoardObjectTypeId.SinglePass"); }
        }

        public static string Ui_OutOfLife
        {
            get { return LocalizationService.Instance.Get("Ui.OutOfLife"); }
        }

        public static string Ui_WaitSmall
        {
            get { return LocalizationService.Instance.Get("Ui.WaitSmall"); }
        }

        /// <summary>
        /// Ui_Or passes "Ui.Or", while UI_Or near the end passes "UI.Or". They are two separate
        /// properties with two key strings, and which text each returns depends on the data behind
        /// Get.
        /// </summary>
        public static string Ui_Or
        {
            get { return LocalizationService.Instance.Get("Ui.Or"); }
        }

        /// <summary>
        /// BestOffer nests under "Ui.Shop." while UI_Shop uses "UI.Shop". The prefixes differ in
        /// case as well as depth, so copy the key exactly.
        /// </summary>
        public static string Ui_Shop_BestOffer
        {
            get { return LocalizationService.Instance.Get("Ui.Shop.BestOffer"); }
        }

        public static string UI_DaysStreak
        {
            get { return LocalizationService.Instance.Get("UI.DaysStreak"); }
        }

        public static string Ui_SellValue
        {
            get { return LocalizationService.Instance.Get("Ui.SellValue"); }
        }

        /// <summary>
        /// A tap and a keyboard version exist for the same hint. The caller chooses between them by
        /// input method, because no input detection happens here.
        /// </summary>
        public static string Ui_ExitFreeCameraModeByTap
        {
            get { return LocalizationService.Instance.Get("Ui.ExitFreeCameraModeByTap"); }
        }

        public static string Ui_ExitFreeCameraModeByKeyboard
        {
            get { return LocalizationService.Instance.Get("Ui.ExitFreeCameraModeByKeyboard"); }
        }

        #region Ftux

        #region Executor

        /// <summary>
        /// The Executor region keys carry a level number and a letter segment in the path. For
        /// example, Ftux_Executor_Level1_A_YouWillNeverFindYourPrincess passes
        /// "Ftux.Executor.Level1.A.YouWillNeverFindYourPrincess". Only levels 1, 2, 3, 4 and 18
        /// have entries here.
        /// </summary>
        public static string Ftux_Executor_Level1_A_YouWillNeverFindYourPrincess
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.A.YouWillNeverFindYourPrincess"); }
        }

        /// <summary>
        /// The swipe and key versions of each teaching step are paired properties. The caller reads
        /// the one that fits the active input method.
        /// </summary>
        public static string Ftux_Executor_Level1_C_TeachToWalkUpBySwipe
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.TeachToWalkUpBySwipe"); }
        }

        public static string Ftux_Executor_Level1_C_TeachToWalkUpByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.TeachToWalkUpByKey"); }
        }

        public static string Ftux_Executor_Level1_C_TeachWalkRightWithoutStoppingBySwipeAndHold
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.TeachWalkRightWithoutStoppingBySwipeAndHold"); }
        }

        public static string Ftux_Executor_Level1_C_TeachWalkRightWithoutStoppingByKeyAndHold
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.TeachWalkRightWithoutStoppingByKeyAndHold"); }
        }

        /// <summary>
        /// YouHaveNoKey under the A segment is followed by two C variants split by input method.
        /// The three are read separately when that stage of the level is reached.
        /// </summary>
        public static string Ftux_Executor_Level1_A_YouHaveNoKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.A.YouHaveNoKey"); }
        }

        public static string Ftux_Executor_Level1_C_YouHaveNoKeyWalkForItBySwipe
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.YouHaveNoKeyWalkForItBySwipe"); }
        }

        public static string Ftux_Executor_Level1_C_YouHaveNoKeyWalkForItByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.YouHaveNoKeyWalkForItByKey"); }
        }

        /// <summary>
        /// YouHaveKey has no swipe or key split, so one string serves every input method.
        /// </summary>
        public static string Ftux_Executor_Level1_C_YouHaveKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level1.C.YouHaveKey"); }
        }


        public static string Ftux_Executor_Level2_A_YouDontKnowWhereToGo
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.A.YouDontKnowWhereToGo"); }
        }

        /// <summary>
        /// The zoom hint pairs touch with key here, while the combined hint below pairs touch with
        /// mouse. The input variants differ per entry, so check which ones exist before adding a
        /// caller.
        /// </summary>
        public static string Ftux_Executor_Level2_A_ZoomOutByTouch
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.A.ZoomOutByTouch"); }
        }

        public static string Ftux_Executor_Level2_A_ZoomOutByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.A.ZoomOutByKey"); }
        }


        public static string Ftux_Executor_Level2_C_YouDontKnowWhereToGoZoomOutByTouch
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.YouDontKnowWhereToGoZoomOutByTouch"); }
        }

        public static string Ftux_Executor_Level2_C_YouDontKnowWhereToGoZoomOutByMouse
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.YouDontKnowWhereToGoZoomOutByMouse"); }
        }

        /// <summary>
        /// Pushing the crate has swipe and key variants, while TakeKey and GoToTheDoors below have
        /// one text each.
        /// </summary>
        public static string Ftux_Executor_Level2_C_PushCrateToCorrectPositionBySwipe
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.PushCrateToCorrectPositionBySwipe"); }
        }

        public static string Ftux_Executor_Level2_C_PushCrateToCorrectPositionByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.PushCrateToCorrectPositionByKey"); }
        }

        public static string Ftux_Executor_Level2_C_TakeKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.TakeKey"); }
        }

        public static string Ftux_Executor_Level2_C_GoToTheDoors
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level2.C.GoToTheDoors"); }
        }


        /// <summary>
        /// Level 3 has one A and one C entry. No input-method split exists for these.
        /// </summary>
        public static string Ftux_Executor_Level3_A_YouWillBlockYourself
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level3.A.YouWillBlockYourself"); }
        }

        public static string Ftux_Executor_Level3_C_ChooseCorrectCrateToPush
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level3.C.ChooseCorrectCrateToPush"); }
        }


        /// <summary>
        /// Level 4 follows the same A then C pairing with single texts.
        /// </summary>
        public static string Ftux_Executor_Level4_A_DoYouThinkYouAreImmortal
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level4.A.DoYouThinkYouAreImmortal"); }
        }

        public static string Ftux_Executor_Level4_C_BeCareful
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level4.C.BeCareful"); }
        }


        /// <summary>
        /// Level 18 teaches both the shuriken and turning, each with touch and key variants, giving
        /// four input-specific strings besides the opening A line.
        /// </summary>
        public static string Ftux_Executor_Level18_A_YouDontKnowHowToUseShuriken
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level18.A.YouDontKnowHowToUseShuriken"); }
        }

        public static string Ftux_Executor_Level18_C_TeachShurikenByTouch
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level18.C.TeachShurikenByTouch"); }
        }

        public static string Ftux_Executor_Level18_C_TeachShurikenByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level18.C.TeachShurikenByKey"); }
        }

        public static string Ftux_Executor_Level18_C_TeachTurnByTouch
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level18.C.TeachTurnByTouch"); }
        }

        public static string Ftux_Executor_Level18_C_TeachTurnByKey
        {
            get { return LocalizationService.Instance.Get("Ftux.Executor.Level18.C.TeachTurnByKey"); }
        }
        

        #endregion

        #region FtuxMessages

        /// <summary>
        /// FtuxMessages entries use "Ftux.MS.". This first one has no screen segment between "MS"
        /// and its name, unlike the LevelMap, Castle and Editor entries that follow.
        /// </summary>
        public static string Ftux_MS_OnlyOneDoorHidesThePrincess
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.OnlyOneDoorHidesThePrincess"); }
        }


        /// <summary>
        /// The LevelMap N entries are independent messages. Showing them in sequence is up to the
        /// caller, since the class imposes no order.
        /// </summary>
        public static string Ftux_MS_LevelMap_N_CatchMeIfYouCan
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.CatchMeIfYouCan"); }
        }

        public static string Ftux_MS_LevelMap_N_GoToSecondTower
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.GoToSecondTower"); }
        }

        public static string Ftux_MS_LevelMap_N_BuildYourOwnMaze
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.BuildYourOwnMaze"); }
        }

        public static string Ftux_MS_LevelMap_N_AmountOfGivenMoney
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.AmountOfGivenMoney"); }
        }

        public static string Ftux_MS_LevelMap_N_AttackOthers
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.AttackOthers"); }
        }

        public static string Ftux_MS_LevelMap_N_WatchDefenseLog
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.WatchDefenseLog"); }
        }

        public static string Ftux_MS_LevelMap_N_Revenge
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.N.Revenge"); }
        }


        /// <summary>
        /// The MP entries on LevelMap cover the stars, bandit and money parts of the defense log.
        /// The matching princess entry lives under the Castle segment at the next property.
        /// </summary>
        public static string Ftux_MS_LevelMap_MP_DefenseLogStars
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.MP.DefenseLogStars"); }
        }

        public static string Ftux_MS_LevelMap_MP_DefenseLogBandit
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.MP.DefenseLogBandit"); }
        }

        public static string Ftux_MS_LevelMap_MP_DefenseLogMoney
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.LevelMap.MP.DefenseLogMoney"); }
        }

        public static string Ftux_MS_Castle_MP_DefenseLogPrincess
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.MP.DefenseLogPrincess"); }
        }

        /// <summary>
        /// This key starts with "Ftxu." rather than "Ftux.", and the property name matches that
        /// spelling. A search for the "Ftux." prefix will miss it, and the data must hold the key
        /// as written here.
        /// </summary>
        public static string Ftxu_MS_Castle_N_ItIsYourCastle
        {
            get { return LocalizationService.Instance.Get("Ftxu.MS.Castle.N.ItIsYourCastle"); }
        }

        public static string Ftux_MS_Castle_N_WakeupPrincess
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.N.WakeupPrincess"); }
        }

        /// <summary>
        /// WakeupPrincess and SpeedupWakeupPrincess are separate messages. The second is not a
        /// suffix added to the first at run time.
        /// </summary>
        public static string Ftux_MS_Castle_N_SpeedupWakeupPrincess
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.N.SpeedupWakeupPrincess"); }
        }

        public static string Ftux_MS_Castle_N_ThisIsYourLeaderboard
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.N.ThisIsYourLeaderboard"); }
        }

        public static string Ftux_MS_Castle_N_ThisIsYourWardrobe
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.N.ThisIsYourWardrobe"); }
        }

        public static string Ftux_MS_Castle_N_ThisIsYourTreasury
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Castle.N.ThisIsYourTreasury"); }
        }


        /// <summary>
        /// The title key nests under the body key: "…RewardOfferForBuildingMaze.Title" and
        /// "…RewardOfferForBuildingMaze". Both are passed whole and looked up separately.
        /// </summary>
        public static string Ftux_MS_Editor_Q_RewardOfferForBuildingMaze_Title
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.Q.RewardOfferForBuildingMaze.Title"); }
        }

        public static string Ftux_MS_Editor_Q_RewardOfferForBuildingMaze
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.Q.RewardOfferForBuildingMaze"); }
        }

        /// <summary>
        /// BuildLater and BuildNow are the two answers for that offer, each under its own key.
        /// </summary>
        public static string Ftux_MS_Editor_Q_BuildLater
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.Q.BuildLater"); }
        }

        public static string Ftux_MS_Editor_Q_BuildNow
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.Q.BuildNow"); }
        }


        /// <summary>
        /// The Editor N entries are step messages. Their order in the file does not drive the order
        /// in which they are shown.
        /// </summary>
        public static string Ftux_MS_Editor_N_BuildFloorAndWalls
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.N.BuildFloorAndWalls"); }
        }

        public static string Ftux_MS_Editor_N_BuildTraps
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.N.BuildTraps"); }
        }

        public static string Ftux_MS_Editor_N_FinishYourMaze
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.N.FinishYourMaze"); }
        }

        public static string Ftux_MS_Editor_N_DoubleApprovalExplanation
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.N.DoubleApprovalExplanation"); }
        }

        public static string Ftux_MS_Editor_N_RewardForBuildingMaze
        {
            get { return LocalizationService.Instance.Get("Ftux.MS.Editor.N.RewardForBuildingMaze"); }
        }

        #endregion

        #endregion
        

        /// <summary>
        /// Download and the new-version message are read independently. Any decision about versions
        /// happens outside this class.
        /// </summary>
        public static string UI_Download
        {
            get { return LocalizationService.Instance.Get("UI.Download"); }
        }

        public static string UI_YouHaveToDownloadNewGameVersion
        {
            get { return LocalizationService.Instance.Get("UI.YouHaveToDownloadNewGameVersion"); }
        }

        public static string UI_ServerErrorDescription
        {
            get { return LocalizationService.Instance.Get("UI.ServerErrorDescription"); }
        }

        public static string UI_Invite
        {
            get { return LocalizationService.Instance.Get("UI.Invite"); }
        }

        public static string UI_Login
        {
            get { return LocalizationService.Instance.Get("UI.Login"); }
        }

        /// <summary>
        /// ILeave and IStay are two answer texts with the same spelling in key and name.
        /// </summary>
        public static string UI_ILeave
        {
            get { return LocalizationService.Instance.Get("UI.ILeave"); }
        }

        public static string UI_IStay
        {
            get { return LocalizationService.Instance.Get("UI.IStay"); }
        }

        public static string UI_LevelPromotedReward
        {
            get { return LocalizationService.Instance.Get("UI.LevelPromotedReward"); }
        }

        /// <summary>
        /// GameplayExit is distinct from UI_LevelExit_Description further down. Both keys exist and
        /// may hold different text.
        /// </summary>
        public static string UI_GameplayExit
        {
            get { return LocalizationService.Instance.Get("UI.GameplayExit"); }
        }

        public static string UI_LevelApprovedWithoutCoins
        {
            get { return LocalizationService.Instance.Get("UI.LevelApprovedWithoutCoins"); }
        }
        
        public static string UI_CannotAttachAccount
        {
            get { return LocalizationService.Instance.Get("UI.CannotAttachAccount"); }
        }

        /// <summary>
        /// Value, Price, Duration, TimeLeft and Ready are bare labels. The numbers or times beside
        /// them are formatted by the caller.
        /// </summary>
        public static string UI_Value
        {
            get { return LocalizationService.Instance.Get("UI.Value"); }
        }

        public static string UI_Price
        {
            get { return LocalizationService.Instance.Get("UI.Price"); }
        }

        public static string UI_Duration
        {
            get { return LocalizationService.Instance.Get("UI.Duration"); }
        }

        public static string UI_TimeLeft
        {
            get { return LocalizationService.Instance.Get("UI.TimeLeft"); }
        }

        public static string UI_Ready
        {
            get { return LocalizationService.Instance.Get("UI.Ready"); }
        }

        public static string UI_Back
        {
            get { return LocalizationService.Instance.Get("UI.Back"); }
        }

        public static string UI_PurchaseErrorDescription
        {
            get { return LocalizationService.Instance.Get("UI.PurchaseErrorDescription"); }
        }

        public static string UI_TimeLimitedOffer
        {
            get { return LocalizationService.Instance.Get("UI.TimeLimitedOffer"); }
        }

        public static string UI_MoreInfo
        {
            get { return LocalizationService.Instance.Get("UI.MoreInfo"); }
        }

        public static string UI_BuyNow
        {
            get { return LocalizationService.Instance.Get("UI.BuyNow"); }
        }

        /// <summary>
        /// The key spelling "Ramaining" matches the property. Keep both in step with the data if
        /// either changes.
        /// </summary>
        public static string UI_RamainingTime
        {
            get { return LocalizationService.Instance.Get("UI.RamainingTime"); }
        }

        public static string UI_WelcomeOffer_Title
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Title"); }
        }

        /// <summary>
        /// Offer names SciFi, BlueBeast, NoAds and RoguePack sit under "UI.WelcomeOffer.". Their
        /// descriptions use the "UI.WelcomeOffer.Desc." branch, so a name and its description are
        /// two reads.
        /// </summary>
        public static string UI_WelcomeOffer_SciFi
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.SciFi"); }
        }

        public static string UI_WelcomeOffer_BlueBeast
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.BlueBeast"); }
        }

        public static string UI_WelcomeOffer_NoAds
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.NoAds"); }
        }

        public static string UI_WelcomeOffer_RoguePack
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.RoguePack"); }
        }

        public static string UI_WelcomeOffer_Desc_Gems
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.Gems"); }
        }

        public static string UI_WelcomeOffer_Desc_Coins
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.Coins"); }
        }

        public static string UI_WelcomeOffer_Desc_Lives
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.Lives"); }
        }

        /// <summary>
        /// The SciFi title key is "UI.WelcomeOffer.SciFi.Title", a child of the SciFi name key
        /// above. Both are separate lookups.
        /// </summary>
        public static string UI_WelcomeOffer_SciFi_Title
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.SciFi.Title"); }
        }

        public static string UI_WelcomeOffer_Desc_SciFi
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.SciFi"); }
        }

        public static string UI_WelcomeOffer_Desc_BlueBeast
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.BlueBeast"); }
        }

        /// <summary>
        /// The title key uses "GhostBust" while the description key uses "GhostBoost", each
        /// matching its property name. Pair them by usage, not by spelling.
        /// </summary>
        public static string UI_WelcomeOffer_GhostBust_Title
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.GhostBust.Title"); }
        }

        public static string UI_WelcomeOffer_Desc_GhostBoost
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.GhostBoost"); }
        }

        public static string UI_WelcomeOffer_Desc_NoAds
        {
            get { return LocalizationService.Instance.Get("UI.WelcomeOffer.Desc.NoAds"); }
        }

        public static string UI_SpecialOffer
        {
            get { return LocalizationService.Instance.Get("UI.SpecialOffer"); }
        }


        /// <summary>
        /// This key uses its own "FB." prefix, apart from UI_Facebook at the top of the class.
        /// </summary>
        public static string FB_ShareCastle
        {
            get { return LocalizationService.Instance.Get("FB.ShareCastle"); }
        }

        public static string UI_BuyBooster
        {
            get { return LocalizationService.Instance.Get("UI.BuyBooster"); }
        }

        /// <summary>
        /// Each booster has a Title and a Desc key: GhostBoost, DoubleEnergyBoost and
        /// DoubleCoinsBoost. These differ from the WelcomeOffer ghost keys, so the same booster can
        /// show different wording in the two places.
        /// </summary>
        public static string UI_GhostBoost_Title
        {
            get { return LocalizationService.Instance.Get("UI.GhostBoost.Title"); }
        }

        public static string UI_GhostBoost_Desc
        {
            get { return LocalizationService.Instance.Get("UI.GhostBoost.Desc"); }
        }

        public static string UI_DoubleEnergyBoost_Title
        {
            get { return LocalizationService.Instance.Get("UI.DoubleEnergyBoost.Title"); }
        }

        public static string UI_DoubleEnergyBoost_Desc
        {
            get { return LocalizationService.Instance.Get("UI.DoubleEnergyBoost.Desc"); }
        }

        public static string UI_DoubleCoinsBoost_Title
        {
            get { return LocalizationService.Instance.Get("UI.DoubleCoinsBoost.Title"); }
        }

        public static string UI_DoubleCoinsBoost_Desc
        {
            get { return LocalizationService.Instance.Get("UI.DoubleCoinsBoost.Desc"); }
        }

        public static string UI_GhostMode
        {
            get { return LocalizationService.Instance.Get("UI.GhostMode"); }
        }

        public static string UI_Free
        {
            get { return LocalizationService.Instance.Get("UI.Free"); }
        }

        public static string UI_LevelExit_Description
        {
            get { return LocalizationService.Instance.Get("UI.LevelExit.Description"); }
        }

        /// <summary>
        /// The "UI.About." group holds labels for the about screen. The version number itself is
        /// not supplied here, only its label text.
        /// </summary>
        public static string UI_About_VersionNumber
        {
            get { return LocalizationService.Instance.Get("UI.About.VersionNumber"); }
        }

        public static string UI_About_Support
        {
            get { return LocalizationService.Instance.Get("UI.About.Support"); }
        }

        public static string UI_About_Regulations
        {
            get { return LocalizationService.Instance.Get("UI.About.Regulations"); }
        }

        public static string UI_About_MazeBanditTeam
        {
            get { return LocalizationService.Instance.Get("UI.About.MazeBanditTeam"); }
        }

        public static string UI_About_Code
        {
            get { return LocalizationService.Instance.Get("UI.About.Code"); }
        }

        public static string UI_About_Graphics
        {
            get { return LocalizationService.Instance.Get("UI.About.Graphics"); }
        }

        public static string UI_About_Sound
        {
            get { return LocalizationService.Instance.Get("UI.About.Sound"); }
        }

        public static string UI_About_Balance
        {
            get { return LocalizationService.Instance.Get("UI.About.Balance"); }
        }

        public static string UI_About_SpecialThanks
        {
            get { return LocalizationService.Instance.Get("UI.About.SpecialThanks"); }
        }

        /// <summary>
        /// The rating question and its Review and Later answers are three separate keys.
        /// </summary>
        public static string UI_Rating_Question
        {
            get { return LocalizationService.Instance.Get("UI.Rating.Question"); }
        }

        public static string UI_Review
        {
            get { return LocalizationService.Instance.Get("UI.Review"); }
        }

        public static string UI_Later
        {
            get { return LocalizationService.Instance.Get("UI.Later"); }
        }

        /// <summary>
        /// The key keeps the "Revange" spelling used by UI_Revange, and the data must hold it
        /// exactly so.
        /// </summary>
        public static string UI_RevangeOnlineFailedPlayerIsLogged
        {
            get { return LocalizationService.Instance.Get("UI.RevangeOnlineFailedPlayerIsLogged"); }
        }

        public static string UI_PlayOnlineFailed
        {
            get { return LocalizationService.Instance.Get("UI.PlayOnlineFailed"); }
        }

        public static string UI_Change
        {
            get { return LocalizationService.Instance.Get("UI.Change"); }
        }

        /// <summary>
        /// The "UI.MazeDefense." group labels the defense statistics. The values (attacks, losses,
        /// average deaths, rank) come from elsewhere.
        /// </summary>
        public static string UI_MazeDefense_Attacks
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.Attacks"); }
        }

        public static string UI_MazeDefense_Failed
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.Failed"); }
        }

        public static string UI_MazeDefense_Successful
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.Successful"); }
        }

        public static string UI_MazeDefense_LostPrincesses
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.LostPrincesses"); }
        }

        public static string UI_MazeDefense_LostCoins
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.LostCoins"); }
        }

        public static string UI_MazeDefense_AvgDeaths
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.AvgDeaths"); }
        }

        public static string UI_MazeDefense_Rank
        {
            get { return LocalizationService.Instance.Get("UI.MazeDefense.Rank"); }
        }

        public static string UI_EditMaze
        {
            get { return LocalizationService.Instance.Get("UI.EditMaze"); }
        }

        public static string UI_MazeInfo
        {
            get { return LocalizationService.Instance.Get("UI.MazeInfo"); }
        }

        /// <summary>
        /// Statistics and Report sit under "UI.MazeInfo." as children of UI_MazeInfo's key, and
        /// each is looked up whole.
        /// </summary>
        public static string UI_MazeInfo_Statistics
        {
            get { return LocalizationService.Instance.Get("UI.MazeInfo.Statistics"); }
        }

        public static string UI_MazeInfo_Report
        {
            get { return LocalizationService.Instance.Get("UI.MazeInfo.Report"); }
        }

        public static string UI_YourCastleName
        {
            get { return LocalizationService.Instance.Get("UI.YourCastleName"); }
        }

        public static string UI_EarnFree
        {
            get { return LocalizationService.Instance.Get("UI.EarnFree"); }
        }

        public static string UI_HotOffer
        {
            get { return LocalizationService.Instance.Get("UI.HotOffer"); }
        }

        public static string UI_Editor_FloorAndWalls
        {
            get { return LocalizationService.Instance.Get("UI.Editor.FloorAndWalls"); }
        }

        public static string UI_Editor_Objects
        {
            get { return LocalizationService.Instance.Get("UI.Editor.Objects"); }
        }

        public static string UI_Best
        {
            get { return LocalizationService.Instance.Get("UI.Best"); }
        }

        /// <summary>
        /// Compare UI_Leaderboard_Day: here the key keeps a dot, "UI.Leaderboard.FacebookInfo", so
        /// the leaderboard keys use two separator styles.
        /// </summary>
        public static string UI_Leaderboard_FacebookInfo
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard.FacebookInfo"); }
        }

        public static string UI_Leaderboard_FacebookNone
        {
            get { return LocalizationService.Instance.Get("UI.Leaderboard.FacebookNone"); }
        }

        public static string UI_Next
        {
            get { return LocalizationService.Instance.Get("UI.Next"); }
        }

        public static string UI_Loading
        {
            get { return LocalizationService.Instance.Get("UI.Loading"); }
        }

        public static string UI_LikeQuestion_Title
        {
            get { return LocalizationService.Instance.Get("UI.LikeQuestion.Title"); }
        }

        /// <summary>
        /// LanguageName is read through the same service, so it returns the name text for whichever
        /// language is current when it is read.
        /// </summary>
        public static string UI_LanguageName
        {
            get { return LocalizationService.Instance.Get("UI.LanguageName"); }
        }

        /// <summary>
        /// This passes "UI.Or", separate from Ui_Or's "Ui.Or". Callers must pick the property whose
        /// key holds the wanted text.
        /// </summary>
        public static string UI_Or
        {
            get { return LocalizationService.Instance.Get("UI.Or"); }
        }

        /// <summary>
        /// The class's last entry follows the same pattern as all the others. New entries can be
        /// added anywhere, since position has no effect on lookup.
        /// </summary>
        public static string UI_Unlock
        {
            get { return LocalizationService.Instance.Get("UI.Unlock"); }
        }
    }


}
