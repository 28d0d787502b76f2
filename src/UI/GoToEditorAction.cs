/*
 * Loads the editor with a named board object marked for focus in the inventory. The focus is set
 * before navigation starts, and the dialog is not hidden here.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class GoToEditorAction : IUiAction
    {
        private string _boardObjectName;

        public GoToEditorAction(string boardObjectName)
        {
            _boardObjectName = boardObjectName;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        
        public void Execute(IUiObject ui)
        {
            Game.Inventory.SetBoardObjectToFocus(_boardObjectName);
            Game.Navigation.LoadEditor();
        }
    }
}
