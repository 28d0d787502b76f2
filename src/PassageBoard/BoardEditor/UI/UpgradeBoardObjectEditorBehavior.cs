/*
 * Drives the upgrade UI for the board object picked in the editor. CheckUpgrade reads the single
 * in-progress upgrade, an object Guid and remaining time, from the inventory. It then shows the
 * upgrade button or the countdown panel, and SetUpgradeInfo switches to the last-level info at max
 * level. An upgrade with zero time left is finished at once: the level goes up, the inventory
 * record is reset and OnUpgradedObject is raised. A new upgrade goes through a confirm popup to
 * UpgradeConfirmActionInternal. Completion comes from the EndUpgrade coroutine or from the
 * countdown panel's SpeedUp event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public class UpgradeBoardObjectEditorBehavior : MonoBehaviour
    {
        public event EventHandler<EventArgs<IBoardObject>> OnUpgradedObject;
        public event EventHandler<EventArgs<IBoardObject>> OnUpgradingObject;

        public GameObject UpgradeButton;
        public Image UpgradeLevelImage;
        public Image UpgradeLevelNextImage;

        public GameObject LastUpgradeInfo;
        public Image LastUpgradeLevelImage;

        public ObjectUpgradeBehavior UpgradeTimePanel;

        /// <summary>
        /// Indexed directly by Level, so it needs an entry for every level up to the maximum.
        /// </summary>
        public List<Sprite> DigitSprites;

        private const string AnimatorSpinParameterName = "Spin";
        private const string AnimatorBounceParameterName = "Bounce";

        private Animator _editedObjectAnimator;
        private int _spinParameterId;

        private int _bounceParameterId;

        public ObjectSoarValueBehavior ObjectSoarValueBehavior;

        /// <summary>
        /// Key is the upgrading object's Guid and Value its remaining time; a default pair (null
        /// key, zero) means none is running.
        /// </summary>
        private KeyValuePair<string, TimeSpan> _upgradingObject;

        private Coroutine _upgradeCoroutine;
        /// <summary>
        /// True while the countdown is shown for the selected object; UpgradeObject does nothing
        /// while it is set.
        /// </summary>
        private bool _objectOpgrading;

        private IBoardMatrix<IBoardObjectSet> Matrix { get; set; }

        /// <summary>
        /// Null whenever the selected object does not implement IUpgradableObject.
        /// </summary>
        private IUpgradableObject UpgradableObject
        {
            get { return BoardObjectInEditMode as IUpgradableObject; }
        }

        private IBoardObject BoardObjectInEditMode { get; set; }

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        /// <summary>
        /// Added to each upgrade price, both in the popup and in the coin check for the bounce
        /// animation.
        /// </summary>
        public int DelayPayment { get; set; }


        private void Awake()
        {
            _editedObjectAnimator = GetComponent<Animator>();
        }

        private void Start()
        {
            _spinParameterId = Animator.StringToHash(AnimatorSpinParameterName);
            _bounceParameterId = Animator.StringToHash(AnimatorBounceParameterName);
            UpgradeTimePanel.SpeedUp += OnUpgradeSpeedUp;
        }

        private void OnDestroy()
        {
            UpgradeTimePanel.SpeedUp -= OnUpgradeSpeedUp;
        }

        /// <summary>
        /// Clears the countdown and timer left from the previous selection before SetUpgradeInfo
        /// reevaluates for the new one. Matrix set here is searched by CheckOtherObjectUpgrade.
        /// </summary>
        public void SetSelectedBoardObject(IBoardObject boardObject, IBoardMatrix<IBoardObjectSet> matrix)
        {
            BoardObjectInEditMode = boardObject;
            Matrix = matrix;
            UpgradeTimePanel.gameObject.SetActive(false);
            _objectOpgrading = false;
            StopUpgradeTimer();
            SetUpgradeInfo();
        }

        public void UpgradeObject()
        {
            if (_objectOpgrading)
                return;

            if (UpgradableObject != null)
            {
                // Refreshes _upgradingObject first, which may finish an expired upgrade before the
                // checks below.
                CheckUpgrade();
                if (_upgradingObject.Key == UpgradableObject.Guid)
                    return;

                // Another object is upgrading: the popup offers to speed it up for the gem cost of
                // its remaining time.
                if (!String.IsNullOrEmpty(_upgradingObject.Key))
                {
                    Ui.ShowUpgradingAnotherObjectPopup(GameManager.Instance.Config.GetGemsFromTime(_upgradingObject.Value),
                        SpeedUpUpgradeInternal);
                    return;
                }

                var inventoryBoardObject = GameManager.Instance.Inventory.GetInventoryBoardObject(BoardObjectInEditMode.Name);

                // A popup is offered only below the max level; at max nothing happens.
                if (UpgradableObject.Level < inventoryBoardObject.MaxUpgradeLevel())
                {
                    var next = inventoryBoardObject.NextUpgrade(UpgradableObject.Level);
                    Ui.ShowObjectUpgradePopup(UpgradableObject.Level, next.Price, next.WaitingTime, DelayPayment,
                        BoardObjectInEditMode, UpgradeConfirmActionInternal);
                }
            }
        }

        /// <summary>
        /// Finishes an expired upgrade that belongs to an object other than the selected one. It
        /// searches every upgradable object in Matrix for the stored Guid, then raises its level,
        /// resets the inventory record and raises OnUpgradedObject for it. Upgrades with time still
        /// left are not touched.
        /// </summary>
        private void CheckOtherObjectUpgrade()
        {
            if (UpgradableObject == null || _upgradingObject.Key != UpgradableObject.Guid)
            {
                if (_upgradingObject.Key != null && _upgradingObject.Value == TimeSpan.Zero)
                {
                    var boardObjects = Matrix.Elements.ToList()
                        .SelectMany(x => x.Value.GetAllObjects())
                        .Where(x => !(x as IUpgradableObject == null));

                    foreach (var boardObject in boardObjects)
                    {
                        var upgradable = (IUpgradableObject) boardObject;

                        if (_upgradingObject.Key == upgradable.Guid)
                        {
                            upgradable.Level++;
                            GameManager.Instance.Inventory.ResetUpgradeObject();
                            _upgradingObject = new KeyValuePair<string, TimeSpan>();
                            EventRaiser.Instance.RaiseEvent(OnUpgradedObject,
                                new EventArgs<IBoardObject>(boardObject));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes a waiting time of 0 for the running upgrade, then reruns UpgradeObject so
        /// CheckUpgrade can finish it. Once it is finished and the key cleared, the flow goes on to
        /// the popup for the selected object.
        /// </summary>
        private void SpeedUpUpgradeInternal()
        {
            GameManager.Instance.Inventory.UpgradeObject(_upgradingObject.Key, 0);
            UpgradeObject();
        }

        private void UpgradeConfirmActionInternal()
        {

            var inventoryBoardObject = GameManager.Instance.Inventory.GetInventoryBoardObject(BoardObjectInEditMode.Name);
            var next = inventoryBoardObject.NextUpgrade(UpgradableObject.Level);
            // Records the upgrade with its waiting time; SetUpgradeInfo below reads it back
            // through CheckUpgrade and starts the countdown.
            GameManager.Instance.Inventory.UpgradeObject(UpgradableObject.Guid, next.WaitingTime);

            // Shows the total spent, price plus DelayPayment, as a negative value rising from the
            // object.
            ObjectSoarValueBehavior.Initiate(next.Price + DelayPayment, BoardObjectInEditMode.Position,
                ObjectSoarType.Negative);
            ObjectSoarValueBehavior.StartAnimation(null, ObjectUpgradeAction);
            // Bouncing signals an affordable upgrade, so it stops once one is under way.
            _editedObjectAnimator.SetBool(_bounceParameterId, false);
            EventRaiser.Instance.RaiseEvent(OnUpgradingObject,new EventArgs<IBoardObject>(BoardObjectInEditMode));
            SetUpgradeInfo();
        }


        private void ObjectUpgradeAction()
        {
            SoundController.Instance.PlayObjectBought();
        }

        private IEnumerator EndUpgrade(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            EndUpgradeInternal();
        }

        private void EndUpgradeInternal()
        {
            if (UpgradableObject != null)
            {
                // Rereads the record and does nothing unless it still names the selected object.
                _upgradingObject = GameManager.Instance.Inventory.GetUpgradeObjectInfo();

                if (String.IsNullOrEmpty(_upgradingObject.Key) || _upgradingObject.Key != UpgradableObject.Guid)
                    return;

                // Hides the countdown and clears _objectOpgrading before the level goes up, so
                // UpgradeObject works again.
                UpgradingInfoEnable(false);
                UpgradableObject.Level++;
                _editedObjectAnimator.SetBool(_spinParameterId, false);
                EventRaiser.Instance.RaiseEvent(OnUpgradedObject, new EventArgs<IBoardObject>(BoardObjectInEditMode));
                GameManager.Instance.Inventory.ResetUpgradeObject();
                SetUpgradeInfo();
            }
        }

        /// <summary>
        /// Hides both the button and the last-level info, then lets CheckUpgrade show the button
        /// when no upgrade runs. Level at or above MaxUpgradeLevel, or a null Upgrades list,
        /// switches to the last-level info: Level 3 of 3 shows digit 3.
        /// </summary>
        private void SetUpgradeInfo()
        {
            LastUpgradeInfo.SetActive(false);
            UpgradeButton.SetActive(false);
            var upgradable = BoardObjectInEditMode as IUpgradableObject;
            if (upgradable != null)
            {
                CheckUpgrade();
                var inventoryBoardObject = GameManager.Instance.Inventory.GetInventoryBoardObject(BoardObjectInEditMode.Name);
                if (inventoryBoardObject.Upgrades == null)
                    Debug.LogWarning(String.Format("empty upgrades list for object '{0}'", BoardObjectInEditMode.Name));

                if (inventoryBoardObject.Upgrades == null || upgradable.Level >= inventoryBoardObject.MaxUpgradeLevel())
                {
                    UpgradeButton.SetActive(false);
                    LastUpgradeInfo.SetActive(true);
                    LastUpgradeLevelImage.sprite = DigitSprites[upgradable.Level];
                }
                else
                {
                    // Below max only the current level's digit is set here.
                    UpgradeLevelImage.sprite = DigitSprites[upgradable.Level];
                }
            }
        }

        /// <summary>
        /// Bounces when the next upgrade is affordable: price 100 plus DelayPayment 20 against 150
        /// coins gives true; against 110 gives false.
        /// </summary>
        private void StartAnimationIfUpgradePossible()
        {

            var inventoryBoardObject = GameManager.Instance.Inventory.GetInventoryBoardObject(BoardObjectInEditMode.Name);

            if (UpgradableObject != null && UpgradableObject.Level < inventoryBoardObject.MaxUpgradeLevel())
            {
                var next = inventoryBoardObject.NextUpgrade(UpgradableObject.Level);
                var countOfCoins = GameManager.Instance.Store.GetCoinsBalance();
                _editedObjectAnimator.SetBool(_bounceParameterId, next.Price + DelayPayment <= countOfCoins);
            }
        }

        private void UpgradingInfoEnable(bool show)
        {
            // The panel appears only when the version gives upgrades a time, but _objectOpgrading
            // follows show either way.
            UpgradeTimePanel.gameObject.SetActive(show && GameManager.Instance.Version.ObjectUpgradeHasTime);
            _objectOpgrading = show;
            if (show) UpgradeTimePanel.SetTime(_upgradingObject.Value);
        }

        private void CheckUpgrade()
        {
            // Three outcomes follow: this object's upgrade has expired and is finished, this
            // object's upgrade is still running and the countdown starts, or this object is not
            // upgrading.
            _upgradingObject = GameManager.Instance.Inventory.GetUpgradeObjectInfo();
            if (UpgradableObject != null && _upgradingObject.Key == UpgradableObject.Guid)
            {
                if (_upgradingObject.Value == TimeSpan.Zero)
                {
                    UpgradableObject.Level++;
                    GameManager.Instance.Inventory.ResetUpgradeObject();
                    _upgradingObject = new KeyValuePair<string, TimeSpan>();
                    EventRaiser.Instance.RaiseEvent(OnUpgradedObject, new EventArgs<IBoardObject>(BoardObjectInEditMode));
                }
                else
                {
                    UpgradeButton.SetActive(false);
                    UpgradingInfoEnable(true);
                    // Finishes by itself after the remaining seconds. Any earlier coroutine is
                    // stopped first, so only one is kept for the speed-up to stop.
                    StopUpgradeTimer();
                    _upgradeCoroutine = StartCoroutine(EndUpgrade((float) _upgradingObject.Value.TotalSeconds));
                }
            }
            else
            {
                // Not upgrading, so the upgrade button is shown; SetUpgradeInfo hides it at max level.
                UpgradeButton.SetActive(true);
            }

            // After the selected object, any expired upgrade of another object is finished; bounce
            // runs only when no upgrade remains recorded.
            CheckOtherObjectUpgrade();
            if (String.IsNullOrEmpty(_upgradingObject.Key))
            {
                StartAnimationIfUpgradePossible();
            }
            else
            {
                _editedObjectAnimator.SetBool(_bounceParameterId, false);
            }
        }

        private void StopUpgradeTimer()
        {
            if (_upgradeCoroutine != null)
                StopCoroutine(_upgradeCoroutine);
            // Cleared even when already null, so a later StopUpgradeTimer never stops a finished
            // coroutine.
            _upgradeCoroutine = null;
        }

        /// <summary>
        /// The timer is stopped first so it cannot fire later; EndUpgradeInternal then completes
        /// only if the inventory still names the selected object.
        /// </summary>
        private void OnUpgradeSpeedUp(object sender, EventArgs<int> e)
        {
            StopUpgradeTimer();
            EndUpgradeInternal();
        }
    }
}
