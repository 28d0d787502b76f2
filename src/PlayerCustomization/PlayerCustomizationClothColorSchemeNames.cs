/*
 * Names eight colour schemes as constants and returns one of them at random, each with an equal
 * chance.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Colour scheme names shared by shirts, cloaks and pants.
    /// </summary>
    public static class PlayerCustomizationClothColorSchemeNames
    {
        public const string White = "White";
        public const string Blue = "Blue";
        public const string Red = "Red";
        public const string Beige = "Beige";
        public const string Gray = "Gray";
        public const string Green = "Green";
        public const string Yellow = "Yellow";
        public const string Brown = "Brown";

        private static string[] _values;

        public static string GetRandom()
        {
            if (_values == null)
            {
                // Filled on the first call, and every later call reuses the same array, so a
                // scheme added as a constant must also be added here to be picked.
                _values = new string[]
                {
                    White, Blue, Red, Beige, Gray, Green, Yellow, Brown
                };
            }
            // The integer overload of Random.Range excludes its maximum, so Length 8 gives indices
            // 0 to 7 and never runs past the end.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
