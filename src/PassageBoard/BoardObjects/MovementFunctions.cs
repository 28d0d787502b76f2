/*
 * Easing curves that map a normalized time x, mostly in 0 to 1, to a progress value, plus wrappers
 * that squeeze a curve into part of that span and piecewise curves for a push attempt.
 */
using System;
using Passage.Assets.Scripts.Mathematics;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public static class MovementFunctions
    {
        private const float PushingTryHitPushableTime = 0.6f;

        /// <summary>
        /// Plays original over the first shrinkSpan of the range and then holds it; with shrinkSpan
        /// 0.5, x 0.25 gives original(0.5), and any x from 0.5 on gives original(1).
        /// </summary>
        public static float ShrinkLeft(float x, Func<float, float> original, float shrinkSpan)
        {
            x /= shrinkSpan;

            if (x > 1f)
            {
                return original(1f);
            }

            return original(x);
        }
        /// <summary>
        /// Mirror of ShrinkLeft, where original plays over the last shrinkSpan; with span 0.5, x
        /// 0.75 gives original(0.5), x below 0.5 gives original(0), and x above 1 is not clamped.
        /// </summary>
        public static float ShrinkRight(float x, Func<float, float> original, float shrinkSpan)
        {
            x = (x - (1f - shrinkSpan)) / shrinkSpan;

            if (x < 0f)
            {
                return original(0f);
            }

            return original(x);
        }

        /// <summary>
        /// Cubic in the first half and mirrored in the second: A(0.25) = 0.0625, A(0.5) = 0.5, A(1)
        /// = 1.
        /// </summary>
        public static float MovementFunctionA(float x)
        {
            if (x < 0.5f) return 0.5f * Mathf.Pow(2 * x, 3);
            else return 0.5f * Mathf.Pow(2 * x - 2, 3) + 1;
        }

        /// <summary>
        /// Quadratic counterpart of A: B(0.25) = 0.125, B(0.5) = 0.5.
        /// </summary>
        public static float MovementFunctionB(float x)
        {
            if (x < 0.5f) return 2 * x * x;
            else return -2 * (x - 1) * (x - 1) + 1;
        }

        public static float MovementFunctionC(float x)
        {
            return x * x;
        }

        public static float MovementFunctionD(float x)
        {
            float v = 1 - x;
            return -v * v + 1;
        }

        /// <summary>
        /// The factor 2^(-10t) damps the oscillation, so by t = 1 it has shrunk to about 0.001 and
        /// the result stays close to 1.
        /// </summary>
        public static float MovementFunctionE(float t)
        {
            float d = 0.3f;
            return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - d / 4) * Math1D.PImul2 / d) + 1;
        }

        public static float MovementFunctionF(float t)
        {
            float d = 0.45000002f;
            return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - d / 4) * Math1D.PImul2 / d) * 0.5f + 1;
        }

        /// <summary>
        /// Maps x to -1..1 and divides by Mathf.Sin(asin) so that x = ±1 lands exactly on ±1, then
        /// rescales: G(0) = 0, G(0.5) = 0.5, G(1) = 1.
        /// </summary>
        public static float MovementFunctionG(float x)
        {
            x = 2 * (x - 0.5f);

            float asin = 1.3f * Math1D.Asin1;
            float y = Mathf.Sin(x * asin) / Mathf.Sin(asin);

            y = y * 0.5f + 0.5f;
            return y;
        }

        public static float MovementFunctionH(float x)
        {
            float asin = 1.2f * Math1D.Asin1;
            return Mathf.Sin(x * asin) / Mathf.Sin(asin);
        }

        public static float MovementFunctionI(float x)
        {
            // At x = 0 the inner term is -1/3 and the numerator comes to about 0, so I(0) ≈ 0.
            return (Mathf.Pow((x*1.5333334f - 0.33333334f), 2) - Mathf.Pow((x*1.5333334f - 0.33333334f), 3) + (x*1.5333334f - 0.33333334f) +
                    0.18518518f)/1.1851852f/0.91199994f;
        }

        public static float MovementFunctionJ(float x)
        {
            return Mathf.Sin(2*(x - 0.5f) * Math1D.Asin1) * 0.5f + 0.5f;
        }

        public static float MovementFunctionK(float x)
        {
            return x;
        }

        public static float PushingFunction1(float x)
        {
            return x * x * (3.0f - 2.0f * x);
        }

        public static float PushingFunction2(float x)
        {
            if (x < 0.5f) return 0.5f * Mathf.Pow(2 * x, 3);
            else return 0.5f * Mathf.Pow(2 * x - 2, 3) + 1;
        }

        public static float PushingFunction2RightOpened(float x)
        {
            return Math1D.Sqr(x);
        }

        /// <summary>
        /// Rises as 0.66x up to x = 0.6, reaching 0.396, then falls along (1.2 - x)·0.66 to 0 at
        /// 1.2; the two pieces meet at 0.396.
        /// </summary>
        public static float PushingTryPlayerFunction(float x)
        {
            if (x < PushingTryHitPushableTime)
            {
                return x * 0.66f;
            }

            if (x < 1.2f)
            {
                return (1.2f - x) * 0.66f;
            }

            return 0f;
        }

        /// <summary>
        /// Stays 0 until x = 0.6, where the player curve peaks, then rises to 0.2 at 0.8 and falls
        /// back to 0 at 1.
        /// </summary>
        public static float PushingTryPushableFunction(float x)
        {
            if (x < PushingTryHitPushableTime)
            {
                return 0f;
            }

            if (x < 0.8f)
            {
                return (x - PushingTryHitPushableTime) * 1f;
            }

            if (x < 1f)
            {
                return (1.0f - x) * 1f;
            }

            return 0f;
        }
    }
}
