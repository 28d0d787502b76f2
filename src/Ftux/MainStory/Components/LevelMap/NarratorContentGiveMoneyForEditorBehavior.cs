/*
 * Fills a narrator content label with the amount of money given for the editor. Start formats the
 * localized template once, using the value in the persistent output at that moment.
 */
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelMap
{
    public class NarratorContentGiveMoneyForEditorBehavior : MonoBehaviour
    {
        public Text AmountText;
        
        private void Start()
        {
            AmountText.text = string.Format(Texts.Ftux_MS_LevelMap_N_AmountOfGivenMoney, MainStoryProvider.PersistentContext.Output.EditorExplanation.AmountOfMoneyToGiveForEditor);
        }
    }
}
