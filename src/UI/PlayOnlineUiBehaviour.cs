using System;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    /// <summary>
    /// Shows the opponent before an online level: Play for an attack or a revenge, and Skip (for
    /// coins) for an attack only.
    /// </summary>
    public class PlayOnlineUiBehaviour : UiBehaviour
    {
        public Text PlayerName;
        public Text PlayerRating;
        public GameObject PlayButton;
        public Text PlayButtonText;
        public GameObject SkipButton;
        public Text SkipButtonText;
        public Text SkipCost;

        private Action _play;
        private Action _skip;

        /// <summary>
        /// The most recently awakened instance.
        /// </summary>
        public static PlayOnlineUiBehaviour Current { get; private set; }

        public PlayOnlineUiType Type { get; private set; }

        public RectTransform PlayButtonRectTransform
        {
            get { return PlayButton.GetComponent<RectTransform>(); }
        }

        public Canvas PlayButtonCanvas
        {
            get { return PlayButton.GetComponent<Canvas>(); }
        }

        public override UiObjectType ObjectType
        {
            get { return UiObjectType.FullScreen; }
        }

        protected override void Awake()
        {
            base.Awake();
            Current = this;
        }

        public void InitializeAttack(OnlinePlayerData onlinePlayer, Action play, Action skip)
        {
            Initialize(PlayOnlineUiType.Attack, onlinePlayer, play, skip);
            SkipCost.text = Game.Config.CoinCostForSkipOnlineLevel.ToString();
        }

        public void InitializeRevenge(OnlinePlayerData onlinePlayer, Action play)
        {
            Initialize(PlayOnlineUiType.Revenge, onlinePlayer, play, null);
        }

        private void Initialize(PlayOnlineUiType type, OnlinePlayerData onlinePlayer, Action play, Action skip)
        {
            Type = type;
            _play = play;
            _skip = skip;

            PlayerName.text = onlinePlayer.PlayerName;
            PlayerRating.text = onlinePlayer.PlayerRating.ToString();
            PlayButtonText.text = Texts.UI_Play;
            SkipButtonText.text = Texts.UI_Skip;
            // Only an attack can be skipped.
            SkipButton.SetActive(skip != null);
        }

        /// <summary>
        /// Once shown, the story is told the Play button is there to point at.
        /// </summary>
        protected override void Show(IUiObject parent, bool showAnimation)
        {
            base.Show(parent, showAnimation);
            MainStoryEventAggregator.RaisePlayOnlineUiReady();
        }

        /// <summary>
        /// Wired to the Play button: the screen hides before the level starts.
        /// </summary>
        public void UE_Play()
        {
            Ui.HideUiObject(this);
            if (_play != null)
            {
                _play();
            }
        }

        /// <summary>
        /// Wired to the Skip button; the screen stays while the next opponent loads.
        /// </summary>
        public void UE_Skip()
        {
            if (_skip != null)
            {
                _skip();
            }
        }
    }
}
