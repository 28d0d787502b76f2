/*
 * Builds the chamber grid and keeps it in step with princess events. InitializePrincessesSlots
 * destroys the previous slots. It then instantiates, in order, one slot per sleeping princess,
 * empty slots for the remaining chambers, and purchase slots for the available extra chambers.
 * Finally it sizes the RectTransform to the grid's row count and raises a selection for the waking
 * princess or the first one. It reruns on Start, on wake-up initialization and on resume from
 * pause. It also reruns after a purchase or a completed wake-up, each time after saving
 * PendingPrincess.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class PrincesSlotListBehavior : MonoBehaviour
    {
        public PrincesSlotBehavior PrincesSlotPrefab;
        private RectTransform _rectTransform;
        private GridLayoutGroup _gridLayoutGroup;
        private List<GameObject> _princessSlots;
        private List<SleepingPrincessInfo> _sleepingPrincesses;
        /// <summary>
        /// The last princess with a wake-up time found while building; it is selected in preference
        /// to the first princess.
        /// </summary>
        private SleepingPrincessInfo _activePrincessInfo;
        /// <summary>
        /// Assigned from outside; saved as a sleeping princess when a slot is bought or a princess
        /// wakes.
        /// </summary>
        public PrincessLevelPassReward PendingPrincess { get; set; }
        private IPrincessManager PrincessMgr
        {
            get { return GameManager.Instance.Princess; }
        }

        // Use this for initialization
        private void Awake()
        {
            // Cached so the sizing step in InitializePrincessesSlots can read the grid settings.
            _rectTransform = GetComponent<RectTransform>();
            _gridLayoutGroup = GetComponent<GridLayoutGroup>();
        }

        void Start()
        {
            PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized += OnPrincessWakeUpInitialized;
            PrincessChambersEventAggregator.Instance.PrincessWakeUpDone += OnPrincessWakeUpDone;
            PrincessChambersEventAggregator.Instance.PurchaseSlotDone += OnPurchaseSlotDone;
            GameFocusEventManager.Instance.BackFromPause += OnBackFromPause;
            InitializePrincessesSlots();
        }

        void OnDestroy()
        {
            PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized -= OnPrincessWakeUpInitialized;
            PrincessChambersEventAggregator.Instance.PrincessWakeUpDone -= OnPrincessWakeUpDone;
            PrincessChambersEventAggregator.Instance.PurchaseSlotDone -= OnPurchaseSlotDone;
            GameFocusEventManager.Instance.BackFromPause -= OnBackFromPause;
        }

        public void SelectFirstOrActivePrincessIfExists()
        {
            if (_sleepingPrincesses != null && _sleepingPrincesses.Count > 0)
            {
                // Raising the event lets every slot update its highlight; nothing is raised when
                // the chamber has no princesses.
                PrincessChambersEventAggregator.Instance.RaisePrincessSlotSelectRequested(_activePrincessInfo ?? _sleepingPrincesses[0]);
            }
        }

        private void OnPrincessWakeUpInitialized(object sender, EventArgs<SleepingPrincessInfo> eventArgs)
        {
            InitializePrincessesSlots();
        }

        private void OnPurchaseSlotDone(object sender, EventArgs e)
        {
            // Saving first means the rebuild reads the princess list after PendingPrincess has
            // been stored.
            SavePendingPrincess();
            InitializePrincessesSlots();
            PutPendingPrincessIntoFreeBed();
        }

        private void OnPrincessWakeUpDone(object sender, EventArgs<SleepingPrincessInfo> eventArgs)
        {
            SavePendingPrincess();
            InitializePrincessesSlots();
            PutPendingPrincessIntoFreeBed();
        }

        private void OnBackFromPause(object sender, EventArgs e)
        {
            InitializePrincessesSlots();
        }

        public void InitializePrincessesSlots()
        {
            Debug.Log("InitializePrincessesSlots");
            if (_princessSlots != null)
            {
                // Destroy takes effect at the end of the frame, so the old slots still exist while
                // the new ones are added; replacing the list drops them from tracking.
                foreach (var slot in _princessSlots)
                {
                    Debug.Log("InitializePrincessesSlots - destory");
                    Destroy(slot);
                }
            }

            _activePrincessInfo = null;
            _princessSlots = new List<GameObject>();
            _sleepingPrincesses = PrincessMgr.GetSleepingPrincesses();
            var availableExtraChambers = PrincessMgr.GetAvailableExtraChambers();
            var chambersCount = PrincessMgr.GetChambersCount();
            // Starts at the chamber count and drops by one per princess. Example: 4 chambers with
            // 3 princesses leave 1 empty slot. If princesses outnumber chambers, the value goes
            // negative and the empty-slot loop does not run.
            var emptyChambers = chambersCount;

            foreach (var sleepingPrincess in _sleepingPrincesses)
            {
                if (sleepingPrincess.WakeUpTime.HasValue)
                {
                    _activePrincessInfo = sleepingPrincess;
                }
                emptyChambers--;

                var princesSlot = Instantiate(PrincesSlotPrefab);
                princesSlot.InitializeWithPrincess(sleepingPrincess);
                princesSlot.transform.SetParent(transform, false);
                _princessSlots.Add(princesSlot.gameObject);
            }

            for (var i = 0; i < emptyChambers; i++)
            {
                var princesSlot = Instantiate(PrincesSlotPrefab);
                princesSlot.InitializeWithEmpty();
                princesSlot.transform.SetParent(transform, false);
                _princessSlots.Add(princesSlot.gameObject);
            }

            for (var i = 0; i < availableExtraChambers; i++)
            {
                var princesSlot = Instantiate(PrincesSlotPrefab);
                princesSlot.InitializeWithPurchase();
                princesSlot.transform.SetParent(transform, false);
                _princessSlots.Add(princesSlot.gameObject);
            }

            // Rows are the slot count divided by the grid's column constraint, rounded up.
            // Example: 7 slots in 3 columns give 3 rows, so the height becomes 3 cell heights plus
            // 2 spacings. The width is left unchanged.
            var rowsCount = (int)Math.Ceiling((float)_princessSlots.Count / (float)_gridLayoutGroup.constraintCount);
            _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _gridLayoutGroup.cellSize.y * rowsCount + _gridLayoutGroup.spacing.y * (rowsCount - 1));
            // Raised only after all slots exist, so every new slot, already subscribed in its
            // Awake, receives the selection.
            SelectFirstOrActivePrincessIfExists();
        }

        private void SavePendingPrincess()
        {
            if (PendingPrincess != null)
            {
                PrincessMgr.SaveSleepingPrincess(PendingPrincess.Value);
            }
        }

        private void PutPendingPrincessIntoFreeBed()
        {
            if (PendingPrincess != null)
            {
            }
        }
    }
}
