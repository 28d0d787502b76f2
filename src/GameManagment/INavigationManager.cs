/*
 * Switches between game scenes: castle, editor, executor, level board and preloader. The castle,
 * editor, executor and level board loaders take an optional IUiObject window that defaults to
 * null; the other three take nothing.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface INavigationManager
    {

        void LoadCastle(IUiObject window = null);

        void LoadEditor(IUiObject window = null);

        void LoadExecutor(IUiObject window = null);

        void LoadLevelBoard(IUiObject window = null);

        void LoadPreloader();

        void LoadSceneAfterPreloaderScene();

        void LoadExecutorWithCurrentLevel();

    }
}
