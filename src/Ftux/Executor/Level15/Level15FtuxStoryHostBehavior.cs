/*
 * Runs the level 15 tutorial on zooming the camera. Awake builds a Story of three items over one
 * context and subscribes to player steps and to ExecutorCameraManipulator's static ZoomUsed event.
 * A narrator intro comes first; dismissing it unlocks a controller-specific zoom hint. The last
 * item hides that hint once the player has zoomed or has taken four steps, so the hint does not
 * linger for a player who moves on without zooming.
 */
using System;

namespace Passage.Assets.Scripts.Ftux.Executor.Level15
{
    using System;
    using UnityEngine;

    using Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
    using Scripts.Ftux.StorySystem;
    using Scripts.Localization;
    using Scripts.PassageBoard;
    using Scripts.PassageBoard.CameraWork;
    using Scripts.PassageBoard.EventAggregators;
    using Scripts.UI.Narration;

    public class Level15FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        private Level15FtuxStoryContext _storyContext;

        /// <summary>
        /// Counts every step event on any cell from the moment Awake runs, including steps taken
        /// before the intro is dismissed. It is never reset.
        /// </summary>
        private int _playerStepCount;

        public IStory Story { get; private set; }

        private void Awake()
        {
            this._storyContext = new Level15FtuxStoryContext();

            this.Story = new Story();

            this.Story.StoryItems.Add(item: new YouDontKnowWhereToGo().WithContext(context: this._storyContext));
            this.Story.StoryItems.Add(item: new YouDontKnowWhereToGoZoomOut().WithContext(context: this._storyContext));
            this.Story.StoryItems.Add(item: new YouKnowHowToZoomOut().WithContext(context: this._storyContext));

            BoardStateEventAggregator.Instance.PlayerSteppedOnField += this.Instance_PlayerSteppedOnField;
            // ZoomUsed is static, so it would keep referencing this component after destruction
            // unless OnDestroy removed the handler.
            ExecutorCameraManipulator.ZoomUsed += this.ExecutorCameraManipulator_ZoomUsed;
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.PlayerSteppedOnField -= this.Instance_PlayerSteppedOnField;
            ExecutorCameraManipulator.ZoomUsed -= this.ExecutorCameraManipulator_ZoomUsed;
        }

        private void Instance_PlayerSteppedOnField(object sender, PlayerSteppedOnFieldEventArgs e)
        {
            this._playerStepCount++;

            // On the fourth step, for example, the count reaches 4 and the flag is set. Later
            // steps only set it to true again.
            if (this._playerStepCount >= 4)
            {
                this._storyContext.PlayerMovedFewTimesWithoutZooming = true;
            }
        }

        private void ExecutorCameraManipulator_ZoomUsed(object sender, EventArgs e)
        {
            // Any zoom use sets the flag; the event arguments are not inspected.
            this._storyContext.PlayerUsedZoomOut = true;
        }

        /* Item definitions */

        private class YouDontKnowWhereToGo : Level15FtuxStoryItem
        {
            public YouDontKnowWhereToGo()
            {
            }

            public override bool CanExecute()
            {
                return true;
            }

            public override void Execute()
            {
                Narrator.Show
                (
                    narratorName: "Level15Zoom",
                    text: Texts.Ftux_Executor_Level2_A_YouDontKnowWhereToGo,
                    content: ExecutorFtuxBehavior.Current.ZoomOutUsingTwoFingersNarratorContentUiRt,
                    hideCallback: () =>
                    {
                        // Dismissing the intro narrator unlocks the zoom hint item.
                        Context.BadSorcererIntroTapped = true;
                    },
                    characterType: NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class YouDontKnowWhereToGoZoomOut : Level15FtuxStoryItem
        {
            public YouDontKnowWhereToGoZoomOut()
            {
            }

            public override bool CanExecute()
            {
                return Context.BadSorcererIntroTapped;
            }

            public override void Execute()
            {
                var message = string.Empty;
                var animation = FtuxAnimationCueAnimation.None;
                // Touch shows a pinch animation, and Keyboard shows scroll-or-plus/minus. Any
                // other type keeps the empty message and None.
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        message = Texts.Ftux_Executor_Level2_C_YouDontKnowWhereToGoZoomOutByTouch;
                        animation = FtuxAnimationCueAnimation.Pinch;
                        break;
                    case GameControllerType.Keyboard:
                        message = Texts.Ftux_Executor_Level2_C_YouDontKnowWhereToGoZoomOutByMouse;
                        animation = FtuxAnimationCueAnimation.ScrollOrPlusMinus;
                        break;
                }

                this.NonBlockingCue.ShowMessageAnimationCue(message: message, animation: animation);
            }
        }

        private class YouKnowHowToZoomOut : Level15FtuxStoryItem
        {
            public YouKnowHowToZoomOut()
            {
            }

            public override bool CanExecute()
            {
                // Either condition is enough. A player who zooms on the first try, or who walks
                // four cells without zooming, both get the hint hidden.
                return Context.PlayerUsedZoomOut || Context.PlayerMovedFewTimesWithoutZooming;
            }

            public override void Execute()
            {
                // Hides the zoom hint that YouDontKnowWhereToGoZoomOut showed.
                this.NonBlockingCue.Hide();
            }
        }

        private abstract class Level15FtuxStoryItem : LevelsStoryItem<Level15FtuxStoryContext>
        {
            protected Level15FtuxStoryItem()
            {
            }
        }
    }
}
