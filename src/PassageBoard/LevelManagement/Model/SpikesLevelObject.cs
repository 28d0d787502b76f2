/*
 * Upgradable spikes record holding three integer timing values. Equality requires the upgradable
 * base fields and all three values to match. The hash combines the base hash with the same three
 * values.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class SpikesLevelObject : UpgradableLevelObject
    {
        public int DelayInSeconds
        {
            get;
            set;
        }

        public int InActiveTimeInSeconds
        {
            get;
            set;
        }

        public int ActiveTimeInSeconds
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is SpikesLevelObject))
            {
                return false;
            }

            var spikesLevelObject = (SpikesLevelObject) obj;

            // Values are compared exactly, with no unit conversion or range check here.
            return base.Equals(obj)
                   && DelayInSeconds == spikesLevelObject.DelayInSeconds
                   && InActiveTimeInSeconds == spikesLevelObject.InActiveTimeInSeconds
                   && ActiveTimeInSeconds == spikesLevelObject.ActiveTimeInSeconds;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new { baseHashCode, DelayInSeconds, InActiveTimeInSeconds, ActiveTimeInSeconds }.GetHashCode();
        }
    }
}
