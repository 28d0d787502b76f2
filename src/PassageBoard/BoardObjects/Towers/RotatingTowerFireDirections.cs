/*
 * Records which of four relative directions (forward, left, backward, right) a tower fires into,
 * as set by a fire direction mode or by a subclass. DirectionIsActive turns the tower's facing and
 * a direction index into a relative offset, and ContainsBaseDirectionIndex wraps that offset and
 * looks it up in the flag array.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    public class RotatingTowerFireDirections {
        /// <summary>
        /// Indexed 0 forward, 1 left, 2 backward, 3 right, in the order Initialize stores them.
        /// </summary>
        private bool[] _fireDirections;

        public RotatingTowerFireDirections() {
            Initialize(false, false, false, false);
        }

        public RotatingTowerFireDirections(RotatingTowerFireDirectionMode fireDirectionMode) {
            switch (fireDirectionMode) {
            case RotatingTowerFireDirectionMode.Single:
                Initialize(true, false, false, false);
                break;
            case RotatingTowerFireDirectionMode.Oposite:
                Initialize(true, false, true, false);
                break;
            case RotatingTowerFireDirectionMode.All:
                Initialize(true, true, true, true);
                break;
            default:
                // Modes other than the three listed throw here rather than leaving the array
                // unset.
                throw new InvalidOperationException("Fire direction mode is invalid.");
            }
        }

        protected RotatingTowerFireDirections(bool forward, bool left, bool backward, bool right) {
            Initialize(forward, left, backward, right);
        }

        public bool DirectionIsActive(IFacingDirection towerFacingDirection, int directionIndex) {
            // The facing value is halved and then the queried index is subtracted, e.g. facing
            // value 4 with index 2 gives 0, which is the forward flag.
            return ContainsBaseDirectionIndex(towerFacingDirection.GetValueAsDirectionIndex() / 2 - directionIndex);
        }

        public bool ContainsBaseDirectionIndex(int baseDirectionIndex) {
            // Wraps the offset by the length of Int32Vector2.BaseDirections before it indexes the
            // four-entry array.
            baseDirectionIndex = Passage.Assets.Scripts.Mathematics.Math1D.IndexModulo(baseDirectionIndex,
                                                                                       Int32Vector2.BaseDirections
                                                                                                   .Length);
            return _fireDirections[baseDirectionIndex];
        }

        protected void Initialize(bool forward, bool left, bool backward, bool right) {
            _fireDirections = new[] { forward, left, backward, right };
        }
    }
}
