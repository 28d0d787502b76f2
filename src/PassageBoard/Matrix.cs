/*
 * Stores values in a square grid addressed by coordinates from minus to plus the half-width given
 * to the constructor, using a 2D array for lookup by position and a list that keeps entries in
 * insertion order for enumeration. The indexer, Add, RemoveAt and ContainsAt shift caller
 * coordinates into zero-based array indices, and Elements shifts them back. Each entry records its
 * array position and list index so removal can update both structures without searching, and these
 * records must stay in step with the array and list.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class Matrix<T>
    {
        private readonly int _max;
        /// <summary>
        /// Side length of the backing array, for example halfMax 3 gives 7 slots per axis covering
        /// -3 to 3.
        /// </summary>
        private readonly int _dim;

        private InternalEntry[,] _array;
        /// <summary>
        /// Holds the same entry objects as _array, in insertion order, so Elements can walk only
        /// occupied cells.
        /// </summary>
        private List<InternalEntry> _list;

        public Matrix(int halfMax)
        {
            this._max = halfMax;
            this._dim = this._max * 2 + 1;

            this.Clear();
        }

        public T this[Int32Vector2 position]
        {
            get
            {
                position = this.ShiftPosition(position);
                int x = position.X;
                int y = position.Y;

                if (x < 0 || x >= this._dim || y < 0 || y >= this._dim)
                {
                    throw new ArgumentOutOfRangeException("Index out of range.");
                }

                var entry = this._array[x, y];

                // An empty in-range cell reads as default(T), so a stored default value looks the
                // same here and only ContainsAt tells them apart.
                return entry != null ? entry.Value : default(T);
            }
            set
            {
                position = this.ShiftPosition(position);
                int x = position.X;
                int y = position.Y;

                if (x < 0 || x >= this._dim || y < 0 || y >= this._dim)
                {
                    throw new ArgumentOutOfRangeException("Index out of range.");
                }

                var entry = this._array[x, y];

                if (entry != null)
                {
                    entry.Value = value;
                }
                else
                {
                    entry = new InternalEntry { Value = value };

                    // The shifted position and list index are stored so RemoveAt can clear this
                    // entry from both structures directly.
                    this._array[x, y] = entry;
                    entry.InternalArrayPosition = position;
                    this._list.Add(entry);
                    entry.InternalListIndex = this._list.Count - 1;
                }
            }
        }


        /// <summary>
        /// Both structures are replaced, dropping all entries; the constructor relies on this to
        /// allocate them.
        /// </summary>
        public void Clear()
        {
            this._array = new InternalEntry[this._dim, this._dim];
            this._list = new List<InternalEntry>();
        }

        public void Add(Int32Vector2 position, T value)
        {
            if (this.ContainsAt(position))
            {
                throw new ArgumentException(string.Format("Element at specified position {0} already exists.", position));
            }

            this[position] = value;
        }


        public void RemoveAt(Int32Vector2 position)
        {
            var entry = this.GetInternalEntryByPosition(position);

            if (entry == null)
            {
                throw new ArgumentException(string.Format("No element specified position {0}.", position));
            }

            // Removing from the list moves later entries down one slot, so the loop below
            // decrements their stored indices; for example, removing index 1 of 4 moves the
            // entries at 2 and 3 to 1 and 2.
            this._array[entry.InternalArrayPosition.X, entry.InternalArrayPosition.Y] = null;

            this._list.RemoveAt(entry.InternalListIndex);

            for (int i = entry.InternalListIndex; i < this._list.Count; i++)
            {
                this._list[i].InternalListIndex--;
            }
        }

        public bool ContainsAt(Int32Vector2 position)
        {
            var entry = this.GetInternalEntryByPosition(position);

            return entry != null;
        }

        /// <summary>
        /// Gets an enumerable collection containing the elements in this <see cref="Matrix{T}"/>.
        /// </summary>
        public IEnumerable<MatrixElement<T>> Elements
        {
            get
            {
                // Changing the matrix during this loop alters _list, which makes the list
                // enumerator throw.
                foreach (var internalEntry in this._list)
                {
                    yield return new MatrixElement<T>(this.UnshiftPosition(internalEntry.InternalArrayPosition), internalEntry.Value);
                }
            }
        }

        /// <summary>
        /// No range check is done here, so an out-of-range position makes the array access throw
        /// IndexOutOfRangeException, which ContainsAt, Add and RemoveAt pass on.
        /// </summary>
        private InternalEntry GetInternalEntryByPosition(Int32Vector2 position)
        {
            position = this.ShiftPosition(position);

            return this._array[position.X, position.Y];
        }

        /// <summary>
        /// Maps -_max to +_max onto 0 to _dim - 1; with _max 3, (-3, 2) becomes (0, 5).
        /// </summary>
        private Int32Vector2 ShiftPosition(Int32Vector2 position)
        {
            position.X += this._max;
            position.Y += this._max;

            return position;
        }

        private Int32Vector2 UnshiftPosition(Int32Vector2 position)
        {
            position.X -= this._max;
            position.Y -= this._max;

            return position;
        }

        private class InternalEntry
        {
            public T Value { get; set; }
            public Int32Vector2 InternalArrayPosition { get; set; }
            public int InternalListIndex { get; set; }
        }
    }
}
