/*
 * Lists three emblem sprite names and picks one at random.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    /// <summary>
    /// Emblem sprite names.
    /// </summary>
    public static class PlayerCustomizationEmblem
    {
        public const string Lion = "Lion";
        public const string Eagle = "Eagle";
        public const string Rose = "Rose";

        private static string[] _values;

        public static string GetRandom()
        {
            if (_values == null)
            {
                // Built once on first use; a new constant is only picked if it is also listed
                // here.
                _values = new string[]
                {
                    Lion, Eagle, Rose
                };
            }
            // Range(0, 3) yields 0, 1 or 2, because the integer form excludes the upper bound.
            return _values[UnityEngine.Random.Range(0, _values.Length)];
        }
    }
}
