/*
 * Drives a fire particle system and a smoke particle system as one effect: Play and Stop act on
 * both, and the setters adjust start colour, shape radius, position and start lifetime.
 * ObjectInFireConfiguredFxBehavior configures it once after instantiation.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Fx
{
    public class ObjectInFireFxBehavior : MonoBehaviour
    {
        public ParticleSystem Fire;
        public ParticleSystem Smoke;

        public void Play()
        {
            Fire.Play();
            Smoke.Play();
        }

        public void Stop()
        {
            Fire.Stop();
            Smoke.Stop();
        }

        public void SetFireColorRandomizationRange(Color colorMin, Color colorMax)
        {
            ParticleSystem.MainModule main = Fire.main;
            // The module struct writes through to the system, but MinMaxGradient is a copy, so it
            // must be assigned back to take effect.
            ParticleSystem.MinMaxGradient startColor = main.startColor;
            startColor.colorMin = colorMin;
            startColor.colorMax = colorMax;
            main.startColor = startColor;
        }

        public void SetSmokeColor(Color color)
        {
            ParticleSystem.MainModule main = Smoke.main;
            ParticleSystem.MinMaxGradient startColor = main.startColor;
            startColor.color = color;
            main.startColor = startColor;
        }

        public void SetWidth(float width)
        {
            ParticleSystem.ShapeModule shape = Fire.shape;
            shape.radius = width;
        }

        public void SetOffsetY(float offsetY)
        {
            Transform fireTransform = Fire.transform;
            Transform smokeTransform = Smoke.transform;

            // Adds to the current Y, so calling twice doubles the shift; X and Z are reset to 0.
            fireTransform.localPosition = new Vector3(0, fireTransform.localPosition.y + offsetY);
            smokeTransform.localPosition = new Vector3(0, smokeTransform.localPosition.y + offsetY);
        }

        public void SetFireLifetime(float min, float max)
        {
            ParticleSystem.MainModule main = Fire.main;
            // Same copy-and-assign-back pattern for the lifetime curve.
            ParticleSystem.MinMaxCurve startLifetime = main.startLifetime;
            startLifetime.constantMin = min;
            startLifetime.constantMax = max;
            main.startLifetime = startLifetime;
        }
    }
}
