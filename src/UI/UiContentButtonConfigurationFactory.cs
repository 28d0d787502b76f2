/*
 * Helpers that build UiContentButtonConfiguration objects. Each named method fixes one of three
 * rectangular styles and forwards to Create, which copies its arguments into a new object. Cost
 * defaults to null.
 */
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.UI
{
    public static class UiContentButtonConfigurationFactory
    {
        public static UiContentButtonConfiguration CreateRectGreen(string text, IUiAction action, CostByCurrency cost = null)
        {
            return Create(ButtonStyle.RectGreen, text, action, cost);
        }

        public static UiContentButtonConfiguration CreateRectOrange(string text, IUiAction action, CostByCurrency cost = null)
        {
            return Create(ButtonStyle.RectOrange, text, action, cost);
        }

        public static UiContentButtonConfiguration CreateRectGrey(string text, IUiAction action, CostByCurrency cost = null)
        {
            return Create(ButtonStyle.RectGrey, text, action, cost);
        }

        /// <summary>
        /// Each call returns a new instance, so callers can change one result without affecting
        /// others; arguments are stored without checks, including null text or action.
        /// </summary>
        public static UiContentButtonConfiguration Create(
            ButtonStyle buttonStyle,
            string text,
            IUiAction action,
            CostByCurrency cost = null)
        {
            return new UiContentButtonConfiguration
            {
                Style = buttonStyle,
                Text = text,
                Action = action,
                Cost = cost
            };
        }
    }
}
