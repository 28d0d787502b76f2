/*
 * Receives initialization data after an object is instantiated.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IBoardObjectInitializer<T>
    {
        void InitializeAfterInstantiate(T initializationData);
    }
}
