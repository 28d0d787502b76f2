/*
 * Runs the level 1 tutorial, which teaches walking, fetching the key and opening the doors. Awake
 * creates a single context and a Story with five items bound to it. Handlers on the board event
 * aggregator set context flags when the player steps on particular cells or collects the main key.
 * Each item's CanExecute checks one of those flags, and Execute shows a narrator panel or a
 * non-blocking cue. Within this class, the flags are only ever set to true, so a condition stays
 * met once reached.
 */
namespace Passage.Assets.Scripts.Ftux.Executor.Level1
{
    using UnityEngine;

    using Scripts.Ftux.Executor.NonBlockingCue;
    using Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
    using Scripts.Ftux.StorySystem;
    using Scripts.Localization;
    using Scripts.PassageBoard;
    using Scripts.PassageBoard.EventAggregators;
    using Scripts.UI.Narration;

    public class Level1FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        /// <summary>
        /// Cell reached by the first upward step. Stepping here sets PlayerSteppedUp, which unlocks
        /// the walk-right hint.
        /// </summary>
        public static readonly FtuxPosition FirstStepPosition = new FtuxPosition(x: -5, y: 6);

        /// <summary>
        /// Stepping here marks the level completed. Its world position is also where the YouHaveKey
        /// pointer aims.
        /// </summary>
        public static readonly FtuxPosition DoorsPosition = new FtuxPosition(x: 1, y: 6);

        /// <summary>
        /// Cell directly left of the doors (x 0 against x 1). Reaching it sets the flag that starts
        /// the find-the-key teaching.
        /// </summary>
        public static readonly FtuxPosition AtDoorsPosition = new FtuxPosition(x: 0, y: 6);

        /// <summary>
        /// Used only as the pointer target for the find-key cue. The step handler never compares
        /// against it.
        /// </summary>
        public static readonly FtuxPosition KeyPosition = new FtuxPosition(x: 0, y: 8);

        /// <summary>
        /// One instance is shared by all five items and written by both event handlers.
        /// </summary>
        private Level1FtuxStoryContext _storyContext;

        public IStory Story { get; private set; }

        private void Awake()
        {
            this._storyContext = new Level1FtuxStoryContext();

            this.Story = new Story();

            // Items are added in tutorial order, and each item's gate depends on a flag that an
            // earlier stage produces.
            this.Story.StoryItems.Add(item: new YouWillNeverFindYourPrincess().WithContext(context: this._storyContext));

            this.Story.StoryItems.Add(item: new TeachWalkUp().WithContext(context: this._storyContext));
            this.Story.StoryItems.Add(item: new TeachWalkRightWithoutStopping().WithContext(context: this._storyContext));

            this.Story.StoryItems.Add(item: new TeachFindKeyToOpenTheDoors().WithContext(context: this._storyContext));

            this.Story.StoryItems.Add(item: new YouHaveKey().WithContext(context: this._storyContext));

            // The aggregator is a singleton that outlives this component, so OnDestroy must remove
            // both handlers to release this instance.
            BoardStateEventAggregator.Instance.PlayerSteppedOnField += this.Instance_PlayerSteppedOnField;
            BoardStateEventAggregator.Instance.MainKeyCollected += this.Instance_MainKeyCollected;
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.PlayerSteppedOnField -= this.Instance_PlayerSteppedOnField;
            BoardStateEventAggregator.Instance.MainKeyCollected -= this.Instance_MainKeyCollected;
        }

        private void Instance_PlayerSteppedOnField(object sender, PlayerSteppedOnFieldEventArgs e)
        {
            // The three cells differ, so each step sets at most one flag, and steps on any other
            // cell are ignored.
            if (e.BoardPosition == FirstStepPosition.BoardPosition)
            {
                this._storyContext.PlayerSteppedUp = true;
            }
            else if(e.BoardPosition == AtDoorsPosition.BoardPosition)
            {
                this._storyContext.PlayerSteppedToTheDoors = true;
            }
            else if(e.BoardPosition == DoorsPosition.BoardPosition)
            {
                this._storyContext.LevelCompleted = true;
            }
        }

        private void Instance_MainKeyCollected(object sender, MainKeyCollectedEventArgs e)
        {
            // Any main key collection sets the flag, whatever position the key had.
            this._storyContext.PlayerCollectedKey = true;
        }

        /* Item definitions */

        private class YouWillNeverFindYourPrincess : Level1FtuxStoryItem
        {
            public YouWillNeverFindYourPrincess()
            {
            }

            public override bool CanExecute()
            {
                // The intro has no precondition and is the entry point of the chain.
                return true;
            }

            public override void Execute()
            {
                Narrator.Show
                (
                    narratorName: "Level1NeverFindPrincess",
                    text: Texts.Ftux_Executor_Level1_A_YouWillNeverFindYourPrincess,
                    hideCallback: () =>
                    {
                        // Fires when the player dismisses the narrator, which unlocks TeachWalkUp.
                        Context.YouWillNeverFindYourPrincessTapped = true;
                    },
                    characterType: NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class TeachWalkUp : Level1FtuxStoryItem
        {
            public TeachWalkUp()
            {
            }

            public override bool CanExecute()
            {
                return Context.YouWillNeverFindYourPrincessTapped;
            }

            public override void Execute()
            {
                var message = string.Empty;
                var animation = FtuxAnimationCueAnimation.None;
                // Any other controller type leaves the empty message and the None animation.
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level1_C_TeachToWalkUpBySwipe;
                        animation = FtuxAnimationCueAnimation.SwipeUp;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level1_C_TeachToWalkUpByKey;
                        animation = FtuxAnimationCueAnimation.PressUpKey;
                        break;
                }

                this.NonBlockingCue.ShowMessageAnimationCue(message: message, animation: animation);
            }
        }

        private class TeachWalkRightWithoutStopping : Level1FtuxStoryItem
        {
            public TeachWalkRightWithoutStopping()
            {
            }

            public override bool CanExecute()
            {
                // Set only by the step on FirstStepPosition.
                return Context.PlayerSteppedUp;
            }

            public override void Execute()
            {
                var message = string.Empty;
                var animation = FtuxAnimationCueAnimation.None;
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level1_C_TeachWalkRightWithoutStoppingBySwipeAndHold;
                        animation = FtuxAnimationCueAnimation.SwipeRightAndHold;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level1_C_TeachWalkRightWithoutStoppingBySwipeAndHold;
                        animation = FtuxAnimationCueAnimation.PressRightKeyAndHold;
                        break;
                }

                this.NonBlockingCue.ShowMessageAnimationCue(message: message, animation: animation);
            }
        }

        private class TeachFindKeyToOpenTheDoors : Level1FtuxStoryItem
        {
            public TeachFindKeyToOpenTheDoors()
            {
            }

            public override bool CanExecute()
            {
                // Set by reaching AtDoorsPosition, next to the doors, which comes before the
                // player has the key.
                return Context.PlayerSteppedToTheDoors;
            }

            public override void Execute()
            {
                string message = null;
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level1_C_YouHaveNoKeyWalkForItBySwipe;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level1_C_YouHaveNoKeyWalkForItByKey;
                        break;
                }

                // Shows two things at once: a pointer at the key's world position and a narrator
                // panel whose extra content comes from ExecutorFtuxBehavior.Current.
                this.NonBlockingCue.ShowMessagePointerCue
                (
                    message: message,
                    pointedPosition: KeyPosition.WorldPosition
                );
                
                Narrator.Show
                (
                    narratorName: "Level1TeachFindingKeys",
                    text: Texts.Ftux_Executor_Level1_A_YouHaveNoKey,
                    content: ExecutorFtuxBehavior.Current.CollectKeyNarratorContentUiRt,
                    hideCallback: null,
                    characterType: NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class YouHaveKey : Level1FtuxStoryItem
        {
            public YouHaveKey()
            {
            }

            public override bool CanExecute()
            {
                return Context.PlayerCollectedKey;
            }

            public override void Execute()
            {
                // Points the player back to the doors once the key is held.
                this.NonBlockingCue.ShowMessagePointerCue
                (
                    message: Texts.Ftux_Executor_Level1_C_YouHaveKey,
                    pointedPosition: DoorsPosition.WorldPosition
                );
            }
        }

        /// <summary>
        /// Binds the nested items to Level1FtuxStoryContext. The Context and NonBlockingCue members
        /// they use come from the LevelsStoryItem base.
        /// </summary>
        private abstract class Level1FtuxStoryItem : LevelsStoryItem<Level1FtuxStoryContext>
        {
            protected Level1FtuxStoryItem()
            {
            }
        }
    }
}
