/*
 * Button action that sends the castle name typed into the castle-name window to the server. With a
 * cost it first tries to take that many coins and sends the name only if the charge succeeds.
 * Without a cost it sends the name directly. A one-shot subscription to the server's reply closes
 * the window once the server answers.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public class SetCastleNameAction : IUiAction
    {
        private IUiObject _ui;
        private CostByCurrency _cost;

        /// <summary>
        /// A null cost selects the free path; UiCastleNameContentBehaviour passes no cost when the
        /// player has no name yet.
        /// </summary>
        public SetCastleNameAction(CostByCurrency cost = null) {
            _cost = cost;
        }

        public IGameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            _ui = ui;

            if (_cost != null)
            {
                ChangeNameByCoins(_cost.Value, _ui);
            }
            else
            {
                SetName();
            }
        }

        private void ChangeNameByCoins(int value, IUiObject questionUi)
        {
            if (Game.StoreTaker.TakeCoinsIfPossible(value, questionUi, ResourceItemType.Castle, "changeCastleName"))
            {
                SetName();
            }
        }

        private void SetName()
        {
            // Execute must receive a UiCastleNameContentBehaviour, because the name is read from
            // it; any other window gives null here.
            var ui = _ui as UiCastleNameContentBehaviour;
            var castleName = ui.CastleName;
            // An empty name sends no request, so the reply handler never runs and the window stays
            // open.
            if (string.IsNullOrEmpty(castleName))
            {
                return;
            }

            var request = new SetCastleNameRequest(castleName);
            Game.Server.OnSetCastleName += Game_Server_OnSetCastleName;
            Game.Server.SetCastleName(request);
        }

        void Game_Server_OnSetCastleName(object sender, ServerResponse<SetCastleNameResponse> e)
        {
            // The window is hidden whatever the response holds, and the handler detaches itself so
            // a later request is not answered twice.
            Game.Server.OnSetCastleName -= Game_Server_OnSetCastleName;
            Ui.HideUiObject(_ui);
        }
    }
}
