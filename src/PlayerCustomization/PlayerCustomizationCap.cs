/*
 * Names four cap sprites as constants and picks one of them at random on request.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Cap sprite names.
    /// </summary>
    public static class PlayerCustomizationCap
    {
        public const string HeadbandRed = "HeadbandRed";
        public const string HeadbandBlue = "HeadbandBlue";
        public const string YodaCapLightGreen = "YodaCapLightGreen";
        public const string YodaCapBrown = "YodaCapBrown";

        private static string[] _values;

        public static string GetRandom()
        {
            // The array is built on the first call and reused after that, so a new cap constant
            // can only be picked once it is also listed here.
            if (_values == null)
            {
                _values = new string[]
                {
                    HeadbandRed, HeadbandBlue, YodaCapLightGreen, YodaCapBrown
                };
            }
            // The integer Random.Range leaves out its upper bound, so with Length 4 the index is 0
            // to 3 and each cap has an equal chance.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
