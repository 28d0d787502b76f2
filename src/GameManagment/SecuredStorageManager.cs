/*
 * Stores settings and balances as strings in ObscuredPrefs, turns them back into typed values, and
 * passes the library's tamper signals on as one event. Every typed setter formats its value and
 * ends in SetStorageValue(string). Every typed getter reads through GetStorageString and parses,
 * so a key holds the same text whichever overload wrote it. A missing or empty string counts as no
 * value: the nullable getters return null, and the OrSetDefault/OrAdd methods write the fallback
 * back so later reads find it. Timestamps use StorageManager.TimeFormat, so both storage managers
 * write dates the same way.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using System;
    using System.Globalization;

    using CodeStage.AntiCheat.ObscuredTypes;

    using UnityEngine;

    public class SecuredStorageManager : IStorageManager, IAntiCheatManager
    {
        /// <summary>
        /// Used only to raise OnCheatDetection from the ObscuredPrefs callbacks.
        /// </summary>
        private readonly IEventRaiser _eventRaiser;

        public SecuredStorageManager(IEventRaiser eventRaiser)
        {
            this._eventRaiser = eventRaiser;
            // The handlers are added to static ObscuredPrefs events, so each instance built adds
            // its own pair and raises OnCheatDetection on a detection. Both signals raise the same
            // event with empty EventArgs, so subscribers cannot tell an altered value from saves
            // that look foreign.
            ObscuredPrefs.onAlterationDetected += AlternationDetected;
            ObscuredPrefs.onPossibleForeignSavesDetected += PossibleForeignSavesDeteced;
        }

        private void AlternationDetected()
        {
            this._eventRaiser.RaiseEvent(this.OnCheatDetection, () => new System.EventArgs());
        }

        private void PossibleForeignSavesDeteced()
        {
            this._eventRaiser.RaiseEvent(this.OnCheatDetection, () => new System.EventArgs());
        }

        public event EventHandler<System.EventArgs> OnCheatDetection;

        public bool GetBooleanOrSetDefault(string key, bool defaultValue)
        {
            var value = GetStorageString(key);
            if (string.IsNullOrEmpty(value))
            {
                SetStorageValue(key, defaultValue);
                return defaultValue;
            }

            // Only non-empty text reaches here; bool.Parse accepts the "True"/"False" written by
            // SetStorageValue(bool) in any letter case and throws on other text.
            return bool.Parse(value);
        }

        public string GetOrAddString(string key, Func<string, string> factory)
        {
            var value = GetStorageString(key);
            if (string.IsNullOrEmpty(value))
            {
                // The factory runs only when the key is missing or empty and receives the key
                // itself; if it returns an empty string, the next call finds nothing and runs it
                // again.
                var newValue = factory(key);
                this.SetStorageValue(key, newValue);
                return newValue;
            }

            return value;
        }

        public bool? GetStorageBoolean(string key)
        {
            var value = GetStorageString(key);
            if (!string.IsNullOrEmpty(value)) return bool.Parse(value);
            return null;
        }

        public float? GetStorageFloat(string key)
        {
            var value = GetStorageString(key);
            // Invariant culture matches the setter, so "1.5" written on one device reads back as
            // 1.5 even where the locale uses a decimal comma.
            if (!string.IsNullOrEmpty(value)) return float.Parse(value, CultureInfo.InvariantCulture);
            return null;
        }

        public int? GetStorageInt(string key)
        {
            var value = GetStorageString(key);
            if (!string.IsNullOrEmpty(value)) return int.Parse(value);
            return null;
        }

        public decimal? GetStorageDecimal(string key)
        {
            var value = GetStorageString(key);
            if (!string.IsNullOrEmpty(value)) return decimal.Parse(value, CultureInfo.InvariantCulture);
            return null;
        }

        public string GetStorageString(string key)
        {
            return ObscuredPrefs.GetString(key);
        }

        public DateTime? GetStorageTimeStamp(string key)
        {
            var value = GetStorageString(key);
            // The text must match TimeFormat exactly, fourteen digits from year down to second, or
            // ParseExact throws; no time zone kind is restored because the format stores none.
            if (!string.IsNullOrEmpty(value)) return DateTime.ParseExact(value, StorageManager.TimeFormat, CultureInfo.InvariantCulture);
            return null;
        }

        public string GetStringOrSetDefault(string key, string defaultValue)
        {
            var value = GetStorageString(key);
            if (string.IsNullOrEmpty(value))
            {
                this.SetStorageValue(key, defaultValue);
                value = defaultValue;
            }

            return value;
        }

        public int GetIntOrSetDefault(string key, int defaultValue)
        {
            // Reuses GetStorageInt, so a missing or empty entry gives null and the default is
            // stored as invariant text before being returned.
            var value = GetStorageInt(key);
            if (!value.HasValue)
            {
                SetStorageValue(key, defaultValue);
                value = defaultValue;
            }

            return value.Value;
        }

        public void RemoveStorageValue(string key)
        {
            ObscuredPrefs.DeleteKey(key);
        }

        public void SetStorageValue(string key, bool value)
        {
            this.SetStorageValue(key, value.ToString());
        }

        public void SetStorageValue(string key, DateTime value)
        {
            var valueString = value.ToString(StorageManager.TimeFormat, CultureInfo.InvariantCulture);
            this.SetStorageValue(key, valueString);
        }

        public void SetStorageValue(string key, int value)
        {
            this.SetStorageValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStorageValue(string key, float value)
        {
            this.SetStorageValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStorageValue(string key, decimal value)
        {
            this.SetStorageValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStorageValue(string key, string value)
        {
            ObscuredPrefs.SetString(key, value);
        }

        public void SetStorageRawValue(string key, string value)
        {
            // The only write that goes through ObscuredPrefs.SetRawValue; every other setter here
            // ends in ObscuredPrefs.SetString.
            ObscuredPrefs.SetRawValue(key, value);
        }
    }
}
