/*
 * Runs a level in the editor and its test play, all centred on one LevelComplexInfo. On each save
 * it rebuilds the V1 level definition and the summary counts from the board elements, and during a
 * test run it records player actions in the statistics. Asynchronous saves go through two flags
 * that Update polls: first the stored level is deserialized and compared with the current one,
 * then serialization is requested, and the write happens once serialization finishes. When a test
 * run passes, the board is either rebuilt or, if the run is approved, objects are approved, the
 * run is scored, and the level is saved locally and sent to the server. The server's replies then
 * show a success popup or a retry popup.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class BoardEditorLevelManagerBehavior : MonoBehaviour
    {
        /// <summary>
        /// Builder used to rebuild the board after a failed run or an unapproved pass.
        /// </summary>
        public BoardBuilderBehavior BoardBuilderBehavior;

        public LevelComplexInfo LevelComplexInfo { get; set; }

        /// <summary>
        /// Time.time at the most recent board build. It marks the start of the test run for both
        /// the elapsed time and the score.
        /// </summary>
        private float _startTestTime;
        private UI.TapToContinueUiBehavior _tapToContinueUi;
        private IUiObject _loading;
        /// <summary>
        /// Elements from the last asynchronous save, kept so the comparison after deserialization
        /// uses the same board state.
        /// </summary>
        private IEnumerable<MatrixElement<IBoardObjectSet>> _elements;
        private UiManager Ui { get { return UiManager.Instance; } }
        private GameManager Game { get { return GameManager.Instance; } }

        /// <summary>
        /// Set once asynchronous serialization has been requested. Update writes the serialized
        /// data as soon as IsLevelComplexSerialized is true.
        /// </summary>
        private bool SaveLevelIfReady { get; set; }
        /// <summary>
        /// Set while waiting for the stored level to be deserialized. Update then runs the
        /// comparison step.
        /// </summary>
        private bool SaveOfflineEditLevelAsyncIfRequiredReady { get; set; }

        /// <summary>
        /// Every subscription here has a matching removal in OnDestroy. Any new handler needs both,
        /// or the singletons keep calling into a destroyed behaviour.
        /// </summary>
        private void Start()
        {
            SaveLevelIfReady = false;

            BoardStateEventAggregator.Instance.LevelPassBegin += OnLevelPassed;
            BoardStateEventAggregator.Instance.PlayerFailedToPass += OnLevelFailed;
            BoardStateEventAggregator.Instance.CoinsCollected += OnCoinsCollected;
            BoardStateEventAggregator.Instance.BoardBuildDone += OnBoardBuildDone;

            GameManager.Instance.Server.OnSavedOnlineLevel += OnSavedOnlineLevel;
            GameManager.Instance.Server.OnSavedOfflineLevel += OnSavedOfflineLevel;
        }

        /// <summary>
        /// Checked every frame. Each flag is cleared before its step runs, so one request produces
        /// exactly one step.
        /// </summary>
        private void Update()
        {
            if (SaveLevelIfReady && GameManager.Instance.Level.IsLevelComplexSerialized)
            {
                SaveLevelIfReady = false;
                GameManager.Instance.Level.SaveOfflineEditLevelWithSerializedData();
            }

            if (SaveOfflineEditLevelAsyncIfRequiredReady && GameManager.Instance.Level.IsLevelComplexDeserialized)
            {
                SaveOfflineEditLevelAsyncIfRequiredReady = false;
                SaveOfflineEditLevelAsyncIfRequired();
            }
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.LevelPassBegin -= OnLevelPassed;
            BoardStateEventAggregator.Instance.PlayerFailedToPass -= OnLevelFailed;
            BoardStateEventAggregator.Instance.CoinsCollected -= OnCoinsCollected;
            BoardStateEventAggregator.Instance.BoardBuildDone -= OnBoardBuildDone;

            GameManager.Instance.Server.OnSavedOnlineLevel -= OnSavedOnlineLevel;
            GameManager.Instance.Server.OnSavedOfflineLevel -= OnSavedOfflineLevel;
        }

        /// <summary>
        /// First step of the asynchronous save. It updates the level in memory, then starts
        /// deserializing the stored copy, and Update continues with
        /// SaveOfflineEditLevelAsyncIfRequired. LevelComplexInfo must already be set.
        /// </summary>
        public void SaveOfflineEditLevelAsync(IEnumerable<MatrixElement<IBoardObjectSet>> elements)
        {
            _elements = elements;

            LevelComplexInfo.Level.LevelDefinition = LevelDefinitionMatrixDescriptor.GetLevelDefinitionV1(elements);
            LevelComplexInfo.Level.LevelDefinitionVersion = LevelDefinitionVersion.V1;
            LevelComplexInfo.AdditionalData = CalculateLevelAdditionalData(LevelComplexInfo.Level.LevelDefinition);

            SaveOfflineEditLevelAsyncIfRequiredReady = true;
            GameManager.Instance.Level.LevelComplexEditAsyncDeserializer(LevelComplexInfo.LevelId);
        }

        /// <summary>
        /// Second step of the asynchronous save. A write is requested only if no stored copy exists
        /// or if the definitions differ by Equals. The Deserialized state is reset either way, so
        /// the next request starts fresh.
        /// </summary>
        private void SaveOfflineEditLevelAsyncIfRequired()
        {
            var saveRequired = GameManager.Instance.Level.Deserialized == null; //incase of editor crash or close after pass
            if (GameManager.Instance.Level.Deserialized != null)
            {
                var deserializedDefinition = LevelDefinitionMatrixDescriptor.GetLevelDefinitionV1(_elements);
                saveRequired = !deserializedDefinition.Equals(GameManager.Instance.Level.Deserialized.Level.LevelDefinition);
            }

            GameManager.Instance.Level.Deserialized = null;
            GameManager.Instance.Level.IsLevelComplexDeserialized = false;

            if (saveRequired)
            {
                SaveLevelIfReady = true;
                GameManager.Instance.Level.LevelComplexAsyncSerializer(LevelComplexInfo);
            }
        }

        /// <summary>
        /// Writes immediately. It also clears SaveLevelIfReady, so an asynchronous serialization
        /// that is still pending will not trigger a second write from Update.
        /// </summary>
        public void SaveOfflineEditLevelSync(IEnumerable<MatrixElement<IBoardObjectSet>> elements)
        {
            LevelComplexInfo.Level.LevelDefinition = LevelDefinitionMatrixDescriptor.GetLevelDefinitionV1(elements);
            LevelComplexInfo.Level.LevelDefinitionVersion = LevelDefinitionVersion.V1;
            LevelComplexInfo.AdditionalData = CalculateLevelAdditionalData(LevelComplexInfo.Level.LevelDefinition);

            SaveLevelIfReady = false;
            GameManager.Instance.Level.SaveOfflineEditLevel(LevelComplexInfo);
        }

        /// <summary>
        /// These four recorders write into Statistics. OnBoardBuildDone replaces Statistics on
        /// every build, so the history covers only the current run.
        /// </summary>
        public void AddMoveToActionHistory(PlayerMoveRequest moveRequest)
        {
            LevelComplexInfo.Statistics.AddMoveToActionHistory(moveRequest);
        }

        public void AddTurnToActionHistory(PlayerTurnRequest turnRequest)
        {
            LevelComplexInfo.Statistics.AddTurnToActionHistory(turnRequest);
        }

        public void AddStopToActionHistory()
        {
            LevelComplexInfo.Statistics.AddStopToActionHistory();
        }

        public void AddShootToActionHistory(PlayerShootRequest shootRequest)
        {
            LevelComplexInfo.Statistics.AddShootToActionHistory(shootRequest);
        }

        /// <summary>
        /// LevelSize is the number of field objects. ActiveElementsCount adds up the lengths of the
        /// 18 hazard and item arrays; for example, 3 acid, 2 crates and 1 exit give 6. CoinsValue
        /// is the number of coin objects, not their worth. Every array must be non-null.
        /// </summary>
        private LevelAdditionalDataInfo CalculateLevelAdditionalData(LevelDefinitionV1 levelDefinition)
        {
            var levelSize = levelDefinition.FieldLevelObjects.Length;
            var activeElementsCount = levelDefinition.AcidLevelObjects.Length +
                levelDefinition.BarrelLevelObjects.Length +
                levelDefinition.CannonTowerLevelObjects.Length +
                levelDefinition.WatchmanLevelObjects.Length +
                levelDefinition.CrateLevelObjects.Length +
                levelDefinition.ExitLevelObjects.Length +
                levelDefinition.GhostLevelObjects.Length +
                levelDefinition.GoblinLevelObjects.Length +
                levelDefinition.HarmonicTowerLevelObjects.Length +
                levelDefinition.IceLevelObjects.Length +
                levelDefinition.KeyLevelObjects.Length +
                levelDefinition.LaserTowerLevelObjects.Length +
                levelDefinition.PortalKeyLevelObjects.Length +
                levelDefinition.PortalLevelObjects.Length +
                levelDefinition.RotatingTowerLevelObjects.Length +
                levelDefinition.SpikesLevelObjects.Length +
                levelDefinition.SwampLevelObjects.Length +
                levelDefinition.TrapLevelObjects.Length;
            var coinsValue = levelDefinition.CoinsLevelObjects.Length;

            return new LevelAdditionalDataInfo
            {
                LevelSize = levelSize,
                ActiveElementsCount = activeElementsCount,
                CoinsValue = coinsValue
            };
        }

        /// <summary>
        /// The pass is reported to the approval manager before the pause, so LevelPassedInternal
        /// sees the approval state once the pause ends.
        /// </summary>
        private void OnLevelPassed(object sender, EventArgs eventArgs)
        {
            BoardEditorLevelApprovalManager.Instance.LevelPassed(LevelComplexInfo.LevelId);

            LevelPassOrFailPause.Instance.LevelPassPause(LevelPassedInternal);
        }

        /// <summary>
        /// A failure caused by a restart skips the pause and rebuilds straight away.
        /// </summary>
        private void OnLevelFailed(object sender, PlayerFailedEventArgs e)
        {
            if (e.FailedDueToRestart)
            {
                LevelFaildInternal();
                return;
            }

            LevelPassOrFailPause.Instance.LevelFailPause(LevelFaildInternal);
        }

        public void LevelFaildInternal()
        {
            // Rebuilds from the level stored in LevelComplexInfo using the current operation mode.
            BoardBuilderBehavior.Rebuild(LevelComplexInfo.Level, BoardOperationInfo.Instance.BoardOperationMode, true);
        }

        /// <summary>
        /// The flag for approval with selling uncollected coins is checked first. When it is set,
        /// the coins are sold before the level is approved.
        /// </summary>
        public void LevelPassedInternal()
        {
            if (BoardEditorLevelApprovalManager.Instance.LevelApprovedWithSellUncollectedCoins)
            {
                SellUncollectedCoins();
                OnLevelPassedAndApproved();
            }
            else if (!BoardEditorLevelApprovalManager.Instance.LevelApproved)
            {
                OnLevelPassedAndNotApproved();
            }
            else
            {
                OnLevelPassedAndApproved();
            }
        }

        /// <summary>
        /// For each uncollected coin, the coin at the same position is found in the saved
        /// definition and removed, and the inventory coin price is added. That price is multiplied
        /// by the mercantile rate if the coin was approved. For example, with a price of 10 and a
        /// rate of 1.5, one approved coin and one unapproved coin give 25, which is floored before
        /// being given.
        /// </summary>
        private void SellUncollectedCoins()
        {
            var totalPriceToGet = 0f;

            // Single throws unless exactly one inventory item of type Coins exists. The lookup by
            // position below likewise needs exactly one coin per position.
            var coinsInventoryObject = Game.Inventory.InventoryItems.Where(x => x.Type == BoardObjectTypeId.Coins).Single();

            //start from the last saved version and not the clean one from server!!!!!!!!!!!
            var coinsObjectList = LevelComplexInfo.Level.LevelDefinition.CoinsLevelObjects.ToList();

            for (int i = 0; i < BoardCollectedItemInfo.Instance.UncollectedCoins.Count; i++)
            {
                var currentCoin = coinsObjectList.Where(x => x.Position == BoardCollectedItemInfo.Instance.UncollectedCoins[i].Position).Single();
                coinsObjectList.Remove(currentCoin);

                totalPriceToGet += coinsInventoryObject.Price * (currentCoin.IsApproved ? Game.Attribute.GetMercantileRate() : 1);
            }

            var objectName = BoardObjectTypeId.Coins.ToString().ToLower();
            Game.Store.GiveCoins(Convert.ToInt32(Mathf.Floor(totalPriceToGet)), ResourceItemType.Editor, objectName);

            // Written back so the sold coins are missing from the level when it is saved later.
            LevelComplexInfo.Level.LevelDefinition.CoinsLevelObjects = coinsObjectList.ToArray();
        }

        private void OnLevelPassedAndNotApproved()
        {
            BoardBuilderBehavior.Rebuild(LevelComplexInfo.Level, BoardOperationInfo.Instance.BoardOperationMode, true);
        }

        private void OnBoardBuildDone(object sender, EventArgs e)
        {
            // Marks the start of a new test run and begins its statistics again from zero.
            _startTestTime = Time.time;
            if (LevelComplexInfo != null)
            {
                LevelComplexInfo.Statistics = new LevelStatisticsInfo();
            }
        }

        /// <summary>
        /// The request is declared before the work starts. The local save runs only when
        /// RequestExecute finds the pending single actions finished, and the server upload begins
        /// right after. Time is measured from the last build.
        /// </summary>
        private void OnLevelPassedAndApproved()
        {
            //request for save info to single action manager
            var reqId = Guid.NewGuid().ToString();
            SingleActionRequestManager.RequestDeclare(reqId);

            LevelComplexInfo.Level.LevelDefinition.ApproveLevelObjects();

            LevelComplexInfo.Statistics.Time = Time.time - _startTestTime;
            var result = GameManager.Instance.LevelPoint.CalculateResult(CreateLevelPointInput(_startTestTime));
            LevelComplexInfo.Statistics.Score = result.Score;

            //after making sure that single action requests are done:
            SingleActionRequestManager.RequestExecute(reqId,
                () =>
                {
                    GameManager.Instance.Level.SaveOfflineEditLevel(LevelComplexInfo);
                });

            //save in server
            SaveApprovedLevelOnServer();
        }

        /// <summary>
        /// The loading UI stays visible until one of the save responses hides it. The failure popup
        /// calls this method again to retry.
        /// </summary>
        public void SaveApprovedLevelOnServer()
        {
            _loading = Ui.ShowLoadingUi(null);
            LevelLoader.Instance.SetLevelEditToPlay(LevelComplexInfo);
        }

        private void OnSavedOnlineLevel(object sender, ServerResponse<SaveOnlineLevelResponse> e)
        {
            GameManager.Instance.Analytics.EditorSaveEvent();
            // Success needs both the transport and the response data to report success; missing
            // data counts as failure.
            OnSavedLevel(e.IsSuccess, e.Data != null ? e.Data.IsSuccess : false);
        }

        private void OnSavedOfflineLevel(object sender, ServerResponse<SaveOfflineLevelResponse> e)
        {
            OnSavedLevel(e.IsSuccess, e.Data != null ? e.Data.IsSuccess : false);
        }

        private void OnSavedLevel(bool requestSuccess, bool saveSuccess)
        {
            Ui.HideUiObject(_loading);

            if (requestSuccess && saveSuccess)
            {
                Ui.ShowLevelApprovedPopup();

                MainStoryEventAggregator.RaiseLevelApproved();
            }
            else
            {
                Ui.ShowLevelApprovedFaildPopup(SaveApprovedLevelOnServer);
            }
        }

        /// <summary>
        /// The tap-to-continue UI is kept in a field, set up with the message and callback, and
        /// then shown.
        /// </summary>
        private void WaitForContinueAfterPassOrFail(string message, Action callback)
        {
            _tapToContinueUi = Ui.TapToContinueUi;
            _tapToContinueUi.Setup(message, callback);
            Ui.ShowUiObject(_tapToContinueUi, null);
        }

        /// <summary>
        /// AuthorScore is always 0, and EndTime is the current time.
        /// </summary>
        private LevelPointInput CreateLevelPointInput(float startTime)
        {
            return new LevelPointInput
            {
                ActiveElementsCount = LevelComplexInfo.AdditionalData.ActiveElementsCount,
                AuthorScore = 0,
                CollectedCoinsValue = LevelComplexInfo.Statistics.CollectedCoinsValue,
                CoinsValue = LevelComplexInfo.AdditionalData.CoinsValue,
                LevelSize = LevelComplexInfo.AdditionalData.LevelSize,
                MoveCount = LevelComplexInfo.Statistics.MoveCount,
                StartTime = startTime,
                EndTime = Time.time,
            };
        }

        /// <summary>
        /// Each event adds one to the collected count, whatever value it carries.
        /// </summary>
        private void OnCoinsCollected(object sender, EventArgs<int> e)
        {
            LevelComplexInfo.Statistics.CollectedCoinsValue++;
        }
    }
}
