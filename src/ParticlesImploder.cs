/*
 * Pulls every live particle of the attached particle system toward Target each frame, in the
 * editor too. Because of how the step is sized, each particle closes in on the target as its
 * lifetime runs out.
 */
using UnityEngine;

namespace Passage.Assets.Scripts
{
    [ExecuteInEditMode]
    public class ParticlesImploder : MonoBehaviour
    {
        private ParticleSystem _ps;
        private ParticleSystem.Particle[] _particles;

        public Transform Target;

        private void OnEnable()
        {
            _ps = GetComponent<ParticleSystem>();
            _particles = new ParticleSystem.Particle[_ps.main.maxParticles];
        }

        private void Update()
        {
            var numFilled = _ps.GetParticles(_particles);

            for (var i = 0; i < numFilled; i++)
            {
                var particle = _particles[i];

                // Fraction of life remaining: 1 at birth and 0 at death.
                var normalizedAge = particle.remainingLifetime / particle.startLifetime;

                var position = particle.position;
                var toTarget = Target.position - position;
                // The speed that would reach the target exactly at the end of life. Using Epsilon
                // as a floor avoids division by zero.
                var velocity = toTarget / Mathf.Max(Mathf.Epsilon, particle.remainingLifetime);
                // Scaling by the elapsed fraction makes young particles barely move and older ones
                // move more. For example, with 1 s left of 2 s and a target 4 units away, the
                // velocity is 4 per second and the step is 2 × deltaTime.
                var offset = velocity * (1 - normalizedAge) * Time.deltaTime;

                position += offset;
                particle.position = position;

                _particles[i] = particle;
            }

            _ps.SetParticles(_particles, numFilled);
        }
    }
}
