/*
 * Stores values in Unity PlayerPrefs as strings, with the same typed getters and setters as the
 * secured storage, so either class can back IStorageManager. Each setter formats its value and
 * ends in SetStorageValue(string). Each getter reads through GetStorageString and treats an empty
 * string as no value. PlayerPrefs.GetString returns an empty string for a missing key.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using System;
    using System.Globalization;

    using UnityEngine;

    public class StorageManager : IStorageManager
    {
        /// <summary>
        /// Fourteen digits, from year down to second, with no time zone; the secured storage uses
        /// this same constant, so timestamps written by either manager parse in both.
        /// </summary>
        public const string TimeFormat = "yyyyMMddHHmmss";

        public StorageManager()
        {
        }

        public string GetStorageString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public float? GetStorageFloat(string key)
        {
            var value = GetStorageString(key);
            // Invariant culture on both read and write keeps the decimal point fixed, so "2.5" is
            // never read as "2,5" under another device locale.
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

        public DateTime? GetStorageTimeStamp(string key)
        {
            var value = GetStorageString(key);
            // Throws if the stored text is not exactly in TimeFormat.
            if (!string.IsNullOrEmpty(value)) return DateTime.ParseExact(value, TimeFormat, CultureInfo.InvariantCulture);
            return null;
        }

        public bool? GetStorageBoolean(string key)
        {
            var value = GetStorageString(key);
            if (!string.IsNullOrEmpty(value)) return bool.Parse(value);
            return null;
        }

        /// <summary>
        /// Writes the text exactly as SetStorageValue(string) does; there is no separate raw path
        /// here.
        /// </summary>
        public void SetStorageRawValue(string key, string value) {
            this.SetStorageValue(key, value);
        }

        public void SetStorageValue(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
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

        public void SetStorageValue(string key, DateTime value)
        {
            var valueString = value.ToString(TimeFormat, CultureInfo.InvariantCulture);
            this.SetStorageValue(key, valueString);
        }

        public void SetStorageValue(string key, bool value)
        {
            // bool.ToString writes "True" or "False", which GetStorageBoolean reads back through
            // bool.Parse.
            this.SetStorageValue(key, value.ToString());
        }

        public void RemoveStorageValue(string key)
        {
            // Checks HasKey first, so removing a missing key does nothing.
            if (PlayerPrefs.HasKey(key)) PlayerPrefs.DeleteKey(key);
        }

        public bool GetBooleanOrSetDefault(string key, bool defaultValue)
        {
            // Goes through GetStorageBoolean, so a missing key gives null and the default is
            // written as "True" or "False" before being returned.
            var value = GetStorageBoolean(key);
            if (!value.HasValue)
            {
                SetStorageValue(key, defaultValue);
                value = defaultValue;
            }

            return value.Value;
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
            var value = GetStorageInt(key);
            if (!value.HasValue)
            {
                SetStorageValue(key, defaultValue);
                value = defaultValue;
            }
            return value.Value;
        }

        public string GetOrAddString(string key, Func<string, string> factory)
        {
            var value = GetStorageString(key);
            if (string.IsNullOrEmpty(value))
            {
                // The factory gets the key only when nothing is stored, and its result is saved;
                // an empty result leaves the key looking empty, so the factory runs again next
                // time.
                value = factory(key);
                this.SetStorageValue(key, value);
            }

            return value;
        }
    }
}
