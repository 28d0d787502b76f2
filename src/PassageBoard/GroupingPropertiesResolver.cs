/*
 * Looks up a triggered game object's grouping properties through one shared instance. It falls
 * back to EmptyGroupingProperties.Value when the object gives no owner or the owner's properties
 * are null.
 */
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class GroupingPropertiesResolver
    {
        /// <summary>
        /// Private, so Instance is the only object of this type.
        /// </summary>
        private GroupingPropertiesResolver()
        {
        }

        public static readonly GroupingPropertiesResolver Instance = new GroupingPropertiesResolver();

        public IGroupingProperties Resolve(ITriggeredGameObject triggeredGameObject)
        {
            var groupingPropertiesOwner = triggeredGameObject.AsGroupingPropertiesOwner();
            if (groupingPropertiesOwner != null && groupingPropertiesOwner.GroupingProperties != null)
            {
                return groupingPropertiesOwner.GroupingProperties;
            }
            return EmptyGroupingProperties.Value;
        }
    }
}
