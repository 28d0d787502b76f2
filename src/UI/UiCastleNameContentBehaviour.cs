/*
 * Window where the player names or renames their castle. If the player already has a name, the OK
 * button becomes a paid change costing the configured number of coins, and the current name is
 * filled in. Otherwise the button sets the name for free. The button is enabled only while the
 * input holds text, and typed characters outside a 16-bit signed range are replaced.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiCastleNameContentBehaviour : UiContentBehavior
    {
        public InputField castleNameInput;
        public UiButtonBehavior okButton;
        public Text okButonText;

        public override string Name { get { return "CastleName"; } }
        /// <summary>
        /// Read by SetCastleNameAction when its button is pressed.
        /// </summary>
        public string CastleName { get { return castleNameInput.text; } }

        void Start()
        {
            // The validator sees only the added character; the text and index arguments are
            // ignored.
            castleNameInput.onValidateInput +=
                (input, charIndex, addedChar) => NameInputValidate(addedChar);
            castleNameInput.ActivateInputField();
        }

        public void Configure()
        {
            var isPlayerSetName = !string.IsNullOrEmpty(GameManager.Instance.Server.Data.PlayerName);
            var nameChangeCost = new CostByCurrency(GameManager.Instance.Config.CastleNameChangeCost,
                CostByCurrency.CostCurrency.Coins);

            // Both buttons call SetCastleNameAction: the change variant carries the cost so coins
            // are taken first, while the first-time variant is free.
            if(isPlayerSetName)
                okButton.Configure(this, Texts.UI_Change, ButtonStyle.RectGreen, new SetCastleNameAction(nameChangeCost), nameChangeCost);
            else
                okButton.Configure(this, Texts.UI_Ok, ButtonStyle.RectGreen, new SetCastleNameAction());

            // A first-time name starts disabled and dimmed until text is typed; a rename is
            // re-evaluated below from the filled-in name.
            okButton.Button.interactable = isPlayerSetName;
            okButonText.color = new Color(1,1,1,0.55f);

            if (isPlayerSetName)
            {
                castleNameInput.text = GameManager.Instance.Server.Data.PlayerName;
                OnSetCastleNameChanged(CastleName);
            }
        }

        /// <summary>
        /// The button state comes from the input field's text; 0.55 alpha dims the label while the
        /// button is disabled.
        /// </summary>
        public void OnSetCastleNameChanged(string value)
        {
            okButton.Button.interactable = !string.IsNullOrEmpty(castleNameInput.text);
            okButonText.color = !okButton.Button.interactable ? new Color(1, 1, 1, 0.55f) : new Color(1, 1, 1, 1);
        }

        private char NameInputValidate(char charToValidate)
        {
            try
            {
                // Convert.ToInt16 throws for characters above 32767, so only those reach the
                // catch. For example 'A' (65) passes unchanged, while U+8000 (32768) becomes '?'.
                var asciiCode = Convert.ToInt16(charToValidate);
                return Convert.ToChar(asciiCode);
            }
            catch
            {
                return '?';
            }  
        }
    }
}
