/*
 * Answers, for one contact with a board object's grouping properties, whether the player should
 * die, collect, be blocked, push, exit, teleport or bump a closed door. Some answers also write
 * side results into the shared PlayerInternalStateData, such as death type, attempts to lose and
 * closed-door portal info. Callers read those fields after calling the matching query.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerGroupingPropertiesInteractionAnalyser
    {
        readonly PlayerBoardObjectBehavior _boardObjectBehavior;
        readonly PlayerInternalStateData _internalStateData;

        public PlayerGroupingPropertiesInteractionAnalyser(PlayerBoardObjectBehavior boardObjectBehavior, PlayerInternalStateData internalStateData)
        {
            _boardObjectBehavior = boardObjectBehavior;
            _internalStateData = internalStateData;
        }

        /// <summary>
        /// Delegates the decision to AliveSolidDeathDetector. Whenever the detector invokes the
        /// callbacks, they record the death type and the damage value into the shared state.
        /// </summary>
        public bool NeedsToDie
            (IGroupingProperties groupingProperties, 
             TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            return AliveSolidDeathDetector.PlayerNeedsToDie
                (_boardObjectBehavior.gameObject, _boardObjectBehavior.Position, groupingProperties, triggeredGameObjectLifeState,
                 dtgp => {
                     _internalStateData.DeathType = dtgp.DeathType;
                 },
                 dntgp => {
                     SetEnergyToLostByDeath(dntgp.DamageValue);
                 });
        }

        /// <summary>
        /// Only contacts in the Updated life state can lead to a collect.
        /// </summary>
        public bool NeedsToCollect(IGroupingProperties groupingProperties, TriggeredGameObjectLifeState triggeredGameObjectLifeState)
        {
            return triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Updated && 
                groupingProperties.Has<CollectableGroupingProperty>();
        }

        public bool NeedsToClosedDoorTry(IGroupingProperties groupingProperties)
        {
            PortalBoardObjectType? tmpPortalId = null;
            bool tmpIsPortal = false;

            // The locals start as false and null, and both are always written back. A contact with
            // no matching closed door therefore resets the stored portal info.
            bool value = groupingProperties.Has<DoorGroupingProperty>(
                dgp => !dgp.IsOpen,
                dgp => {
                    tmpIsPortal = dgp.IsPortal;
                    tmpPortalId = dgp.PortalId;
                });

            _internalStateData.EnterClosedDoorTryIsPortal = tmpIsPortal;
            _internalStateData.EnterClosedDoorTryPortalId = tmpPortalId;
            return value;
        }

        public bool NeedsToExit(IGroupingProperties groupingProperties)
        {
            return groupingProperties.Has<DoorGroupingProperty>(
                dgp => dgp.IsExit && dgp.IsOpen);
        }

        public bool NeedsToTeleport(IGroupingProperties groupingProperties)
        {
            return groupingProperties.Has<DoorGroupingProperty>(
                dgp => dgp.IsPortal && dgp.IsOpen);
        }

        public bool NeedsToPush(IGroupingProperties groupingProperties)
        {
            return groupingProperties.Has<PushableGroupingProperty>(
                pgp => !pgp.InHole);
        }

        /// <summary>
        /// A solid object blocks unless it is also an open door, a pushable already in a hole, or a
        /// creature. For example, solid plus a closed door blocks, while solid plus an open door
        /// does not.
        /// </summary>
        public bool NeedsToBlock(IGroupingProperties groupingProperties)
        {
            return groupingProperties.Has<SolidGroupingProperty>() &&
                !groupingProperties.Has<DoorGroupingProperty>(dgp => dgp.IsOpen) &&
                !groupingProperties.Has<PushableGroupingProperty>(pgp => pgp.InHole) &&
                !groupingProperties.Has<CreatureGroupingProperty>();
        }

        /// <summary>
        /// Damage is recorded only until SetForDeath becomes true. From then on the stored value is
        /// kept.
        /// </summary>
        void SetEnergyToLostByDeath(int damageValue)
        {
            if (_internalStateData.SetForDeath == false) {
                _internalStateData.AttemptsToLostByDeath = damageValue;
            }
        }
    }
}
