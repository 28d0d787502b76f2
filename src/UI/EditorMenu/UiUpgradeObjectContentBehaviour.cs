/*
 * Content for the object-upgrade dialog. Awake creates the icon and the single action button, so
 * Configure must come after Awake. Configure shows the power gain, coin cost, waiting time and
 * next-level icon, and shows the waiting-time panel only when the game version gives upgrades a
 * time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.UI.EditorMenu
{
    public class UiUpgradeObjectContentBehaviour : UiContentBehavior
    {
        public Text Power;
        public Text Coins;
        public Text Time;
        public RectTransform ObjectIcon;
        public RectTransform Button;
        public GameObject WaitingTimePanel;
        public GameObject ButtonPrefab;
        public GameObject ObjectIconPrefab;

        /// <summary>
        /// Rich text: the first slot is the gain and the second, coloured green, is the level
        /// reached. With currentLevel 2 it reads "+1 ~3".
        /// </summary>
        private const string PowerTextTemplate = "+{0}<color=#3E993AFF> ~{1}</color>";

        private UiObjectUpgradeIconBehaviour _objectIconBehavior;
        private UiButtonBehavior _button;

        public override string Name
        {
            get { return "UpgradeObject"; }
        }

        private GameManager Game { get { return GameManager.Instance; } }

        private void Awake()
        {
            var go = Instantiate(ObjectIconPrefab);
            go.transform.SetParent(ObjectIcon, false);
            _objectIconBehavior = go.GetComponent<UiObjectUpgradeIconBehaviour>();
            _button = CreateButton();
        }

        public void Configure(int currentLevel, int coins, int seconds, IBoardObject boardObject, UiContentButtonConfiguration buttonConfiguration)
        {
            WaitingTimePanel.SetActive(Game.Version.ObjectUpgradeHasTime);

            // TimeSpan.ToString gives hh:mm:ss, so 90 seconds shows "00:01:30", and a full day or
            // more gets a day prefix such as "1.00:00:00".
            var time = TimeSpan.FromSeconds(seconds);

            Power.text = string.Format(PowerTextTemplate, 1, currentLevel + 1);
            Coins.text = coins.ToString();
            Time.text = time.ToString();
            // The icon shows the level after upgrading, matching the second slot of the power
            // text.
            _objectIconBehavior.Configure(currentLevel + 1, boardObject);
            ConfigureButton(buttonConfiguration);
        }

        private UiButtonBehavior CreateButton()
        {
            var go = Instantiate(ButtonPrefab);
            go.transform.SetParent(Button, false);
            return go.GetComponent<UiButtonBehavior>();
        }

        /// <summary>
        /// A null configuration hides the button instead of wiring it.
        /// </summary>
        private void ConfigureButton(UiContentButtonConfiguration configuration)
        {
            var active = configuration != null;
            _button.gameObject.SetActive(active);
            if (active)
            {
                _button.Configure(this, configuration.Text, configuration.Style, configuration.Action);
            }
        }
    }
}
