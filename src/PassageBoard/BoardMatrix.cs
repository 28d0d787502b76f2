using System.Collections.Generic;
using System.Linq;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Sparse board grid: only the positions that were added exist. InRange tells whether a
    /// position was added; reading a position that was not gives null.
    /// </summary>
    public class BoardMatrix<T> : IBoardMatrix<T> where T : class
    {
        private readonly Dictionary<Int32Vector2, T> _elements = new Dictionary<Int32Vector2, T>();

        public T this[Int32Vector2 position]
        {
            get
            {
                T value;
                return _elements.TryGetValue(position, out value) ? value : null;
            }
            set { _elements[position] = value; }
        }

        public T this[int x, int y]
        {
            get { return this[new Int32Vector2(x, y)]; }
            set { this[new Int32Vector2(x, y)] = value; }
        }

        /// <summary>
        /// Listed in no set order; callers that change the matrix while going through it take a
        /// copy first (ToList).
        /// </summary>
        public IEnumerable<MatrixElement<T>> Elements
        {
            get { return _elements.Select(x => new MatrixElement<T>(x.Key, x.Value)); }
        }

        public void Add(Int32Vector2 position)
        {
            Add(position, null);
        }

        public void Add(Int32Vector2 position, T value)
        {
            _elements.Add(position, value);
        }

        public void Remove(Int32Vector2 position)
        {
            _elements.Remove(position);
        }

        public void RemoveAll()
        {
            _elements.Clear();
        }

        public bool InRange(Int32Vector2 position)
        {
            return _elements.ContainsKey(position);
        }
    }
}
