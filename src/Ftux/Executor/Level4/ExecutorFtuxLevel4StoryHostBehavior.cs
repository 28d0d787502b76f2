/*
 * Plays the level 4 opening: a narrator line appears first, and after the player taps it, a
 * non-blocking message follows. Awake builds a Story with the two items sharing one
 * Level4FtuxStoryContext. DoYouThinkYouAreImmortal's CanExecute always returns true. Its tap
 * callback sets BadSorcererIntroTapped, the only flag BeCareful checks. Nothing here listens to
 * board events.
 */
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.UI.Narration;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.Level4
{
    public class Level4FtuxStoryContext
    {
        /// <summary>
        /// Written only by the narrator's tap callback and read only by BeCareful.
        /// </summary>
        public bool BadSorcererIntroTapped { get; set; }
    }

    public class Level4FtuxStoryHostBehavior : MonoBehaviour, IStoryHost
    {
        public IStory Story { get; private set; }

        private Level4FtuxStoryContext _storyContext;

        private void Awake()
        {
            _storyContext = new Level4FtuxStoryContext();

            Story = new Story();
            Story.StoryItems.Add(new DoYouThinkYouAreImmortal().WithContext(_storyContext));
            Story.StoryItems.Add(new BeCareful().WithContext(_storyContext));
        }

        private class DoYouThinkYouAreImmortal : Level4FtuxStoryItem
        {
            public override bool CanExecute()
            {
                // No precondition, so this item is ready as soon as the story is built.
                return true;
            }

            public override void Execute()
            {
                Narrator.Show(
                    "FtuxCastleLeaderboard",
                    Texts.Ftux_Executor_Level4_A_DoYouThinkYouAreImmortal,
                    () => { Context.BadSorcererIntroTapped = true; },
                    NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private class BeCareful : Level4FtuxStoryItem
        {
            public override bool CanExecute()
            {
                // Stays false until the narrator shown by the previous item has been tapped.
                return Context.BadSorcererIntroTapped;
            }

            public override void Execute()
            {
                NonBlockingCue.ShowMessageCue(Texts.Ftux_Executor_Level4_C_BeCareful);
            }
        }

        private abstract class Level4FtuxStoryItem : LevelsStoryItem<Level4FtuxStoryContext>
        {
        }
    }
}
