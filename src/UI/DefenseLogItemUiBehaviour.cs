/*
 * Fills one row of the defense log from a playback stream: player name, stars, experience level,
 * coins taken, princess status and the attacker's look, then enables the Revenge and Watch buttons
 * according to the stream's state. Both public initializers lead into a private Initialize that
 * takes plain values. The tutorial path first builds a stream from tutorial output and the
 * statistics of the level loaded for editing. Replay and Revenge both read the stored stream, so
 * Initialize must have run before either is called.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Passage.Assets.Scripts.Castle;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.Ftux.MainStory;
using UnityEngine;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.UI
{
    public class DefenseLogItemUiBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The colour stays white and only alpha drops to 0.22, so the princess icon is dimmed
        /// rather than tinted.
        /// </summary>
        private static readonly Color DisabledPrincessIconColor = new Color(1, 1, 1, 0.22f);

        public Text playerName;
        public Text level;
        public Text coins;
        public Image star1;
        public Image star2;
        public Image star3;
        public Image princessImage;
        public Sprite starOff;
        public Sprite starOn;
        public Button revengeButton;
        public Button watchButton;
        public PlayerBoardObjectCustomLookBehavior customization;
        public GameObject player;

        /// <summary>
        /// Kept only so Replay can hand it to navigation.
        /// </summary>
        private IUiObject _parent;
        /// <summary>
        /// Read by Replay and Revenge; it stays null until one of the public initializers has run.
        /// </summary>
        private PlaybackStreamItem _stream;
        private PlaybackStreamState _state;

        private const string AnnonymousPlayerName = "(Annonymous)";
        /// <summary>
        /// Pixel limit passed to TrimTextByPixels; a wider name is cut and ends with "...".
        /// </summary>
        private const int MaxTextWidth = 374;

        private GameManager Game { get { return GameManager.Instance; } }
        private PersistentOutputDataV3 Context { get { return MainStoryProvider.PersistentContext.Output; } }

        /// <summary>
        /// Builds a stream with null initiating player, target player and stream ids. Its summary
        /// takes move count, time and action history from the level loaded for editing, and name,
        /// stars, level, coins, princess and look from the tutorial's data.
        /// </summary>
        public void InitializeFtuxFake(IUiObject parent)
        {
            var ftuxOutput = Context.DefenseLogExplanation;
            
            var stream = new PlaybackStreamItem();
            stream.InitiatingPlayerId = null;
            stream.PlaybackStreamId = null;
            stream.TargetPlayerId = null;
            stream.Summary = new LevelStatisticsInfo();
            var summary = stream.Summary;

            var levelInfo = LevelLoader.Instance.GetLevelToEdit();
            var statistics = levelInfo.Statistics;

            summary.MoveCount = statistics.MoveCount;
            summary.Time = statistics.Time;
            summary.PlayerActionHistory = statistics.PlayerActionHistory;
            summary.PlayerName = ftuxOutput.Data.PlayerName;
            summary.Stars = ftuxOutput.Data.StarCount;
            summary.ExperienceLevel = ftuxOutput.Data.PlayerExperienceLevel;
            summary.CollectedCoinsValue = ftuxOutput.Data.CoinsTaken;
            summary.IsPrincessCollected = ftuxOutput.Data.PrincessTaken;
            // Converts the tutorial customization into the item array that SetCustomization later
            // turns into a dictionary.
            summary.Customization = PlayerCustomizationConverter.Convert(ftuxOutput.Data.Customization);

            // New keeps both buttons enabled so the tutorial can require a tap on Watch.
            // Watched is neither Revanged nor Removed, so it also leaves both buttons enabled.
            var state = ftuxOutput.Data.ForceToTapOnWatch ? PlaybackStreamState.New : PlaybackStreamState.Watched;

            Initialize(parent, stream, state);
        }
        
        /// <summary>
        /// Stores the stream for Replay and Revenge, then unpacks its summary, so neither stream
        /// nor stream.Summary may be null.
        /// </summary>
        public void Initialize(IUiObject parent, PlaybackStreamItem stream, PlaybackStreamState state)
        {
            _stream = stream;

            Initialize(
                parent,
                state,
                stream.Summary.PlayerName,
                stream.Summary.Stars,
                stream.Summary.ExperienceLevel,
                stream.Summary.CollectedCoinsValue,
                stream.Summary.IsPrincessCollected,
                stream.Summary.Customization);
        }

        private void Initialize(
            IUiObject parent,
            PlaybackStreamState state,
            string playerName,
            int stars,
            int playerExperienceLevel,
            int coinsTaken,
            bool princessTaken,
            PlayerCustomizationItem[] customization)
        {
            _parent = parent;
            _state = state;

            SetPlayerName(playerName);
            SetStars(stars);
            level.text = string.Format("{0}", playerExperienceLevel);
            coins.text = coinsTaken.ToString();

            // Only the not-taken case changes the icon; when the princess was taken, the image
            // keeps the colour it already has.
            if (!princessTaken)
            {
                princessImage.color = DisabledPrincessIconColor;
            }
            // Revenge is blocked once a revenge was taken or the entry was removed. Watch stays
            // usable after a revenge and is blocked only for removed entries.
            revengeButton.interactable = state != PlaybackStreamState.Revanged && state != PlaybackStreamState.Removed;
            watchButton.interactable = state != PlaybackStreamState.Removed;
            SetCustomization(customization);
        }

        /// <summary>
        /// Shows or hides the whole object carrying the customized look; the row's texts and
        /// buttons are not affected.
        /// </summary>
        public void ShowPlayerCustomization()
        {
            player.SetActive(true);
        }

        public void HidePlayerCustomization()
        {
            player.SetActive(false);
        }

        /// <summary>
        /// Null or empty names get the fixed anonymous label. Any other name goes through pixel
        /// trimming so it fits within MaxTextWidth.
        /// </summary>
        private void SetPlayerName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                TrimTextByPixels.SetText(playerName, name, MaxTextWidth);
            }
            else
            {
                playerName.text = AnnonymousPlayerName;
            }
        }

        /// <summary>
        /// All three stars are reset to off first, so a reused row keeps no old stars. They are
        /// then lit in order: 2 lights star1 and star2, 3 or more lights all three, and 0 or less
        /// leaves all off.
        /// </summary>
        private void SetStars(int stars)
        {
            star1.sprite = starOff;
            star2.sprite = starOff;
            star3.sprite = starOff;

            if (stars > 0) star1.sprite = starOn;
            if (stars > 1) star2.sprite = starOn;
            if (stars > 2) star3.sprite = starOn;
        }

        /// <summary>
        /// A null array falls back to the shop's default look. Items become a type-to-name
        /// dictionary, and Dictionary.Add throws ArgumentException if two items share a type.
        /// </summary>
        private void SetCustomization(PlayerCustomizationItem[] customization)
        {
            customization = customization != null
                ? customization
                : Game.PlayerCustomizationShop.DefaultPlayerCustomizationSettings.ToArray();
            var settings = new Dictionary<PlayerCustomizationElementType, string>();
            foreach (var item in customization)
            {
                settings.Add(item.Type, item.Name);
            }

            // The "this." prefix is needed because the parameter hides the field of the same name.
            this.customization.SetSettings(settings);
        }

        private void SetCustomization(IDictionary<PlayerCustomizationElementType, string> settings)
        {
            customization.SetSettings(settings);
        }

        /// <summary>
        /// Sends the analytics event, then puts the stream in the static provider and sets the
        /// loader to replay before navigation runs, so both are already set when LoadExecutor is
        /// called.
        /// </summary>
        public void Replay()
        {
            Game.Analytics.ChallengeReplayEvent();
            PlaybackStreamItemProvider.Value = _stream;
            LevelLoader.Instance.LevelType = LevelType.Replay;
            Game.Navigation.LoadExecutor(_parent);
        }

        /// <summary>
        /// Records the revenge under this stream's id in the defense log, then loads the revenge
        /// level against the player who started the attack.
        /// </summary>
        public void Revenge()
        {
            Game.Analytics.ChallengeRevengeEvent();

            Game.DefenseLog.Revenge(_stream.PlaybackStreamId);

            LevelLoader.Instance.RevengeOnlineLevel(null, _stream.InitiatingPlayerId);
        }
    }
}
