/*
 * Exposes an object's grouping properties.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IGroupingPropertiesOwner
    {
        IGroupingProperties GroupingProperties { get; }
    }
}
