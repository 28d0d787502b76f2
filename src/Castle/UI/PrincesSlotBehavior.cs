/*
 * One cell in the chamber grid, set up by one of three initializers: a princess (icon by rank plus
 * sleep time), an empty bed, or a purchasable extra slot. Tapping calls SlotSelected, which raises
 * either a purchase request or a selection request through PrincessChambersEventAggregator. Every
 * slot listens to selection and wake-up-initialized events and highlights itself only when the
 * event's princess has its Guid. When highlighted, it also restarts its countdown if that princess
 * has a wake-up time.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Passage.Assets.Scripts.Castle.UI
{
    public class PrincesSlotBehavior : MonoBehaviour
    {
        public GameObject SelectedImage;
        public GameObject EmptyImage;
        public Image PrincessIcon;
        public GameObject SleepingTimePanel;
        public GameObject SleepingActiveLabel;
        public GameObject SleepingInactiveLabel;
        public WaitingTimer Timer;
        public GameObject PurchaseImage;
        public GameObject Background;

        public Sprite Princess1;
        public Sprite Princess2;
        public Sprite Princess3;
        public Sprite Princess4;

        private Button _slotButton;

        /// <summary>
        /// Null for empty and purchase slots, which is how RefreshData and SlotSelected tell them
        /// apart from princess slots.
        /// </summary>
        public SleepingPrincessInfo SleepingPrincess { get; private set; }
        public bool IsPurchaseSlot { get; private set; }

        private void Awake()
        {
            _slotButton = GetComponent<Button>();
            // Subscribing in Awake matters: Awake runs during Instantiate. That lets a new slot
            // receive the selection the list raises right after building the grid, before Start
            // would run.
            PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized += OnPrincessRefrestData;
            PrincessChambersEventAggregator.Instance.PrincessSlotSelectRequested += OnPrincessRefrestData;
        }

        private void Start()
        {

        }

        void OnDestroy()
        {
            PrincessChambersEventAggregator.Instance.PrincessWakeUpInitialized -= OnPrincessRefrestData;
            PrincessChambersEventAggregator.Instance.PrincessSlotSelectRequested -= OnPrincessRefrestData;
        }

        /// <summary>
        /// Acts on a broadcast: each slot compares the event princess's Guid with its own. The
        /// matching slot is highlighted and the others clear their highlight. The matching slot
        /// also adopts the incoming object, so a newly set wake-up time is picked up.
        /// </summary>
        public void RefreshData(SleepingPrincessInfo sleepingPrincess)
        {
            // Empty and purchase slots have no princess and keep their current state.
            if (SleepingPrincess == null)
            {
                return;
            }
            if (SleepingPrincess.Guid == sleepingPrincess.Guid)
            {
                SleepingPrincess = sleepingPrincess;
                SetTimeInfo();
                SelectedImage.SetActive(true);
            }
            else
            {
                SelectedImage.SetActive(false);
            }
            
        }


        private void OnPrincessRefrestData(object sender, EventArgs<SleepingPrincessInfo> eventArgs)
        {
            RefreshData(eventArgs.Data);
        }

        /// <summary>
        /// Does nothing without a wake-up time, so a selected idle princess keeps its idle display.
        /// </summary>
        private void SetTimeInfo()
        {
            if (SleepingPrincess.WakeUpTime.HasValue)
            {
                SleepingInactiveLabel.SetActive(false);
                SleepingActiveLabel.SetActive(true);
                // The remaining time goes through the calculator, which may replace it with the
                // fifteen-minute reset.
                Timer.Initialize(SleepingPrincessTimeCalculator.GetTimeToWaitAndUpdateIfRequired(SleepingPrincess.WakeUpTime.Value), SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);
                Timer.StartCounting();
                Timer.SetColor(Color.white);
            }
        }

        /// <summary>
        /// Idle display: shows the full sleep duration in black without starting the countdown.
        /// </summary>
        private void ResetTimeInfo()
        {
            SleepingInactiveLabel.SetActive(true);
            SleepingActiveLabel.SetActive(false);
            Timer.Initialize(TimeSpan.FromSeconds(SleepingPrincess.SleepTimeInSeconds), SleepingPrincessTimeCalculator.CheckAndUpdateTimeIfRequired);
            Timer.SetColor(Color.black);
        }

        public void InitializeWithPrincess(SleepingPrincessInfo sleepingPrincess)
        {
            var duration = TimeSpan.FromSeconds((double)sleepingPrincess.SleepTimeInSeconds);
            IsPurchaseSlot = false;
            Background.SetActive(true);
            EmptyImage.SetActive(false);
            // Stored before SetPrincessType and the time setup, because both read
            // SleepingPrincess.
            SleepingPrincess = sleepingPrincess;
            SetPrincessType();
            PrincessIcon.gameObject.SetActive(true);
            SleepingTimePanel.SetActive(true);
            if (sleepingPrincess.WakeUpTime.HasValue)
            {
                SetTimeInfo();
            }
            else
            {
                ResetTimeInfo();
            }
            PurchaseImage.gameObject.SetActive(false);
        }

        public void InitializeWithEmpty()
        {
            IsPurchaseSlot = false;
            SleepingPrincess = null;
            Background.SetActive(true);
            EmptyImage.SetActive(true);
            PrincessIcon.gameObject.SetActive(false);
            SleepingTimePanel.SetActive(false);
            PurchaseImage.SetActive(false);
        }

        /// <summary>
        /// IsPurchaseSlot routes this slot's taps to a purchase request instead of a selection.
        /// </summary>
        public void InitializeWithPurchase()
        {
            IsPurchaseSlot = true;
            SleepingPrincess = null;
            Background.SetActive(false);
            EmptyImage.SetActive(false);
            PrincessIcon.gameObject.SetActive(false);
            SleepingTimePanel.SetActive(false);
            PurchaseImage.SetActive(true);
        }

        private void SetPrincessType()
        {
            // Ranks 1 to 4 map to Princess1 through Princess4; other ranks keep whatever sprite
            // the icon already has.
            switch(SleepingPrincess.Rank)
            {
                case 1:
                    PrincessIcon.sprite = Princess1;
                    break;
                case 2:
                    PrincessIcon.sprite = Princess2;
                    break;
                case 3:
                    PrincessIcon.sprite = Princess3;
                    break;
                case 4:
                    PrincessIcon.sprite = Princess4;
                    break;
            }
        }

        /// <summary>
        /// Empty slots raise nothing when tapped.
        /// </summary>
        public void SlotSelected()
        {
            if (IsPurchaseSlot)
            {
                PrincessChambersEventAggregator.Instance.RaisePurchaseSlotRequested();
            }
            else if (SleepingPrincess != null)
            {
                PrincessChambersEventAggregator.Instance.RaisePrincessSlotSelectRequested(SleepingPrincess);
            }
        }

    }
}
