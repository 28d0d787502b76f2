/*
 * Data types for push-arrow cues. A setup value gives one arrow its checkpoints, and a
 * configuration value names the GameObject that arrow follows. NonBlockingPushCueConfiguration
 * carries the configuration values for one cue.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    public class NonBlockingPushCueConfiguration
    {
        public bool Enabled { get; set; }
        public NonBlockingPushCueConfigurationValue[] Values { get; set; }

        public void Enable(NonBlockingPushCueConfigurationValue[] values)
        {
            Enabled = true;
            Values = values;
        }

        public void Disable()
        {
            Enabled = false;
            // Values are nulled so that a later cue without push values leaves the current arrows
            // unchanged in SetPushCue.
            Values = null;
        }
    }

    public class NonBlockingPushCueConfigurationValue
    {
        public GameObject Pushable { get; set; }

        /// <summary>
        /// Returns the same instance so the call can be chained.
        /// </summary>
        public NonBlockingPushCueConfigurationValue WithData(GameObject pushable)
        {
            Pushable = pushable;

            return this;
        }
    }

    public class NonBlockingPushCueSetupValue
    {
        public Vector2[] Checkpoints { get; set; }

        public NonBlockingPushCueSetupValue WithData(Vector2[] checkpoints)
        {
            Checkpoints = checkpoints;
            return this;
        }
    }
}
