/*
 * Animator parameter names shared by creature animations, so every caller passes the same string
 * to the animator. Constants ending in Trigger drop that suffix in their values; for example,
 * StopTrigger is "Stop". The other values equal their constant names.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Animations
{
    public static class CreatureAnimatorParameterNames
    {
        public const string BaseDirectionIndex = "BaseDirectionIndex";
        public const string SpeedLevel = "SpeedLevel";
        public const string StopTrigger = "Stop";
        public const string ForcedStopTrigger = "ForcedStop";
        public const string WalkTrigger = "Walk";
        public const string PushTrigger = "Push";
        public const string CrouchTrigger = "Crouch";
        public const string EnterOrExitPortalTrigger = "EnterOrExitPortal";
        public const string TeleportationMode = "TeleportationMode";
        public const string FireTrigger = "Fire";
        public const string DieByDefaultTrigger = "DieByDefault";
        public const string DieByDropIntoHoleTrigger = "DieByDropIntoHole";
    }
}
