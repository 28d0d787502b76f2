/*
 * Defines the skin color scheme names as string constants and picks one at random. The pick draws
 * uniformly from a lazily built array that holds each constant once.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    public static class PlayerCustomizationSkinColorSchemeNames
    {
        public const string White0 = "White0";
        public const string White1 = "White1";
        public const string Brown0 = "Brown0";
        public const string Brown1 = "Brown1";
        public const string Yellow0 = "Yellow0";
        public const string Grey0 = "Grey0";
        public const string Green0 = "Green0";
        public const string Green1 = "Green1";
        public const string Green2 = "Green2";
        public const string Blue0 = "Blue0";
        public const string Blue1 = "Blue1";
        public const string Blue2 = "Blue2";
        public const string Ghost0 = "Ghost0";
        public const string Yellow1 = "Yellow1";
        public const string Orange0 = "Orange0";
        public const string Red0 = "Red0";
        public const string Red1 = "Red1";

        /// <summary>
        /// Built on the first GetRandom call and reused by every later call. It is not read-only,
        /// so any code that replaces it changes what later calls can return.
        /// </summary>
        private static string[] _values;
        public static string GetRandom()
        {
            if (_values == null)
            {
                _values = new string[]
                {
                    White0, White1,
                    Brown0, Brown1,
                    Yellow0,
                    Grey0,

                    Green0, Green1, Green2,
                    Blue0, Blue1, Blue2,
                    Ghost0,

                    Yellow1,
                    Orange0,
                    Red0, Red1
                };
            }
            // The integer overload of UnityEngine.Random.Range excludes its upper bound. With 17
            // names, the call returns an index from 0 to 16, so every name is equally likely.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
