namespace Passage.Assets.Scripts.StateFlow
{
    /// <summary>
    /// Identifies a state; transitions and state providers refer to states by it.
    /// </summary>
    public interface IStateId
    {
    }
}
