/*
 * Switches between the game's scenes with Unity's SceneManager, one method per destination, each
 * loading its scene by name. Every call uses LoadScene's default single mode, which unloads the
 * scenes currently open. A scene must be in the build settings to be loaded by name.
 */
using Passage.Assets.Scripts.UI.Base;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Loads the game's scenes by the names ScenesUiSortings gives them. The level map follows the
    /// preloader.
    /// </summary>
    public class NavigationManager : INavigationManager
    {
        public const string PreloaderSceneName = "PreloaderScene";
        /// <summary>
        /// nameof ties these names to ScenesUiSortings members, so renaming a member renames the
        /// scene that is looked up. The preloader's name is a plain literal.
        /// </summary>
        public const string CastleSceneName = nameof(ScenesUiSortings.CastleScene);
        public const string LevelBoardSceneName = nameof(ScenesUiSortings.LevelBoardScene);
        public const string ExecutorSceneName = nameof(ScenesUiSortings.PassageBoardExecutorScene);
        public const string EditorSceneName = nameof(ScenesUiSortings.PassageBoardEditorScene);

        public void LoadCastle(IUiObject window = null)
        {
            SceneManager.LoadScene(CastleSceneName);
        }

        public void LoadEditor(IUiObject window = null)
        {
            SceneManager.LoadScene(EditorSceneName);
        }

        public void LoadExecutor(IUiObject window = null)
        {
            SceneManager.LoadScene(ExecutorSceneName);
        }

        public void LoadLevelBoard(IUiObject window = null)
        {
            SceneManager.LoadScene(LevelBoardSceneName);
        }

        public void LoadPreloader()
        {
            SceneManager.LoadScene(PreloaderSceneName);
        }

        public void LoadSceneAfterPreloaderScene()
        {
            SceneManager.LoadScene(LevelBoardSceneName);
        }

        public void LoadExecutorWithCurrentLevel()
        {
            // Loads the same scene as LoadExecutor.
            SceneManager.LoadScene(ExecutorSceneName);
        }
    }
}
