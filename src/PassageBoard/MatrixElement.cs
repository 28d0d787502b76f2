/*
 * Pairs a grid position with a value in an immutable struct; both fields are set only in the
 * constructor and exposed through read-only properties.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public struct MatrixElement<T>
    {
        private readonly Int32Vector2 _position;
        private readonly T _value;

        public MatrixElement(Int32Vector2 position, T value)
        {
            _position = position;
            _value = value;
        }

        public Int32Vector2 Position
        {
            get { return _position; }
        }

        public T Value
        {
            get { return _value; }
        }
    }
}
