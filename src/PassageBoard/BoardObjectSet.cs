/*
 * Keeps the objects on a single board cell in a plain list, so insertion order is kept and the
 * same object can be held twice. Queries and removals go straight to that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// The board objects standing on one cell, in the order they were added; Last is the one added
    /// most recently.
    /// </summary>
    public class BoardObjectSet : IBoardObjectSet
    {
        private readonly List<IBoardObject> _boardObjects = new List<IBoardObject>();

        public bool IsEmpty
        {
            get { return _boardObjects.Count == 0; }
        }

        public bool IsNotEmpty
        {
            get { return !IsEmpty; }
        }

        public int Count
        {
            get { return _boardObjects.Count; }
        }

        public bool Contains(IBoardObject boardObject)
        {
            return _boardObjects.Contains(boardObject);
        }

        public bool Any(Func<IBoardObject, bool> predicate)
        {
            return _boardObjects.Any(predicate);
        }

        public bool All(Func<IBoardObject, bool> predicate)
        {
            return _boardObjects.All(predicate);
        }

        /// <summary>
        /// There is no duplicate check: adding an object that is already present stores it again,
        /// and Remove(IBoardObject) then takes out only the first copy.
        /// </summary>
        public void Add(IBoardObject boardObject)
        {
            _boardObjects.Add(boardObject);
        }

        public void Remove(IBoardObject boardObject)
        {
            _boardObjects.Remove(boardObject);
        }

        /// <summary>
        /// Removes every object that matches, unlike Remove(IBoardObject), which removes at most
        /// one.
        /// </summary>
        public void Remove(Predicate<IBoardObject> predicate)
        {
            _boardObjects.RemoveAll(predicate);
        }

        public void RemoveAll()
        {
            _boardObjects.Clear();
        }

        /// <summary>
        /// First and Last throw on an empty set, and First(predicate) throws when nothing matches,
        /// so check IsEmpty or Any before calling them.
        /// </summary>
        public IBoardObject First()
        {
            return _boardObjects.First();
        }

        public IBoardObject First(Func<IBoardObject, bool> predicate)
        {
            return _boardObjects.First(predicate);
        }

        public IBoardObject Last()
        {
            return _boardObjects.Last();
        }

        /// <summary>
        /// A copy, so the set may be changed while the result is gone through.
        /// </summary>
        public IEnumerable<IBoardObject> GetAllObjects()
        {
            return _boardObjects.ToList();
        }
    }
}
