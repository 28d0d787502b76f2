/*
 * Grid container of class-type elements, indexed by position or by x and y. It supports adding,
 * removing, clearing, enumerating elements and range checks.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard
{
    public interface IBoardMatrix<T> where T : class
    {
        T this[Int32Vector2 position] { get; set; }

        T this[int x, int y] { get; set; }

        IEnumerable<MatrixElement<T>> Elements { get; }

        void Add(Int32Vector2 position);

        void Add(Int32Vector2 position, T value);

        void Remove(Int32Vector2 position);

        void RemoveAll();

        bool InRange(Int32Vector2 position);
    }
}
