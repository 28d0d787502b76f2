/*
 * Plain settings for one content-window button: its label, style, the action handed to the button,
 * and an optional currency cost.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class UiContentButtonConfiguration
    {
        public string Text { get; set; }
        public ButtonStyle Style { get; set; }
        public IUiAction Action { get; set; }
        public CostByCurrency Cost { get; set; }
    }
}
