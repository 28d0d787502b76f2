using Passage.Assets.Scripts.Ftux.StorySystem;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor
{
    /// <summary>
    /// Runs the tutorial of the level being played: when a campaign level loads it gets its story
    /// host from ExecutorStoryHostFactory (levels without one get none), and the story is updated
    /// every frame. Also holds the narrator contents that the level stories show.
    /// </summary>
    public class ExecutorFtuxBehavior : MonoBehaviour
    {
        public GameObject CollectKeyNarratorContentUiPrefab;
        public GameObject ZoomOutUsingTwoFingersNarratorContentUiPrefab;
        public GameObject ShurikenNarratorContentUiPrefab;

        /// <summary>
        /// The most recently awakened instance; cleared when it is destroyed.
        /// </summary>
        public static ExecutorFtuxBehavior Current { get; private set; }

        public RectTransform CollectKeyNarratorContentUiRt { get; private set; }
        public RectTransform ZoomOutUsingTwoFingersNarratorContentUiRt { get; private set; }
        public RectTransform ShurikenNarratorContentUiRt { get; private set; }

        /// <summary>
        /// The host of the level being played, or null when the level has no tutorial.
        /// </summary>
        public IStoryHost StoryHost { get; private set; }

        /// <summary>
        /// Subscribes in Awake, so a level loaded from another component's Start is caught.
        /// </summary>
        private void Awake()
        {
            Current = this;

            CollectKeyNarratorContentUiRt = CreateContent(CollectKeyNarratorContentUiPrefab);
            ZoomOutUsingTwoFingersNarratorContentUiRt = CreateContent(ZoomOutUsingTwoFingersNarratorContentUiPrefab);
            ShurikenNarratorContentUiRt = CreateContent(ShurikenNarratorContentUiPrefab);

            LevelLoader.Instance.LevelLoaded += LevelLoader_LevelLoaded;
        }

        private void OnDestroy()
        {
            LevelLoader.Instance.LevelLoaded -= LevelLoader_LevelLoaded;
            if (Current == this)
            {
                Current = null;
            }
        }

        private void Update()
        {
            if (StoryHost != null)
            {
                StoryHost.Story.Update();
            }
        }

        /// <summary>
        /// A content without a prefab is left null; the narrator then shows no content.
        /// </summary>
        private static RectTransform CreateContent(GameObject prefab)
        {
            return prefab != null ? ContentFactory.Instantiate(prefab) : null;
        }

        /// <summary>
        /// Only a campaign level played for itself has a tutorial; online, replay and ghost runs
        /// have none.
        /// </summary>
        private void LevelLoader_LevelLoaded(object sender, LevelLoadedEventArgs e)
        {
            if (e.BaseLevelInfo.LevelType != LevelType.Offline)
            {
                StoryHost = null;
                return;
            }

            StoryHost = ExecutorStoryHostFactory.Instance.Create(e.LevelComplexInfo.LevelId);
        }
    }
}
