using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    /// <summary>
    /// The panel shown while a castle property upgrades: counts down the time left and, when it
    /// ends (or the player pays gems to end it), completes the upgrade and gives the list back.
    /// </summary>
    public class CastlePropertyUpgradingBehavior : MonoBehaviour
    {
        public CastlePropertiesBehavior CastleProperties;
        public WaitingTimer Timer;
        public Text SpeedUpCostValue;

        private CastlePropertyType? _propertyType;
        private int _speedUpCost;

        private GameManager Game { get { return GameManager.Instance; } }

        void Awake()
        {
            Timer.TimerDone += OnTimerDone;
            Timer.VirtualGemValueChanged += OnGemValueChanged;
        }

        void OnDestroy()
        {
            Timer.TimerDone -= OnTimerDone;
            Timer.VirtualGemValueChanged -= OnGemValueChanged;
        }

        public void Configure(CastlePropertyType propertyType)
        {
            _propertyType = propertyType;
            var timeLeft = Game.Castle.GetUpgradeCastlePropertyInfo().Value;
            if (timeLeft <= TimeSpan.Zero)
            {
                Finish();
                return;
            }
            _speedUpCost = Game.Config.GetGemsFromTime(timeLeft);
            ShowSpeedUpCost();
            Timer.Initialize(timeLeft);
            Timer.StartCounting();
        }

        /// <summary>
        /// Button: ends the upgrade now for the gems the remaining time costs.
        /// </summary>
        public void SpeedUp()
        {
            if (_propertyType == null) return;
            if (Game.StoreTaker.TakeGemsIfPossible(_speedUpCost, null, ResourceItemType.Castle, "castleUpgradeSpeedup"))
            {
                Timer.Stop();
                Finish();
            }
        }

        private void OnTimerDone(object sender, EventArgs e)
        {
            Finish();
        }

        private void OnGemValueChanged(object sender, EventArgs<int> e)
        {
            _speedUpCost = e.Data;
            ShowSpeedUpCost();
        }

        private void ShowSpeedUpCost()
        {
            if (SpeedUpCostValue != null)
            {
                SpeedUpCostValue.text = _speedUpCost.ToString();
            }
        }

        /// <summary>
        /// Completes the pending upgrade once; a second call finds none pending and does nothing.
        /// </summary>
        private void Finish()
        {
            if (_propertyType == null || !Game.Castle.GetUpgradeCastlePropertyInfo().Key.HasValue) return;
            var propertyType = _propertyType.Value;
            _propertyType = null;
            Game.Castle.UpgradeCastlePropertyDone(propertyType);
            CastleProperties.SetUpgradeEnd();
        }
    }
}
