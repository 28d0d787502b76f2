/*
 * Upgradable rotating-tower record holding four integer settings. Two instances are equal only
 * when the upgradable base fields and all four settings match. The hash mixes the base hash with
 * the same four values, so equal objects hash alike.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class RotatingTowerLevelObject : UpgradableLevelObject
    {
        public int Delay
        {
            get;
            set;
        }

        public int InActiveTime
        {
            get;
            set;
        }

        public int ActiveTime
        {
            get;
            set;
        }

        public int RotationDirection
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is RotatingTowerLevelObject))
            {
                return false;
            }

            var projectileTowerLevelObject = (RotatingTowerLevelObject) obj;

            // RotationDirection is compared as a plain int, and no range is enforced here.
            return base.Equals(obj)
                   && Delay == projectileTowerLevelObject.Delay
                   && InActiveTime == projectileTowerLevelObject.InActiveTime
                   && ActiveTime == projectileTowerLevelObject.ActiveTime
                   && RotationDirection == projectileTowerLevelObject.RotationDirection;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new {baseHashCode, Delay, InActiveTime, ActiveTime, RotationDirection}.GetHashCode();
        }
    }
}
