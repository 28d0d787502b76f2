/*
 * Mutable per-player state shared between the player logic and the interaction analyser. The move
 * and turn request objects are created once and reused through Enable/Disable. The stop and shoot
 * requests can also be replaced from outside. Change flags mark type and direction updates until a
 * consumer clears them.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerInternalStateData
    {
        public PlayerInternalStateData()
        {
            MoveRequest = new PlayerMoveRequest();
            TurnRequest = new PlayerTurnRequest();
            StopRequest = new PlayerStopRequest();
            ShootRequest = new PlayerShootRequest();
            OngoingSelfMovementData = new PlayerMovement();
            OngoingPushableMovementData = new PlayerMovement();
            Shooting = new PlayerShooting();
        }

        public PlayerMoveRequest MoveRequest { get; private set; }
        public PlayerTurnRequest TurnRequest { get; private set; }
        public PlayerStopRequest StopRequest { get; set; }
        public PlayerShootRequest ShootRequest { get; set; }

        PlayerMovementType _movementType;
        Vector2 _movementDirection;

        /// <summary>
        /// The flag is raised only on a real change, and nothing here clears it. Setting Walk twice
        /// raises it once, and it stays true until some other code sets it to false.
        /// </summary>
        public PlayerMovementType MovementType {
            get { return _movementType; }
            set {
                if (_movementType != value) {
                    _movementType = value;
                    MovementTypeChanged = true;
                }
            }
        }

        public Vector2 MovementDirection {
            get { return _movementDirection; }
            set {
                // Unity's Vector2 inequality is approximate, so a change too small to pass it
                // neither updates the value nor raises the flag.
                if (_movementDirection != value) {
                    _movementDirection = value;
                    MovementDirectionChanged = true;
                }
            }
        }

        public bool MovementTypeChanged { get; set; }
        public bool MovementDirectionChanged { get; set; }

        public bool MovementInProgress { get; set; }

        public PlayerMovement OngoingSelfMovementData { get; private set; }
        public PlayerMovement OngoingPushableMovementData { get; private set; }

        public PortalBoardObjectBehavior PositivelyCheckedPortal { get; set; }

        public bool NeedsToTeleportBack { get; set; }

        public bool NeedsToExitPortalByEnteringIntoAnotherPortal { get; set; }

        public bool EnterTeleportationEnded { get; set; }
        public bool MoveTeleportationEnded { get; set; }
        public bool ExitTeleportationEnded { get; set; }

        public bool EnterExitEnded { get; set; }

        public bool EnterClosedDoorTryIsPortal { get; set; }
        /// <summary>
        /// Null when the last closed-door check found no portal id.
        /// </summary>
        public PortalBoardObjectType? EnterClosedDoorTryPortalId { get; set; }

        public bool SetForDeath { get; set; }
        public DeathType DeathType { get; set; }
        /// <summary>
        /// Written by the analyser only while SetForDeath is false.
        /// </summary>
        public int AttemptsToLostByDeath { get; set; }

        public PlayerShooting Shooting { get; set; } 
    }
}
