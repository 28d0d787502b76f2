/*
 * Looks up a state by its state ID.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface IStateProvider
    {
        IState GetState(IStateId stateId);
    }
}
