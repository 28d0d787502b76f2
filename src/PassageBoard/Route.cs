/*
 * Holds a patrol route of axis-aligned points and walks it by index. Set validates the points,
 * chooses cyclic mode when the first and last points match and bounded mode otherwise, and removes
 * redundant points. MoveNext advances the current and next indices, Revert flips them, and
 * SetCurrentStepByPosition places them on the segment containing a position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class Route
    {
        /// <summary>
        /// None is the default until DetectMoveMode runs, and MoveNext does nothing in it.
        /// </summary>
        private enum MoveMode
        {
            None,
            Cyclic,
            Bounded
        }

        #region Fields/Properties

        /// <summary>
        /// Keeps the array as passed to Set, while _routeVector is the array used for stepping,
        /// replaced during normalization.
        /// </summary>
        public Vector2[] OriginalRouteVector { get; private set; }
        private Vector2[] _routeVector;
        private MoveMode _moveMode;
        /// <summary>
        /// +1 walks forward through the indices and -1 backward; after Set, only Revert changes it.
        /// </summary>
        private int _direction;
        private int _currentStepIx;
        private int _nextStepIx;

        public bool Defined
        {
            get { return _routeVector != null && _routeVector.Length > 1; }
        }

        #endregion

        #region Public

        public void Set(Vector2[] route)
        {            
            OriginalRouteVector = route;
            _routeVector = route;

            // Null or single-point routes return here without resetting direction or indices.
            if (!Defined)
            {
                return;
            }

            try
            {
                Validate();
                DetectMoveMode();
                Normalize();
            }
            catch (Exception ex)
            {
                // A failed check logs the exception and clears the route, leaving Defined false.
                Debug.LogException(ex);
                _routeVector = null;
                _routeVector = null;
            }
            
            _direction = 1;
            _currentStepIx = 0;
            // Computed after normalization, which can shrink the route: [(0,0),(0,0)] is cyclic,
            // loses its closing point and keeps one point, so both indices are 0.
            _nextStepIx = _routeVector != null && _routeVector.Length > 1 ? 1 : 0;
        }

        public void SetCurrentStepByPosition(Vector2 position)
        {
            // Segments are tried in order, including the closing one from the last point back to
            // the first; the first segment for which BW.IsBetween holds sets both indices.
            for (var ix = 0; ix < _routeVector.Length; ix++)
            {
                var nextStepIx = ix + 1;
                if (nextStepIx == _routeVector.Length)
                {
                    nextStepIx = 0; //Cyclic mode
                }

                var step = _routeVector[ix];
                var nextStep = _routeVector[nextStepIx];

                if (BW.IsBetween(step, nextStep, position))
                {
                    _currentStepIx = ix;
                    _nextStepIx = nextStepIx;

                    // Standing exactly on the segment's end point advances once, so the next
                    // target lies beyond the current position.
                    if (position == nextStep)
                    {
                        MoveNext();
                    }

                    return;
                }
            }

            throw new ArgumentException("Given position doesn't belong to route vector.");
        }

        public Vector2 GetCurrentStep()
        {
            return _routeVector[_currentStepIx];
        }

        public Vector2 GetNextStep()
        {
            return _routeVector[_nextStepIx];
        }

        public void Revert()
        {
            _direction *= -1;
            // The indices are exchanged through Math1D.Swap, so the walk heads back toward the
            // point it just left.
            Math1D.Swap(ref _currentStepIx, ref _nextStepIx);
        }

        public void MoveNext() 
        {
            switch (_moveMode)
            {
                case MoveMode.Bounded:
                    MoveNextBounded();
                    break;
                case MoveMode.Cyclic:
                    MoveNextByCyclic();
                    break;
            }
        }

        #endregion

        #region Private

        private void MoveNextBounded()
        {
            var nextCurrStepIx = _currentStepIx + _direction;
            var nextNextStepIx = _nextStepIx + _direction;

            // With 3 points, direction 1 and indices 1 and 2, the next index would be 3, so Revert
            // sets direction -1 with indices 2 and 1.
            if (nextNextStepIx < _routeVector.Length && nextNextStepIx >= 0)
            {
                _currentStepIx = nextCurrStepIx;
                _nextStepIx = nextNextStepIx;
            }
            else
            {
                Revert();
            }
        }

        private void MoveNextByCyclic()
        {
            _currentStepIx += _direction;
            _nextStepIx += _direction;

            // With 4 points and direction 1, indices 3 and 0 step to 4 and 1 before
            // Math1D.IndexModulo brings them back into range.
            _currentStepIx = Math1D.IndexModulo(_currentStepIx, _routeVector.Length);
            _nextStepIx = Math1D.IndexModulo(_nextStepIx, _routeVector.Length);
        }

        /// <summary>
        /// Each pair of neighbouring points must share x or y: (0,0) to (0,3) passes, while (0,0)
        /// to (2,3) throws.
        /// </summary>
        private void Validate()
        {
            //are all route's points makes a nice perpendicular route
            for (var ix = 1; ix < _routeVector.Length; ix++)
            {
                var lastIx = ix - 1;
                var prev = _routeVector[lastIx];
                var curr = _routeVector[ix];

                if (prev.x != curr.x &&
                    prev.y != curr.y)
                {
                    throw new Exception("Route is not continuous (only perpendicular turns are allowed).");
                }
            }
        }

        private void DetectMoveMode()
        {
            var lastIx = _routeVector.Length - 1;
            if (_routeVector[0] == _routeVector[lastIx])
            {
                _moveMode = MoveMode.Cyclic;
            }
            else
            {
                _moveMode = MoveMode.Bounded;
            }
        }

        private void Normalize()
        {
            NormalizeLastPoint();
            NormalizeFindingStraightLines();
        }

        private void NormalizeLastPoint()
        {
            if (_moveMode == MoveMode.Cyclic)
            {
                // Drops the repeated closing point, since cyclic stepping wraps from the last
                // index to 0 by itself.
                Array.Resize(ref _routeVector, _routeVector.Length - 1);
            }
        }

        private void NormalizeFindingStraightLines()
        {
            var newRoute = new List<Vector2>();

            // prev starts as the last point so a cyclic route can drop its first point when it
            // lies straight between its neighbours; bounded routes always keep index 0.
            var prev = _routeVector[_routeVector.Length - 1];

            for (var ix = 0; ; ix++)
            {
                int nextIx = ix + 1;
                Vector2 curr = _routeVector[ix];

                if (nextIx == _routeVector.Length)
                {
                    // The last point is always kept for bounded routes; a cyclic route drops it
                    // when it lies straight between the last kept point and the first point.
                    if (
                        _moveMode == MoveMode.Bounded
                        || (_moveMode == MoveMode.Cyclic && !OrderedInLine(prev, curr, _routeVector[0]))
                        )
                    {
                        newRoute.Add(curr);
                    }

                    break;
                }

                Vector2 next = _routeVector[nextIx];

                // A point lying straight between the last kept point and the next one is skipped,
                // and prev stays put: bounded [(0,0),(0,1),(0,3),(2,3)] becomes
                // [(0,0),(0,3),(2,3)].
                if (
                    ((_moveMode == MoveMode.Bounded && ix > 0) || _moveMode == MoveMode.Cyclic)
                    && OrderedInLine(prev, curr, next)
                    )
                {
                    continue;
                }

                newRoute.Add(curr);
                prev = curr;
            }

            _routeVector = newRoute.ToArray();
        }

        /// <summary>
        /// True only when the three points share x or y and curr lies strictly between the others:
        /// (0,0),(0,1),(0,3) gives 1 × 2 &gt; 0, while (0,0),(0,3),(0,1) gives 3 × -2 &lt; 0, so
        /// turn-back points are kept.
        /// </summary>
        private bool OrderedInLine(Vector2 prev, Vector2 curr, Vector2 next)
        {
            return
                curr.x == prev.x && curr.x == next.x && (curr.y - prev.y) * (next.y - curr.y) > 0
                || curr.y == prev.y && curr.y == next.y && (curr.x - prev.x) * (next.x - curr.x) > 0
                ;
        }

        #endregion
    }
}
