/*
 * Boxes one grouping property as an object so GroupingProperties can keep any type in one
 * dictionary.
 */
namespace Passage.Assets.Scripts
{
    public class GroupingPropertyRegistration
    {
        public GroupingPropertyRegistration(object groupingProperty)
        {
            GroupingProperty = groupingProperty;
        }

        public object GroupingProperty { get; private set; }
    }
}
