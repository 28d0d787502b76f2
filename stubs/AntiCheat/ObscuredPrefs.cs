// Stand-in for Code Stage Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes):
// values are written to UnityEngine.PlayerPrefs as plain strings under the same key, so a "raw"
// value is the stored string itself. Nothing is checked, so the detection events are never raised.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>Never raised: values are not signed, so an edit cannot be told.</summary>
        public static event Action onAlterationDetected;

        /// <summary>Never raised: values are not tied to a device.</summary>
        public static event Action onPossibleForeignSavesDetected;

        /// <summary>The stored string, or "" when the key is missing.</summary>
        public static string GetString(string key)
        {
            return UnityEngine.PlayerPrefs.GetString(key);
        }

        public static void SetString(string key, string value)
        {
            UnityEngine.PlayerPrefs.SetString(key, value);
        }

        /// <summary>Stores value as it is; with no encoding here this is the same as SetString.</summary>
        public static void SetRawValue(string key, string value)
        {
            UnityEngine.PlayerPrefs.SetString(key, value);
        }

        public static void DeleteKey(string key)
        {
            UnityEngine.PlayerPrefs.DeleteKey(key);
        }
    }
}
