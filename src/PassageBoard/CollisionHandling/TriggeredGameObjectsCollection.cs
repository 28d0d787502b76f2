/*
 * Stores tracked trigger wrappers both by their GameObject, for constant-time lookup, and in
 * insertion order, for index-based iteration. Each entry's Index mirrors its position in the list
 * and must stay in step with it, because Remove uses it to find the list slot.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public class TriggeredGameObjectsCollection
    {
        private IDictionary<GameObject, TriggeredGameObjectsCollectionEntry> _dict =
            new Dictionary<GameObject, TriggeredGameObjectsCollectionEntry>();
        private IList<TriggeredGameObjectsCollectionEntry> _list =
            new List<TriggeredGameObjectsCollectionEntry>();


        public IList<TriggeredGameObjectsCollectionEntry> List
        {
            get { return _list; }
        }

        public void Add(GameObject keyGameObject, ITriggeredGameObject triggeredGameObject)
        {
            var entry = new TriggeredGameObjectsCollectionEntry
            {
                Index = _list.Count,
                TriggeredGameObject = triggeredGameObject
            };

            // Dictionary.Add throws on a duplicate key before the list is touched, so callers
            // check ContainsKey first.
            _dict.Add(keyGameObject, entry);

            _list.Add(entry);
        }

        public bool Remove(GameObject keyGameObject)
        {
            TriggeredGameObjectsCollectionEntry entry;
            bool contained = _dict.TryGetValue(keyGameObject, out entry);

            if (contained == false)
            {
                return false;
            }

            int index = entry.Index;
            _list.RemoveAt(index);

            // Entries after the removed one shift down a slot, so their Index is decremented:
            // removing the entry at 1 from three entries moves the former Index 2 to Index 1.
            for (var i = index; i < _list.Count; i++)
            {
                _list[i].Index--;
            }

            return _dict.Remove(keyGameObject);
        }

        public bool ContainsKey(GameObject keyGameObject)
        {
            return _dict.ContainsKey(keyGameObject);
        }

        public bool TryGetValue(GameObject keyGameObject, out ITriggeredGameObject triggeredGameObject)
        {
            TriggeredGameObjectsCollectionEntry entry;
            bool contains = _dict.TryGetValue(keyGameObject, out entry);
            if (contains == true)
            {
                triggeredGameObject = entry.TriggeredGameObject;
                return true;
            }
            else
            {
                triggeredGameObject = null;
                return false;
            }
        }
    }
}
