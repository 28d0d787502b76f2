/*
 * Action that ignores the dialog it was raised from and asks the game's navigation to load the
 * castle; it does not hide the dialog.
 */
using Assets.Scripts.UI;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class CastleNavigatorAction : IUiAction
    {
        public IGameManager Game { get { return GameManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            Game.Navigation.LoadCastle();
        }
    }
}
