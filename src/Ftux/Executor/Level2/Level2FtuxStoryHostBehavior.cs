/*
 * Shows and hides a level 2 hint about pushing a crate, depending on where the player steps on the
 * board. Awake builds a Story with two items that share one Level2FtuxStoryContext, then
 * subscribes to the board's step events. The step handler sets a context flag when the player
 * reaches the start or the stop position. TeachPushCrate's CanExecute reads the start flag and
 * StopTeachPushCrate's reads the stop flag. The first shows a message chosen by controller type,
 * and the second hides the cue.
 */
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.Level2
{
    public class Level2FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        /// <summary>
        /// Board cells (-2, 0) and (2, 0). The step handler compares them with the event through
        /// their BoardPosition.
        /// </summary>
        public static readonly FtuxPosition PushCueStartPosition = new FtuxPosition(-2, 0);
        public static readonly FtuxPosition PushCueStopPosition = new FtuxPosition(2, 0);

        public IStory Story { get; private set; }
        public CrateBoardObjectBehavior Crate
        {
            // Lazy lookup that caches the first crate Unity finds. If none exists, null is stored
            // and the search runs again on the next access.
            get { return _crate ?? (_crate = FindObjectOfType<CrateBoardObjectBehavior>()); }
        }

        private Level2FtuxStoryContext _storyContext;
        private CrateBoardObjectBehavior _crate;

        private void Awake()
        {
            _storyContext = new Level2FtuxStoryContext();

            Story = new Story();
            Story.StoryItems.Add(new TeachPushCrate().WithContext(_storyContext));
            Story.StoryItems.Add(new StopTeachPushCrate().WithContext(_storyContext));

            // Subscribes on the global aggregator. OnDestroy removes the handler so the aggregator
            // stops calling into a destroyed behaviour.
            BoardStateEventAggregator.Instance.PlayerSteppedOnField += Instance_PlayerSteppedOnField;

        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.PlayerSteppedOnField -= Instance_PlayerSteppedOnField;
        }

        private void Instance_PlayerSteppedOnField(object sender, PassageBoard.EventAggregators.PlayerSteppedOnFieldEventArgs e)
        {
            var cratePosition = BW.WorldPositionToBoardPosition(Crate.Position);

            // At most one flag is set per step. Flags are only ever set to true and are never
            // cleared here.
            if (e.BoardPosition == PushCueStartPosition.BoardPosition)
            {
                _storyContext.PlayerSteppedOnPushCueStartPosition = true;
            }
            else if (e.BoardPosition == PushCueStopPosition.BoardPosition)
            {
                _storyContext.PlayerSteppedOnPushCueStopPosition = true;
            }
        }

        //--- LEVEL 2 
        private class TeachPushCrate : Level2FtuxStoryItem
        {
            public override bool CanExecute()
            {
                return Context.PlayerSteppedOnPushCueStartPosition;
            }

            public override void Execute()
            {
                string messageText = null;
                // For any controller type other than Touch or Keyboard, messageText stays null and
                // null is passed to the cue.
                switch (Context.GameControllerType)
                {
                    case GameControllerType.Touch:
                        messageText = Texts.Ftux_Executor_Level2_C_PushCrateToCorrectPositionBySwipe;
                        break;

                    case GameControllerType.Keyboard:
                        messageText = Texts.Ftux_Executor_Level2_C_PushCrateToCorrectPositionByKey;
                        break;
                }

                NonBlockingCue.ShowMessageCue(messageText);
            }
        }

        private class StopTeachPushCrate : Level2FtuxStoryItem
        {
            public override bool CanExecute()
            {
                return Context.PlayerSteppedOnPushCueStopPosition;
            }

            public override void Execute()
            {
                NonBlockingCue.Hide();
            }
        }

        /// <summary>
        /// Empty base that fixes the context type, so items get a typed Context and the shared
        /// Narrator and NonBlockingCue accessors.
        /// </summary>
        private abstract class Level2FtuxStoryItem : LevelsStoryItem<Level2FtuxStoryContext>
        {
        }
    }
}
