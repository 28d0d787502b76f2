/*
 * Runs the level 3 hint that warns the player about blocking themselves, then points a push arrow
 * at one crate. Level3FtuxStoryContext is shared state: two flags, a getter for the crate, and the
 * push-cue values. Awake builds the story (YouWillBlockYourself, then ChooseCorrectCrateWarning),
 * creates one push arrow along two checkpoints and subscribes to step events. Stepping on the
 * warning cell sets the first flag, which lets the narrator appear. Tapping the narrator sets the
 * second flag, which lets the push cue with the restart icon show.
 */
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue;
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.UI.Narration;
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.Level3
{
    public class Level3FtuxStoryContext
    {
        /// <summary>
        /// Set by the narrator's tap callback. It gates ChooseCorrectCrateWarning.
        /// </summary>
        public bool YouWillBlockYourselfTapped { get; set; }
        public bool PlayerSteppedOnChooseCrateWarning { get; set; }
        /// <summary>
        /// Read when the push cue is shown, not when Awake runs, so the crate lookup is deferred
        /// until then.
        /// </summary>
        public Func<GameObject> PushableGetter { get; set; }
        /// <summary>
        /// Holds a single entry whose index matches the single push arrow that Awake sets up.
        /// </summary>
        public NonBlockingPushCueConfigurationValue[] PushCueConfigurationValues { get; set; }
    }
    
    public class Level3FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        /// <summary>
        /// Stepping on board cell (3, 10) triggers the warning. The crate arrow runs from (5, 11)
        /// to (6, 11).
        /// </summary>
        public static readonly FtuxPosition ChooseCorrectCrateWarningPosition = new FtuxPosition(3, 10);
        public static readonly FtuxPosition Crate3PushCueCheckpoint1Position = new FtuxPosition(5, 11);
        public static readonly FtuxPosition Crate3PushCueCheckpoint2Position = new FtuxPosition(6, 11);

        public IStory Story { get; private set; }
        public CrateBoardObjectBehavior Crate
        {
            get 
            {
                if (_crate == null)
                {
                    foreach(var crate in FindObjectsOfType<CrateBoardObjectBehavior>())
                    {
                        // Matches the crate sitting exactly on the first checkpoint's world
                        // position. If several match, the last one wins. If none match, the cache
                        // stays null and the search repeats on the next access.
                        if ((Vector2)crate.Position == Crate3PushCueCheckpoint1Position.WorldPosition)
                        {
                            _crate = crate;
                        }
                    }
                }

                return _crate;

            }
        }

        private Level3FtuxStoryContext _storyContext;
        private CrateBoardObjectBehavior _crate;

        private class YouWillBlockYourself : Level3FtuxStoryItem
        {
            public override bool CanExecute()
            {
                return Context.PlayerSteppedOnChooseCrateWarning;
            }

            public override void Execute()
            {
                // The tap callback is what enables the next story item.
                Narrator.Show(
                    "Level3YouWillBlockYourself",
                    Texts.Ftux_Executor_Level3_A_YouWillBlockYourself,
                    () => { Context.YouWillBlockYourselfTapped = true; },
                    NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class ChooseCorrectCrateWarning : Level3FtuxStoryItem
        {
            public override bool CanExecute()
            {
                return Context.YouWillBlockYourselfTapped;
            }

            public override void Execute()
            {
                // The same array object that Awake created. Its only entry is filled in just
                // before the cue shows.
                var pushCueConfigurationValue = Context.PushCueConfigurationValues[0];
                // Pushable must be set before the cue shows, because UpdatePushArrows reads its
                // transform every frame while the cue is active.
                pushCueConfigurationValue.Pushable = Context.PushableGetter();

                NonBlockingCue.ShowMessagePushCue(
                    Texts.Ftux_Executor_Level3_C_ChooseCorrectCrateToPush,
                    NonBlockingMessageCueIconType.RestartButton,
                    Context.PushCueConfigurationValues
                );
            }
        }

        private abstract class Level3FtuxStoryItem : LevelsStoryItem<Level3FtuxStoryContext>
        {
        }

        private void Awake()
        {
            _storyContext = new Level3FtuxStoryContext();

            Story = new Story();
            Story.StoryItems.Add(new YouWillBlockYourself().WithContext(_storyContext));
            Story.StoryItems.Add(new ChooseCorrectCrateWarning().WithContext(_storyContext));

            // One value per arrow. The cue behaviour indexes its arrows by the value index, so
            // this count must not exceed the setup count below.
            _storyContext.PushCueConfigurationValues = new NonBlockingPushCueConfigurationValue[]
            {
                new NonBlockingPushCueConfigurationValue(),
            };

            _storyContext.PushableGetter = () =>
            {
                return Crate.gameObject;
            };

            var setupValues = new NonBlockingPushCueSetupValue[]
            {
                new NonBlockingPushCueSetupValue
                {
                    Checkpoints = new Vector2[]
                    {
                        Crate3PushCueCheckpoint1Position.WorldPosition,
                        Crate3PushCueCheckpoint2Position.WorldPosition,
                    }
                },
            };
            // Needs ExecutorFtuxNonBlockingCueBehavior.Awake to have already set Current. The
            // arrow is created hidden and only appears once ShowMessagePushCue enables it.
            ExecutorFtuxNonBlockingCueBehavior.Current.SetupPushArrows(setupValues);

            BoardStateEventAggregator.Instance.PlayerSteppedOnField += Instance_PlayerSteppedOnField;

        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.PlayerSteppedOnField -= Instance_PlayerSteppedOnField;
        }

        private void Instance_PlayerSteppedOnField(object sender, PassageBoard.EventAggregators.PlayerSteppedOnFieldEventArgs e)
        {
            // Reading Crate here fills its cache on the first step. The getter can only match the
            // crate while it still sits on the first checkpoint.
            var cratePosition = BW.WorldPositionToBoardPosition(Crate.Position);

            if (e.BoardPosition == ChooseCorrectCrateWarningPosition.BoardPosition)
            {
                _storyContext.PlayerSteppedOnChooseCrateWarning = true;
            }
        }
    }
}
