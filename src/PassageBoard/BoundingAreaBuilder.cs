namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Grows the smallest cell rectangle that holds every added position. With nothing added the
    /// area is the single cell (0, 0).
    /// </summary>
    public class BoundingAreaBuilder
    {
        private bool _isEmpty = true;
        private int _xMin;
        private int _xMax;
        private int _yMin;
        private int _yMax;

        public void Add(Int32Vector2 position)
        {
            if (_isEmpty)
            {
                _xMin = _xMax = position.X;
                _yMin = _yMax = position.Y;
                _isEmpty = false;
                return;
            }

            if (position.X < _xMin) _xMin = position.X;
            if (position.X > _xMax) _xMax = position.X;
            if (position.Y < _yMin) _yMin = position.Y;
            if (position.Y > _yMax) _yMax = position.Y;
        }

        public Int32RectArea GetArea()
        {
            return new Int32RectArea(_xMin, _xMax, _yMin, _yMax);
        }
    }
}
