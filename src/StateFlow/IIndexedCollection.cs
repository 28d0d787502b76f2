/*
 * Read-only indexed collection with a count and an indexer.
 */
namespace Passage.Assets.Scripts.StateFlow
{
    public interface IIndexedCollection<T>
    {
        int Count { get; }

        T this[int index] { get; }
    }
}
