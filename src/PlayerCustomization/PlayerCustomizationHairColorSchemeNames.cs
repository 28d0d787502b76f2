/*
 * Keeps seven hair colour scheme names as constants and draws one at random, each name being
 * equally likely.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Hair colour scheme names, as the shop's hair items name them.
    /// </summary>
    public static class PlayerCustomizationHairColorSchemeNames
    {
        public const string Chocolate = "Chocolate";
        public const string Merino = "Merino";
        public const string Snow = "Snow";
        public const string Black = "Black";
        public const string Sienna = "Sienna";
        public const string Goldenrod = "Goldenrod";
        public const string Firebrick = "Firebrick";

        private static string[] _values;

        public static string GetRandom()
        {
            if (_values == null)
            {
                // Created on the first GetRandom call and kept; this list must match the constants
                // above for every scheme to be reachable.
                _values = new string[]
                {
                    Chocolate, Merino, Snow, Black, Sienna, Goldenrod, Firebrick
                };
            }
            // With seven names, Random.Range(0, 7) returns 0 through 6, since the int overload
            // excludes its upper bound.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
