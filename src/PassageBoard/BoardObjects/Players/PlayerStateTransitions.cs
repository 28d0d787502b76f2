namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
	/// <summary>
	/// Guards for the player state machine, all read from the shared internal state data; none of
	/// them changes it.
	/// </summary>
	public class PlayerStateTransitions
	{
		private readonly PlayerInternalStateData _internalStateData;

		public PlayerStateTransitions(PlayerInternalStateData internalStateData)
		{
			_internalStateData = internalStateData;
		}

		public bool CanSwitchFromAnyMovementStateToIdle()
		{
			// Leaving any movement state for Idle waits until the current physical move has
			// finished.
			return !_internalStateData.MovementInProgress;
		}

		public bool CanSwitchFromIdleToDead()
		{
			return _internalStateData.SetForDeath;
		}

		public bool CanSwitchFromIdleToWalking()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Walk);
		}

		public bool CanSwitchFromWalkingToWalking()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Walk);
		}

		public bool CanSwitchFromWalkingToPushing()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Push);
		}

		public bool CanSwitchFromWalkingToPushingTry()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.PushTry);
		}

		public bool CanSwitchFromWalkingToEnterTeleportation()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Teleport);
		}

		public bool CanSwitchFromWalkingToEnterExit()
		{
			// There is no need to go out from exit through the "any" move. Exit should have been handled before by calling CanSwitchFromIdleToAnyMovingWay.
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Exit);
		}

		public bool CanSwitchFromWalkingToEnterClosedDoorTry()
		{
			// There is no need to go out from closed door try through the "any" move. Closed door try should have been handled before by calling CanSwitchFromIdleToAnyMovingWay.
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.ClosedDoorTry);
		}

		public bool CanSwitchFromIdleToPushing()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Push);
		}

		public bool CanSwitchFromPushingToWalking()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Walk);
		}

		public bool CanSwitchFromPushingToPushing()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Push);
		}

		public bool CanSwitchFromPushingToPushingTry()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.PushTry);
		}

		public bool CanSwitchFromPushingToEnterTeleportation()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Teleport);
		}

		public bool CanSwitchFromPushingToEnterExit()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Exit);
		}

		public bool CanSwitchFromPushingToEnterClosedDoorTry()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.ClosedDoorTry);
		}

		public bool CanSwitchFromIdleToPushingTry()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.PushTry);
		}

		/// <summary>
		/// Uses the Idle check, which ignores MovementInProgress, so leaving pushing try depends
		/// only on the requested movement type.
		/// </summary>
		public bool CanSwitchFromPushingTryToWalking()
		{
			// we must call CanSwitchFromIdleToAnyMovingWay here because we can only go out from pushing try to walking after the explicit move (only through that move can we call BeginPush and switch to idle)
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Walk);
		}

		public bool CanSwitchFromPushingTryToPushing()
		{
			// Same Idle-style check as for walking: only the movement type is compared.
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Push);
		}

		public bool CanSwitchFromPushingTryToEnterTeleportation()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Teleport);
		}

		public bool CanSwitchFromPushingTryToEnterExit()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.Exit);
		}

		public bool CanSwitchFromPushingTryToEnterClosedDoorTry()
		{
			return CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType.ClosedDoorTry);
		}

		public bool CanSwitchFromIdleToEnterTeleportation()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Teleport);
		}

		public bool CanSwitchFromEnterTeleporationToMoveTeleportation()
		{
			return _internalStateData.EnterTeleportationEnded;
		}

		public bool CanSwitchFromMoveTeleportationToExitTeleportation()
		{
			return _internalStateData.MoveTeleportationEnded;
		}

		/// <summary>
		/// Exiting one portal straight into another takes priority over returning to Idle only if
		/// the state machine checks this guard first.
		/// </summary>
		public bool CanSwitchFromExitTeleportationToEnterTeleportation()
		{
			return _internalStateData.NeedsToExitPortalByEnteringIntoAnotherPortal;
		}

		public bool CanSwitchFromExitTeleportationToMoveTeleportation()
		{
			return _internalStateData.NeedsToTeleportBack;
		}

		public bool CanSwitchFromExitTeleportationToIdle()
		{
			return _internalStateData.ExitTeleportationEnded;
		}

		public bool CanSwitchFromIdleToEnterExit()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.Exit);
		}

		public bool CanSwitchFromEnterExitToStop()
		{
			return _internalStateData.EnterExitEnded;
		}

		public bool CanSwitchFromIdleToEnterClosedDoorTry()
		{
			return CanSwitchFromIdleToAnyMovingWay(PlayerMovementType.ClosedDoorTry);
		}

		public bool CanSwitchFromIdleToShooting()
		{
			// Shooting needs both an enabled request and a finished load; a request while loading
			// waits.
			return _internalStateData.ShootRequest.Enabled && _internalStateData.Shooting.IsLoaded;
		}

		public bool CanSwitchFromShootingToIdle()
		{
			// Stays in shooting until the request is disabled, regardless of load state.
			return !_internalStateData.ShootRequest.Enabled;
		}

		/// <summary>
		/// Leaving Idle needs only a matching movement type, since Idle itself drives the movement.
		/// </summary>
		public bool CanSwitchFromIdleToAnyMovingWay(PlayerMovementType targetPlayerMovementType)
		{
			// The state movement type must be set even in case of EnterExit because Idle state is responsible for physical movement and animation control.
			return
				_internalStateData.MovementType == targetPlayerMovementType;
		}

		/// <summary>
		/// Chaining from one moving state to another also requires that the current move has ended.
		/// </summary>
		public bool CanSwitchFromAnyMovingWayToAnyMovingWay(PlayerMovementType targetPlayerMovementType)
		{
			return
				!_internalStateData.MovementInProgress && _internalStateData.MovementType == targetPlayerMovementType;
		}
	}
}
