/*
 * Animator trigger names the floor-hole trap fires: animated collapse and instant collapse.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap
{
    public class FloorHoleTrapAnimatorNames
    {
        public const string CollapseTrigger = "Collapse";
        public const string CollapseImmediateTrigger = "CollapseImmediate";
    }
}
