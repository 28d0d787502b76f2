/*
 * Provides float and integer helpers: angle constants, near-zero and sign tests, random choices
 * built on UnityEngine.Random, swaps, and index wrapping for cyclic arrays.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Mathematics
{
    public class Math1D
    {
        public const float PImul2 = 2 * Mathf.PI;
        public const float PIdiv4 = 0.25f * Mathf.PI;

        public static float Sqrt2 = Mathf.Sqrt(2);
        public static float Asin1 = Mathf.Asin(1);
        public static float Sin45 = Mathf.Sin(PIdiv4);
        public static float Cos45 = Mathf.Cos(PIdiv4);

        public static bool DifferentSign(float lhs, float rhs)
        {
            // True for opposite signs, or when exactly one value is near zero: (0, 3) gives true,
            // (0, 0) gives false.
            return lhs * rhs < 0 || NearZero(lhs) ^ NearZero(rhs);
        }

        public static bool NearZero(float value)
        {
            // Squaring turns the test into |value| < √Epsilon; the overload below takes its own
            // squared threshold.
            return value * value < Mathf.Epsilon;
        }

        public static bool NearZero(float value, float sqrEpsilon)
        {
            return value * value < sqrEpsilon;
        }

        public static bool TrueWithProbability(float probability)
        {
            return FlagWithProbability(true, probability);
        }

        public static bool FalseWithProbability(float probability)
        {
            return FlagWithProbability(false, probability);
        }

        public static bool FlagWithProbability(bool flag, float probability)
        {
            // Probability 0.3 returns flag when rnd is under 300, about 30% of calls; 1 or more
            // always returns flag, 0 or less never does.
            float rnd = Random.Range(Mathf.Epsilon, 1000 - Mathf.Epsilon);
            return rnd < probability * 1000 ? flag : !flag;
        }

        public static float RandomSign()
        {
            return RandomInt32Sign();
        }

        public static int RandomInt32Sign()
        {
            return Random.Range(0, 2) == 0 ? -1 : 1;
        }

        public static int RandomRange(int min, int max)
        {
            // Integer Range excludes its upper bound, so passing max + 1 makes max reachable: (1,
            // 3) yields 1, 2 or 3. If min is max + 1, Range returns min and the guard maps it to
            // max.
            int randomInt = Random.Range(min, max + 1);
            return randomInt == max + 1 ? max : randomInt;
        }

        public static float Sqr(float x)
        {
            return x * x;
        }

        public static void MinFirst(ref float lhs, ref float rhs)
        {
            if (lhs > rhs)
                Swap(ref lhs, ref rhs);
        }

        public static void Swap(ref int lhs, ref int rhs)
        {
            lhs = lhs ^ rhs;
            rhs = rhs ^ lhs;
            lhs = lhs ^ rhs;
        }

        public static void Swap(ref float lhs, ref float rhs)
        {
            float swap = lhs;
            lhs = rhs;
            rhs = swap;
        }

        public static int IndexModulo(int index, int length)
        {
            // Indices 0 to length - 2 come back unchanged; others wrap, e.g. (-1, 4): -1 % 4 is
            // -1, plus 4 gives 3. length must be positive.
            if (index >= 0 && index < length - 1)
            {
                return index;
            }
            index %= length;
            if (index < 0)
            {
                index += length;
            }
            return index;
        }

        public static int IndexDiv(int index, int divider)
        {
            if (index >= 0)
                return index / divider;
            // Floor division for negatives: (-1, 4) gives -4 / 4 = -1 and (-5, 4) gives -8 / 4 =
            // -2, where plain / would round toward zero.
            return (index - divider + 1) / divider;
        }

        public static T At<T>(T[] array, int index)
        {
            return array[IndexModulo(index, array.Length)];
        }
    }
}
