/*
 * Shakes the camera in response to shockwaves emitted on the board. Each emitted shockwave becomes
 * a ShockwaveReaction whose strength depends on the player's distance from it. FixedUpdate ages
 * the reactions, drops spent ones and recomputes a random rotation offset and position offset from
 * their summed strength; Apply adds the current offsets to the camera data. The constructor
 * subscribes to the static ShockwaveEmitted event, so Dispose has to be called to release the
 * module.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.ModularCamera;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class CameraBoomShaker : ICameraModule, IFixedUpdatableCameraModule, IDisposableCameraModule
    {
        #region Internals
        /// <summary>
        /// Upper limit applied to both summed strengths before they scale the offsets.
        /// </summary>
        private const float MaxStrength = 24;
        /// <summary>
        /// Shaking runs only while the total strength, or the strength of Hit shockwaves alone,
        /// exceeds this value.
        /// </summary>
        private const float StrengthActivationThreshold = 0.24f;
        private const float MinStrength = 0.1f;

        private IList<ShockwaveReaction> _reactions;

        private float _theta = 0;
        private float _rotOffset;
        private Vector2 _posOffset;
        #endregion

        public CameraBoomShaker()
        {
            _reactions = new List<ShockwaveReaction>(128);

            ShockwaveEventAggregator.ShockwaveEmitted += ShockwaveEventAggregator_ShockwaveEmitted;
        }

        #region ICameraModule
        public void Apply(CameraData cameraData)
        {
            // Offsets are recomputed only in FixedUpdate, so every Apply between two fixed steps
            // adds the same values.
            cameraData.Rotation += _rotOffset;
            cameraData.Position += _posOffset;
        }
        #endregion

        #region IFixedUpdatableCameraModule
        public void FixedUpdate()
        {
            Refresh(Time.fixedDeltaTime);
        }
        #endregion

        #region IDisposableCameraModule
        public void Dispose()
        {
            ShockwaveEventAggregator.ShockwaveEmitted -= ShockwaveEventAggregator_ShockwaveEmitted;
        }
        #endregion

        #region Internals
        private void Refresh(float deltaTime)
        {
            // Each reaction is updated and copied into a fresh list, which keeps only those still
            // above Mathf.Epsilon after this step.
            List<ShockwaveReaction> cleanedReactions = new List<ShockwaveReaction>();

            for (int i = 0; i < _reactions.Count; i++)
            {
                ShockwaveReaction reaction = _reactions[i];
                reaction.Update(deltaTime);

                if (reaction.Strength > Mathf.Epsilon)
                    cleanedReactions.Add(reaction);
            }

            _reactions = cleanedReactions;

            if (_reactions.Count == 0)
                return;

            float totalStrength = 0.0f;
            float hitStrength = 0.0f;

            for (int i = 0; i < _reactions.Count; i++)
            {
                ShockwaveReaction reaction = _reactions[i];

                totalStrength += reaction.Strength;
                if (reaction.ShockwaveType == ShockwaveType.Hit)
                    hitStrength += reaction.Strength;
            }

            // Example: a Hit reaction of 2 and another reaction of 3 give a total of 5 and a hit
            // strength of 2. The rotation offset is then a random value in [-3.2, 3.2], and the
            // position offset lies within a radius of 0.45. With no Hit reactions, the rotation
            // offset is zero.
            if (totalStrength > StrengthActivationThreshold || hitStrength > StrengthActivationThreshold)
            {
                totalStrength = Mathf.Clamp(totalStrength, 0.0f, MaxStrength);
                hitStrength = Mathf.Clamp(hitStrength, 0.0f, MaxStrength);

                _theta += 1;
                _rotOffset = Random.Range(-1.0f, 1.0f) * hitStrength * 1.6f;
                _posOffset = Random.insideUnitCircle * totalStrength * 0.09f;
            }
            else
            {
                // Below the threshold both offsets are zeroed, so Apply adds nothing.
                _rotOffset = 0;
                _posOffset = Vector2.zero;
            }
        }
        #endregion

        #region Underlings
        private void ShockwaveEventAggregator_ShockwaveEmitted(object sender, EventArgs<Shockwave> e)
        {
            // The reaction's strength is fixed at creation from the player's position at that
            // moment. Negligible reactions are never stored.
            ShockwaveReaction reaction = new ShockwaveReaction(e.Data);

            if (reaction.Strength > Mathf.Epsilon)
                _reactions.Add(reaction);
        }
        #endregion
    }
}
