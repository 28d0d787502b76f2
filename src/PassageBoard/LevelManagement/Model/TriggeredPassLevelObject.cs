/*
 * Upgradable pass record that also stores a separate trigger position. Equality adds
 * TriggerPosition to the base check, and the hash mixes it in.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class TriggeredPassLevelObject : UpgradableLevelObject
    {
        public Int32Vector2 TriggerPosition
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is TriggeredPassLevelObject))
            {
                return false;
            }

            var triggeredPassLevelObject = (TriggeredPassLevelObject) obj;

            // Uses Int32Vector2's == operator rather than Equals.
            return base.Equals(obj)
                   && TriggerPosition == triggeredPassLevelObject.TriggerPosition;
        }

        public override int GetHashCode()
        {
            int baseHashCode = base.GetHashCode();

            return new {baseHashCode, TriggerPosition}.GetHashCode();
        }
    }
}
