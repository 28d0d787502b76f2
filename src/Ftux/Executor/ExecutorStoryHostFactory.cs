/*
 * Maps a level to its tutorial story host and creates that host as a component on a new
 * GameObject. Create(string) turns a level id into a level number through the level manager and
 * shifts it to a zero-based index. Create(int) looks up that index in a static 100-slot type
 * table. For example, level 15 gives index 14 and Level15FtuxStoryHostBehavior, while level 5
 * gives index 4, an empty slot, so the result is null. The factory keeps at most one host object
 * alive by destroying the previous one before it builds the next.
 */
using Passage.Assets.Scripts.Ftux.Executor.Level1;
using Passage.Assets.Scripts.Ftux.Executor.Level15;
using Passage.Assets.Scripts.Ftux.Executor.Level18;
using Passage.Assets.Scripts.Ftux.Executor.Level2;
using Passage.Assets.Scripts.Ftux.Executor.Level3;
using Passage.Assets.Scripts.Ftux.Executor.Level4;
using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.Ftux.Executor
{
    public class ExecutorStoryHostFactory
    {
        public static readonly ExecutorStoryHostFactory Instance = new ExecutorStoryHostFactory();

        private UnityEngine.GameObject _currentStoryHost;

        public ExecutorStoryHostFactory()
        {
        }

        /// <summary>
        /// Builds the table once, through the static field initializer below. Only slots 0, 1, 2,
        /// 3, 14 and 17 hold types, so every other index in 0..99 yields no story host.
        /// </summary>
        private static System.Type[] CreateStoryHostsTypesTable()
        {
            var storyHostsTypes = new System.Type[100];

            storyHostsTypes[00] = typeof(Level1FtuxStoryHostBehavior);
            storyHostsTypes[01] = typeof(Level2FtuxStoryHostBehavior);
            storyHostsTypes[02] = typeof(Level3FtuxStoryHostBehavior);
            storyHostsTypes[03] = typeof(Level4FtuxStoryHostBehavior);

            storyHostsTypes[14] = typeof(Level15FtuxStoryHostBehavior);
            
            storyHostsTypes[17] = typeof(Level18FtuxStoryHostBehavior);

            return storyHostsTypes;
        }

        private static System.Type[] _storyHostsTypes = CreateStoryHostsTypesTable();

        public IStoryHost Create(string levelId)
        {
            var levelNumber = GameManager.Instance.Level.GetLevelNumberById(levelId: levelId);
            // Level numbers start at 1 and table slots start at 0, so level 1 maps to slot 0.
            var index = levelNumber - 1;
            return this.Create(levelIndex: index);
        }

        public IStoryHost Create(int levelIndex)
        {
            // Indices past the table end return null instead of throwing.
            if (levelIndex >= ExecutorStoryHostFactory._storyHostsTypes.Length)
            {
                return null;
            }

            var storyHostType = ExecutorStoryHostFactory._storyHostsTypes[levelIndex];

            // Levels with no tutorial return null here, and the previous host object is left
            // alive.
            if (storyHostType == null)
            {
                return null;
            }

            // Unity's Destroy takes effect at the end of the frame, so the old and new hosts can
            // coexist for the rest of this frame.
            if (this._currentStoryHost != null)
            {
                UnityEngine.Object.Destroy(obj: this._currentStoryHost);
            }

            this._currentStoryHost = new UnityEngine.GameObject(name: "ExecutorFtuxStoryHost");

            var result = this._currentStoryHost.AddComponent(type: storyHostType);

            // Every non-null table entry derives from MonoBehaviour and implements IStoryHost, so
            // this cast yields the story host.
            return result as IStoryHost;
        }
    }
}
