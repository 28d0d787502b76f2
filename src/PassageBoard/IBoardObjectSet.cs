/*
 * Collection of board objects. It offers count and emptiness checks, membership and predicate
 * queries, adding, and removing by object or predicate. It can also be cleared and returns the
 * first, last or all objects.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IBoardObjectSet
    {
        bool IsEmpty { get; }

        bool IsNotEmpty { get; }

        int Count { get; }

        bool Contains(IBoardObject boardObject);

        bool Any(Func<IBoardObject, bool> predicate);

        bool All(Func<IBoardObject, bool> predicate);

        void Add(IBoardObject boardObject);

        void Remove(IBoardObject boardObject);

        void Remove(Predicate<IBoardObject> predicate);

        void RemoveAll();

        IBoardObject First();

        IBoardObject First(Func<IBoardObject, bool> predicate);

        IBoardObject Last();

        IEnumerable<IBoardObject> GetAllObjects();
    }
}
