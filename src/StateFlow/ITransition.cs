/*
 * Transition that links source and target state IDs under a condition.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface ITransition
    {
        ITransitionCondition Condition { get; }

        IStateId SourceStateId { get; }

        IStateId TargetStateId { get; }
    }
}
