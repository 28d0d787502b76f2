/*
 * Records one resource change as direction, currency, amount, item type and item id.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IResourceAnalyticsManager
    {
        void ChangeResource(ResourceFlowType flowType, ResourceCurrency currency, int amount, ResourceItemType itemType, string itemId);
    }
}
