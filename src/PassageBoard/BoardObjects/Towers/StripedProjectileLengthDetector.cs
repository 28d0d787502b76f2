/*
 * Finds how many board cells a straight projectile from a source cell can extend along the
 * source's facing direction. GetInitialLength stops only at walls. GetActualLength first picks the
 * blocking triggered object nearest the source, predicts the board cell it occupies or is
 * entering, and stops at whichever comes first, that cell or a wall. Both walks are capped at
 * LengthCalculationStepLimit steps.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using UnityEngine;
using BW = Passage.Assets.Scripts.PassageBoard.BW;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    /// <summary>
    /// Class StripedProjectileLengthDetector.
    /// </summary>
    public class StripedProjectileLengthDetector {
        #region Constants

        /// <summary>
        /// The loops stop when the count reaches this value, so neither length ever exceeds 100,
        /// even with no wall in the path.
        /// </summary>
        private const int LengthCalculationStepLimit = 100;

        #endregion

        #region Local Variables

        private Vector2 _sourcePosition;
        private Int32Vector2 _sourceBoardPosition;
        private IFacingDirection _sourceFacingDirection;
        private TriggeredGameObjectHandler _triggeredGameObjectHandler;
        /// <summary>
        /// Optional extra test that a triggered object must pass to block; null adds no condition.
        /// </summary>
        private System.Func<IGroupingProperties, bool> _additionalBlockingGroupingPropertyFilter;

        #endregion

        #region Constructors

        public StripedProjectileLengthDetector(Vector2 sourcePosition, Int32Vector2 sourceBoardPosition,
                                               IFacingDirection sourceFacingDirection,
                                               TriggeredGameObjectHandler triggeredGameObjectHandler,
                                               System.Func<IGroupingProperties, bool>
                                                       additionalBlockingGroupingPropertyFilter) {
            _sourcePosition = sourcePosition;
            _sourceBoardPosition = sourceBoardPosition;
            _sourceFacingDirection = sourceFacingDirection;
            _triggeredGameObjectHandler = triggeredGameObjectHandler;
            _additionalBlockingGroupingPropertyFilter = additionalBlockingGroupingPropertyFilter;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Uses the nearest blocking object, or null when none blocks, in which case only walls
        /// limit the length.
        /// </summary>
        public int GetActualLength() {
            return GetActualLength(NearestTriggeredGameObject());
        }

        public int GetInitialLength() {
            var position = _sourceBoardPosition;
            var direction = _sourceFacingDirection.GetValueAsInt32Vector2();
            return GetLengthToNearestWall(position, direction);
        }
        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Counts the free cells before the first wall, starting with the cell next to the source.
        /// With a wall two cells ahead, the first pass checks cell +1 (count 0) and the second
        /// finds the wall at +2, returning 1.
        /// </summary>
        protected int GetLengthToNearestWall(Int32Vector2 bPosition, Int32Vector2 bDirection) {
            var result = -1;
            var hasWall = false;

            do {
                result++;
                bPosition += bDirection;
                hasWall = PassageBoardInfo.Current.HasWallAt(bPosition);
            } while (!hasWall
                     && result < LengthCalculationStepLimit);

            return result;
        }

        protected int GetActualLength(ITriggeredGameObject triggeredGameObject) {
            var position = _sourceBoardPosition;
            var direction = _sourceFacingDirection.GetValueAsInt32Vector2();
            // A null object leaves the target position empty, so the walk below stops only at
            // walls or the step cap.
            var triggeredGameObjectTargetPosition = triggeredGameObject!=null
                                                            ? GetTriggeredGameObjectTargetPosition(triggeredGameObject.GameObject)
                                                            : null;

            // An object predicted to be in the source's own cell leaves no room, so the length is
            // 0.
            if (triggeredGameObjectTargetPosition.HasValue
                && triggeredGameObjectTargetPosition.Value == position) {
                return 0;
            }

            var result = -1;
            var hasWall = false;
            var hasTarget = false;

            do {
                result++;
                position += direction;
                hasWall = PassageBoardInfo.Current.HasWallAt(position);
                // A target cell stops the walk the same way a wall does, so an object three cells
                // ahead gives 2.
                hasTarget = triggeredGameObjectTargetPosition.HasValue
                            && triggeredGameObjectTargetPosition.Value == position;
            } while (!hasWall
                     && !hasTarget
                     && result < LengthCalculationStepLimit);

            return result;
        }

        /// <summary>
        /// Picks the blocking object with the smallest squared world distance from the source. The
        /// distance -1 marks "nothing chosen yet", so the first blocking object is always taken,
        /// later ones only if strictly closer, and ties keep the earlier one.
        /// </summary>
        protected ITriggeredGameObject NearestTriggeredGameObject() {
            var result = (ITriggeredGameObject)null;
            var distance = -1f;

            var triggeredGameObjects = _triggeredGameObjectHandler.TriggeredGameObjects;
            while (triggeredGameObjects.MoveNext()) {
                var triggeredGameObject = triggeredGameObjects.Current;
                var isBlocking = TriggeredGameObjectIsBlocking(triggeredGameObject);

                if (!isBlocking) continue;

                // Squared distance keeps the same ordering as real distance without a square root.
                var nextDistance = ((Vector2)triggeredGameObject.GameObject.transform.position - _sourcePosition).sqrMagnitude;

                if ((nextDistance >= distance)
                    && (distance >= 0f)) continue;

                distance = nextDistance;
                result = triggeredGameObject;
            }

            return result;
        }

        /// <summary>
        /// An object blocks only when it is solid, is not a door, has no pushable property with
        /// InHole set, is not a creature, and passes the optional extra filter. A null object never
        /// blocks.
        /// </summary>
        protected bool TriggeredGameObjectIsBlocking(ITriggeredGameObject triggeredGameObject) {
            if (triggeredGameObject == null) {
                return false;
            }

            var groupingProperties = GroupingPropertiesResolver.Instance.Resolve(triggeredGameObject);
            var isBlocking = groupingProperties.Has<SolidGroupingProperty>()
                             && !groupingProperties.Has<DoorGroupingProperty>()
                             && !groupingProperties.Has<PushableGroupingProperty>(pgp => pgp.InHole)
                             && !groupingProperties.Has<CreatureGroupingProperty>()
                             && (_additionalBlockingGroupingPropertyFilter == null ||
                                 _additionalBlockingGroupingPropertyFilter(groupingProperties));

            return isBlocking;
        }

        /// <summary>
        /// Starts from the object's current board cell and moves it one cell ahead when the object
        /// is moving along the projectile's axis and has already passed its snapped position.
        /// </summary>
        protected Int32Vector2? GetTriggeredGameObjectTargetPosition(GameObject triggeredGameObject) {
            if (triggeredGameObject == null) {
                return null;
            }

            // Get next element position

            var pushableTriggeredGameObject = BW.WorldPositionToBoardPosition(triggeredGameObject.transform.position);

            var movingTriggeredGameObjectBehavior = triggeredGameObject.GetComponent<MovingBoardObjectBehavior>();

            if (movingTriggeredGameObjectBehavior != null
                && movingTriggeredGameObjectBehavior.IsInMovingState) {
                var alignment = Vector2.Dot(movingTriggeredGameObjectBehavior.MovingDirection,
                                            _sourceFacingDirection.Value);
                var distance = 10f;

                // A squared dot product above epsilon means the motion has a component along the
                // facing axis, in either sense. Motion at right angles to the projectile leaves
                // the cell unchanged.
                var isHorizontal = alignment * alignment > Mathf.Epsilon;

                if (isHorizontal) {
                    var lastPosition = (Vector2)triggeredGameObject.transform.position;
                    var currentPosition = BW.SnapWorldPosition(triggeredGameObject.transform.position);

                    // Compares the raw and snapped positions against a point 10 units ahead. If
                    // the snapped point is farther from it, the object has moved past its snapped
                    // position in its direction of travel, e.g. moving right while lying right of
                    // that position, so its next cell is used.
                    var nextPosition = lastPosition + movingTriggeredGameObjectBehavior.MovingDirection*distance;
                    var lastDistance = (lastPosition - nextPosition).sqrMagnitude;
                    var currentDistance = (currentPosition - nextPosition).sqrMagnitude;

                    if (currentDistance > lastDistance) {
                        pushableTriggeredGameObject += Int32Vector2.FromVector2(movingTriggeredGameObjectBehavior.MovingDirection);
                    }
                }
            }

            return pushableTriggeredGameObject;
        }

        #endregion
    }
}
