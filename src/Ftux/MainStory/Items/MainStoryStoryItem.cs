/*
 * Base for main story items: V and O are shortcuts to the context's volatile data and persisted
 * output, and the helpers test the current scene name and current level number.
 */
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.GameManagment;
namespace Passage.Assets.Scripts.Ftux.MainStory.Items
{
    public abstract class MainStoryStoryItem : StoryItemWithContext<MainStoryContext>
    {
        protected VolatileData V => Context.Volatile;
        protected PersistentOutputDataV3 O => Context.Persistent.Output;

        /// <summary>
        /// Both conditions must hold: with level 4 current but CurrentScene equal to CastleScene,
        /// IsCurrentLevelOnMap(4) gives false.
        /// </summary>
        protected bool IsCurrentLevelOnMap(int levelNumber)
        {
            return IsCurrentScene("LevelBoardScene") && IsCurrentLevel(levelNumber);
        }

        protected bool IsCurrentScene(string sceneName)
        {
            return Context.Volatile.CurrentScene == sceneName;
        }

        protected bool IsCurrentLevel(int levelNumber)
        {
            // The level comes from GameManager rather than from the story context.
            return GameManager.Instance.Level.GetCurrentLevel().Number == levelNumber;
        }
    }
}
