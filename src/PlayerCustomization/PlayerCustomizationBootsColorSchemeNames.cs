/*
 * Names four boots colour schemes and picks one of them at random.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Boots colour scheme names.
    /// </summary>
    public static class PlayerCustomizationBootsColorSchemeNames
    {
        public const string Sienna = "Sienna";
        public const string Black = "Black";
        public const string Brown = "Brown";
        public const string Gray = "Gray";

        private static string[] _values;

        public static string GetRandom()
        {
            if (_values == null)
            {
                // Built on the first call and reused afterwards.
                _values = new string[]
                {
                    Sienna, Black, Brown, Gray
                };
            }
            // The integer Random.Range excludes its upper bound, so the index lies in 0..3.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
