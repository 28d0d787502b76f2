/*
 * Walks a list of collection entries by index, without allocating, and yields each entry's
 * wrapper. It reads the live list, so changes made while iterating are seen; because it is a
 * struct, each copy advances independently.
 */
using System.Collections.Generic;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public struct TriggeredGameObjectsIterator
    {
        private readonly IList<TriggeredGameObjectsCollectionEntry> _items;

        private int _currentIndex;
        private ITriggeredGameObject _current;


        public TriggeredGameObjectsIterator(IList<TriggeredGameObjectsCollectionEntry> list)
        {
            _items = list;
            _currentIndex = -1;
            _current = null;
        }

        public ITriggeredGameObject Current
        {
            get { return _current; }
        }
        
        public bool MoveNext()
        {
            int nextIndex = _currentIndex + 1;

            if (nextIndex < _items.Count)
            {
                _currentIndex = nextIndex;
                _current = _items[nextIndex].TriggeredGameObject;
                return true;
            }

            // At the end the state stays unchanged, so further calls keep returning false until
            // Reset.
            return false;
        }

        public void Reset()
        {
            _currentIndex = -1;
            _current = null;
        }
    }
}
