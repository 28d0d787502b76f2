/*
 * Decides whether a living solid, either the player or a creature, must die on contact with
 * another object, given that object's grouping properties and life state. Both public entry points
 * funnel into NeedsToDie. The player version always passes isHovering as false and may take a
 * damage consumer, while the creature version passes no damage consumer. When the answer is true,
 * the death type and death damage properties are handed to the optional consumers.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties;
using Passage.Assets.Scripts.PassageBoard.CollisionHandling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.ReactionDetectors
{
    public static class AliveSolidDeathDetector
    {
        public static bool PlayerNeedsToDie(
            GameObject gameObject, 
            Vector2 position,
            IGroupingProperties groupingProperties,
            TriggeredGameObjectLifeState triggeredGameObjectLifeState,
            Action<DeathTypeProviderGroupingProperty> deathTypeConsumer = null,
            Action<DeathDamageProviderGroupingProperty> deathDamageConsumer = null
        )
        {
            return 
                NeedsToDie(
                    gameObject: gameObject, 
                    position: position, 
                    isHovering: false,
                    isPlayer: true, 
                    groupingProperties: groupingProperties,
                    triggeredGameObjectLifeState: triggeredGameObjectLifeState,
                    deathTypeConsumer: deathTypeConsumer,
                    deathDamageConsumer: deathDamageConsumer
                );
        }
        
        public static bool CreatureNeedsToDie(
            GameObject gameObject, 
            Vector2 position,
            bool isHovering,
            IGroupingProperties groupingProperties,
            TriggeredGameObjectLifeState triggeredGameObjectLifeState,
            Action<DeathTypeProviderGroupingProperty> deathTypeConsumer = null
        )
        {
            return 
                NeedsToDie(
                    gameObject: gameObject,
                    position: position,
                    isHovering: isHovering,
                    isPlayer: false,
                    groupingProperties: groupingProperties,
                    triggeredGameObjectLifeState: triggeredGameObjectLifeState,
                    deathTypeConsumer: deathTypeConsumer,
                    deathDamageConsumer: null
                );
        }
        
        private static bool NeedsToDie(
            GameObject gameObject, 
            Vector2 position, 
            bool isHovering,
            bool isPlayer,
            IGroupingProperties groupingProperties, 
            TriggeredGameObjectLifeState triggeredGameObjectLifeState,
            Action<DeathTypeProviderGroupingProperty> deathTypeConsumer,
            Action<DeathDamageProviderGroupingProperty> deathDamageConsumer
        )
        {
            // There are three ways to die. The first is a classic projectile, in the Removed
            // state, whose producer is some other object. The second, read through De Morgan, is
            // either a Removed creature touching the player, or an armed trap unless the victim is
            // hovering and the same properties also carry a floor hole. The third is a striped
            // projectile whose KillsAt accepts the victim's position after
            // BW.WorldPositionToBoardPosition. Example: a hovering creature over an armed trap
            // that also has a floor hole survives the trap term, while the player, never hovering,
            // dies on any armed trap.
            var globalNeedsToDie =
                (
                    triggeredGameObjectLifeState == TriggeredGameObjectLifeState.Removed
                    && groupingProperties.Has<ClassicProjectileGroupingProperty>((cpgp) => (cpgp.ProjectileProducer != gameObject))
                )
                || 
                !(
                    (
                        !isPlayer
                        || triggeredGameObjectLifeState != TriggeredGameObjectLifeState.Removed
                        || !groupingProperties.Has<CreatureGroupingProperty>()
                    )
                    && (
                        !groupingProperties.Has<TrapGroupingProperty>((tgp) => tgp.IsArmed)
                        || (isHovering && groupingProperties.Has<FloorHoleGroupingProperty>())
                    )
                )
                ||
                (
                    groupingProperties.Has<StripedProjectileGroupingProperty>((spgp) => spgp.KillsAt(BW.WorldPositionToBoardPosition(position)))
                );

            // The consumers are passed on to Has only when the result is true, so callers learn of
            // a death type or damage only for an actual death.
            if (globalNeedsToDie)
            {
                groupingProperties.Has<DeathTypeProviderGroupingProperty>(qualifier: null, consumer: deathTypeConsumer);
                groupingProperties.Has<DeathDamageProviderGroupingProperty>(qualifier: null, consumer: deathDamageConsumer);
            }

            return globalNeedsToDie;
        }
    }
}
