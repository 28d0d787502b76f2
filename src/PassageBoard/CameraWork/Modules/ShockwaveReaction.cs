/*
 * Tracks how strongly one shockwave is felt at the player over time. The strength is set once at
 * creation from the player's position and held in full through the shockwave's emit duration, then
 * falls linearly to zero over its damp duration.
 */
using UnityEngine;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Modules
{
    public class ShockwaveReaction
    {
        private Shockwave _shockwave;
        private float _initialStrength;

        private float _emitTime = 0;
        private float _dampTime = 0;

        public ShockwaveReaction(Shockwave shockwave)
        {
            _shockwave = shockwave;

			_initialStrength = new ShockwaveStrengthDistribution().Calculate(shockwave, PlayerBoardObjectBehavior.Current.Transform.position);

            Strength = _initialStrength;
        }

        public float Strength
        {
            get;
            private set;
        }

        public ShockwaveType ShockwaveType
        {
            get { return _shockwave.Type; }
        }

        public void Update(float deltaTime)
        {
            //Üreme
            if (_emitTime < _shockwave.EmitDuration)
            {
                _emitTime += deltaTime;
                return;
            }

            //Sönüm
            if (_dampTime < _shockwave.DampDuration)
            {
                _dampTime += deltaTime;
                // Example: an initial strength of 10 and a DampDuration of 2 give 7.5 after 0.5 s
                // of damping. A step that passes DampDuration yields a slightly negative value on
                // that update. A DampDuration of 0 skips this branch and sets the strength to 0.
                Strength = _initialStrength * (_shockwave.DampDuration - _dampTime) / (_shockwave.DampDuration);
                return;
            }

            Strength = 0;
        }
    }
}
