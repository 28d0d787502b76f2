/*
 * Key-value storage with typed getters returning nullable values, typed setters, a raw setter,
 * removal, and helpers that fall back to a default or a factory.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IStorageManager
    {
        string GetStorageString(string key);

        float? GetStorageFloat(string key);

        decimal? GetStorageDecimal(string key);

        int? GetStorageInt(string key);

        DateTime? GetStorageTimeStamp(string key);

        bool? GetStorageBoolean(string key);

        /// <summary>
        /// A separate raw setter next to the string overload of SetStorageValue, which takes the
        /// same key and value types.
        /// </summary>
        void SetStorageRawValue(string key, string value);

        void SetStorageValue(string key, string value);

        void SetStorageValue(string key, int value);
        void SetStorageValue(string key, float value);

        void SetStorageValue(string key, decimal value);

        void SetStorageValue(string key, DateTime value);

        void SetStorageValue(string key, bool value);

        void RemoveStorageValue(string key);

        /// <summary>
        /// Unlike the getters above, these return a plain value, never a nullable one.
        /// </summary>
        bool GetBooleanOrSetDefault(string key, bool defaultValue);

        string GetStringOrSetDefault(string key, string defaultValue);

        int GetIntOrSetDefault(string key, int defaultValue);

        /// <summary>
        /// The factory is a Func from string to string, taking one string argument.
        /// </summary>
        string GetOrAddString(string key, Func<string, string> factory);
    }
}
