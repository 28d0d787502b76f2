/*
 * Serves as a process-wide event hub for the wardrobe: code that calls a Raise method reaches the
 * subscribers of the matching event without either side holding a reference to the other. Each
 * Raise method builds its arguments and hands them to EventRaiser, which skips the call when the
 * event has no subscribers. Handlers receive EventRaiser.Instance as the sender, not this
 * aggregator.
 */
using System;
using Passage.Assets.Scripts.Castle.PlayerCustomization;
using Passage.Assets.Scripts.PlayerCustomization;

namespace Passage.Assets.Scripts.Castle.UI
{
    /// <summary>
    /// Shared hub of the wardrobe's events: element selection, purchases, items received as
    /// rewards and outfit changes.
    /// </summary>
    public class WardrobeEventAggregator
    {
        /// <summary>
        /// A single shared instance. Because it is static, its events keep their subscribers
        /// reachable until those subscribers remove their handlers.
        /// </summary>
        public static readonly WardrobeEventAggregator Instance = new WardrobeEventAggregator();

        public event EventHandler<EventArgs<WardrobeElementBehavior>> WardrobeElementSelected;
        public event EventHandler<EventArgs<WardrobeElementBehavior>> WardrobeElementUnselected;
        public event EventHandler<EventArgs<PlayerCustomizationShopInventoryItem>> WardrobeItemBought;
        public event EventHandler<EventArgs<PlayerCustomizationItem>> WardrobeItemReceived;
        public event EventHandler<EventArgs> WardrobeItemChanged;
        public event EventHandler<EventArgs> DisplayInfoSettingsResetRequested;

        public void RaiseWardrobeElementSelected(WardrobeElementBehavior element)
        {
            EventRaiser.Instance.RaiseEvent(WardrobeElementSelected, new EventArgs<WardrobeElementBehavior>(element));
        }

        public void RaiseWardrobeElementUnselected(WardrobeElementBehavior element)
        {
            EventRaiser.Instance.RaiseEvent(WardrobeElementUnselected, new EventArgs<WardrobeElementBehavior>(element));
        }

        public void RaiseWardrobeItemBought(PlayerCustomizationShopInventoryItem item)
        {
            EventRaiser.Instance.RaiseEvent(WardrobeItemBought, new EventArgs<PlayerCustomizationShopInventoryItem>(item));
        }

        public void RaiseWardrobeItemReceived(PlayerCustomizationItem item)
        {
            EventRaiser.Instance.RaiseEvent(WardrobeItemReceived, new EventArgs<PlayerCustomizationItem>(item));
        }

        public void RaiseWardrobeItemChanged()
        {
            // Carries no data, so handlers learn only that the outfit changed and must read the
            // new state themselves.
            EventRaiser.Instance.RaiseEvent(WardrobeItemChanged, EventArgs.Empty);
        }

        public void RaiseDisplayInfoSettingsResetRequested()
        {
            EventRaiser.Instance.RaiseEvent(DisplayInfoSettingsResetRequested, EventArgs.Empty);
        }
    }
}
