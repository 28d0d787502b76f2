/*
 * Lives across scene loads. After each scene finishes loading, it records the scene name in the
 * story's volatile context and lets the story update. It then adds scene-specific observers for
 * the executor and castle scenes. MainStoryProvider.VolatileContext is read through the provider's
 * Host, so the first scene load after startup is where stored story progress is loaded and bound
 * to the host.
 */
using Passage.Assets.Scripts.Ftux.MainStory.Components;
using Passage.Assets.Scripts.Ftux.MainStory.Components.Castle;
using Passage.Assets.Scripts.Ftux.Executor;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class MainStoryGlobalObserverBehavior :
        MonoBehaviour
    {
        public MainStoryGlobalObserverBehavior()
        {

        }

        private void Awake()
        {
            // Kept alive so that the sceneLoaded subscription below goes on firing for every later
            // scene.
            DontDestroyOnLoad(gameObject);

            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }

        private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            // Set before UpdateStory so that story items checked in this update see the new scene
            // name.
            MainStoryProvider.VolatileContext.CurrentScene = arg0.name;

            MainStoryProvider.UpdateStory();

            // Any scene other than these two gets only the scene-name change and the story update.
            switch (arg0.name)
            {
                case "PassageBoardExecutorScene":
                    InstantiatePrincessesChamberObserver();
                    InstantiateExecutorFtuxWhenMissing();
                    break;
                case "CastleScene":
                    InstantiatePrincessesChamberObserver();
                    InstantiateWardrobeObserver();
                    break;
            }
        }

        /// <summary>
        /// A new observer object is made on each load of either listed scene. Nothing here checks
        /// whether one is already present.
        /// </summary>
        private void InstantiatePrincessesChamberObserver()
        {
            new GameObject
            {
                name = "FtuxMainStoryPrincessesChamberObserver"
            }
            .AddComponent<MainStoryPrincessesChamberObserverBehavior>();
        }

        /// <summary>
        /// The level stories run through ExecutorFtuxBehavior; one is made when the scene does not
        /// hold it. Made here, before the scene's Start, it still catches the level loaded then.
        /// </summary>
        private void InstantiateExecutorFtuxWhenMissing()
        {
            if (ExecutorFtuxBehavior.Current == null)
            {
                new GameObject
                {
                    name = "FtuxExecutor"
                }
                .AddComponent<ExecutorFtuxBehavior>();
            }
        }

        private void InstantiateWardrobeObserver()
        {
            new GameObject
            {
                name = "FtuxMainStoryWardrobeObserver"
            }
            .AddComponent<MainStoryWardrobeObserverBehavior>();
        }
    }
}
