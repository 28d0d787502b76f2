/*
 * Runs the level 18 tutorial on throwing shurikens and turning. Awake builds a Story of five items
 * over one context and subscribes to step and shoot events on the board aggregator. The intro
 * disables the player's turning, and the turn lesson enables it again, so throwing is taught first
 * with facing fixed. Reaching a shuriken cell shows a hint, and the next shot after that sets the
 * flag whose item hides the hint.
 */
using System;

namespace Passage.Assets.Scripts.Ftux.Executor.Level18
{
    using System;
    using UnityEngine;

    using Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
    using Scripts.Ftux.StorySystem;
    using Scripts.Localization;
    using Scripts.PassageBoard;
    using Scripts.PassageBoard.BoardObjects.Players.Controlling;
    using Scripts.PassageBoard.EventAggregators;
    using Scripts.UI.Narration;

    public class Level18FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        /// <summary>
        /// Both shuriken cells lie on row 5. The step handler compares incoming positions against
        /// these two.
        /// </summary>
        public static readonly FtuxPosition FirstShurikenPosition = new FtuxPosition(x: -2, y: 5);

        public static readonly FtuxPosition SecondShurikenPosition = new FtuxPosition(x: 4, y: 5);

        /// <summary>
        /// One instance is shared by all items and written by both event handlers.
        /// </summary>
        private Level18FtuxStoryContext _storyContext;

        public IStory Story { get; private set; }

        private void Awake()
        {
            this._storyContext = new Level18FtuxStoryContext();

            this.Story = new Story();

            // Item order matters: intro, throw hint, hide hint, teach turning, then hide the turn hint.
            this.Story.StoryItems.Add(item: new YouStuck().WithContext(context: this._storyContext));

            this.Story.StoryItems.Add(item: new TeachShurikenThrow().WithContext(context: this._storyContext));
            this.Story.StoryItems.Add(item: new StopTeachShurikenThrow().WithContext(context: this._storyContext));

            this.Story.StoryItems.Add(item: new TeachTurn().WithContext(context: this._storyContext));
            this.Story.StoryItems.Add(item: new StopTeachTurn().WithContext(context: this._storyContext));

            BoardStateEventAggregator.Instance.PlayerSteppedOnField += this.BoardStateEventAggregator_PlayerSteppedOnField;
            BoardStateEventAggregator.Instance.PlayerShoot += this.BoardStateEventAggregator_PlayerShoot;
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.PlayerSteppedOnField -= this.BoardStateEventAggregator_PlayerSteppedOnField;
            BoardStateEventAggregator.Instance.PlayerShoot -= this.BoardStateEventAggregator_PlayerShoot;
        }

        private void BoardStateEventAggregator_PlayerSteppedOnField(object sender, PlayerSteppedOnFieldEventArgs e)
        {
            // The two cells differ, so one step sets at most one flag. The flags are never cleared
            // here.
            if (e.BoardPosition == FirstShurikenPosition.BoardPosition)
            {
                this._storyContext.PlayerSteppedOnFirstShuriken = true;
            }
            else if(e.BoardPosition == SecondShurikenPosition.BoardPosition)
            {
                this._storyContext.PlayerSteppedOnSecondShuriken = true;
            }
        }

        /// <summary>
        /// A shot counts as a throw from a cell only if that cell was reached earlier. For example,
        /// a shot after reaching (-2,5) but before (4,5) sets PlayerThrownFirstShuriken true and
        /// leaves the second false. Because stepped flags never revert, thrown flags that become
        /// true stay true.
        /// </summary>
        private void BoardStateEventAggregator_PlayerShoot(object sender, EventArgs e)
        {
            this._storyContext.PlayerThrownFirstShuriken = this._storyContext.PlayerSteppedOnFirstShuriken;
            this._storyContext.PlayerThrownSecondShuriken = this._storyContext.PlayerSteppedOnSecondShuriken;
        }

        /* Item definitions */

        private class YouStuck : Level18FtuxStoryItem
        {
            public YouStuck()
            {
            }

            public override bool CanExecute()
            {
                return true;
            }

            public override void Execute()
            {
                // Turning stays disabled until TeachTurn runs. This requires a current player
                // controller to exist when the intro executes.
                PlayerControllerBehavior.Current.TurningDisabled = true;

                Narrator.Show
                (
                    narratorName: "Level18Shuriken",
                    text: Texts.Ftux_Executor_Level18_A_YouDontKnowHowToUseShuriken,
                    content: ExecutorFtuxBehavior.Current.ShurikenNarratorContentUiRt,
                    hideCallback: () =>
                    {
                        // Set when the player dismisses the intro narrator.
                        Context.IntroTapped = true;
                    },
                    characterType: NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class TeachShurikenThrow : Level18FtuxStoryItem
        {
            public TeachShurikenThrow()
            {
            }

            public override bool CanExecute()
            {
                // Gated on reaching the first shuriken cell, not on IntroTapped.
                return Context.PlayerSteppedOnFirstShuriken;
            }

            public override void Execute()
            {
                var message = string.Empty;
                var animation = FtuxAnimationCueAnimation.None;
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level18_C_TeachShurikenByTouch;
                        animation = FtuxAnimationCueAnimation.LongPress;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level18_C_TeachShurikenByKey;
                        animation = FtuxAnimationCueAnimation.LongPressEnterKey;
                        break;
                }

                this.NonBlockingCue.ShowMessageAnimationCue(message: message, animation: animation);
            }
        }

        private class StopTeachShurikenThrow : Level18FtuxStoryItem
        {
            public StopTeachShurikenThrow()
            {
            }

            public override bool CanExecute()
            {
                // True after the first shot that follows reaching the first shuriken cell.
                return Context.PlayerThrownFirstShuriken;
            }

            public override void Execute()
            {
                this.NonBlockingCue.Hide();
            }
        }

        private class TeachTurn : Level18FtuxStoryItem
        {
            public TeachTurn()
            {
            }

            public override bool CanExecute()
            {
                // Reaching the second shuriken cell unlocks the turn lesson.
                return Context.PlayerSteppedOnSecondShuriken;
            }

            public override void Execute()
            {
                // Restores the turning that YouStuck disabled, so the taught double-tap or
                // spacebar turn works from this point.
                PlayerControllerBehavior.Current.TurningDisabled = false;

                var message = string.Empty;
                var animation = FtuxAnimationCueAnimation.None;
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level18_C_TeachTurnByTouch;
                        animation = FtuxAnimationCueAnimation.DoubleTapAsTapping;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level18_C_TeachTurnByKey;
                        animation = FtuxAnimationCueAnimation.PressSpacebar;
                        break;
                }

                this.NonBlockingCue.ShowMessageAnimationCue(message: message, animation: animation);
            }
        }

        /// <summary>
        /// Hides the turn hint once the second shuriken is thrown.
        /// </summary>
        private class StopTeachTurn : Level18FtuxStoryItem
        {
            public StopTeachTurn()
            {
            }

            public override bool CanExecute()
            {
                // Requires a shot after the second shuriken cell was reached, as derived in the
                // shoot handler.
                return Context.PlayerThrownSecondShuriken;
            }

            public override void Execute()
            {
                this.NonBlockingCue.Hide();
            }
        }

        private abstract class Level18FtuxStoryItem : LevelsStoryItem<Level18FtuxStoryContext>
        {
            protected Level18FtuxStoryItem()
            {
            }
        }
    }
}
