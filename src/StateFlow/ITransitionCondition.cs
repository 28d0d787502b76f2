/*
 * Condition that reports whether it is currently active.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface ITransitionCondition
    {
        bool IsActive { get; }
    }
}
