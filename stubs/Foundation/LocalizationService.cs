// Stand-in for the Foundation toolkit's localization service (namespace Foundation). Each language
// is one text file under Resources/Localization/, named by its abbreviation (en.txt), read through
// UnityEngine.Resources. Each line is "key,value": the value is everything after the first comma,
// with \n standing for a line break; empty lines and lines starting with # are skipped. The
// language's display name is its own "UI.LanguageName" entry. A key not found returns the key.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Foundation
{
    public class LanguageInfo
    {
        public LanguageInfo(string name, string abbreviation)
        {
            Name = name;
            Abbreviation = abbreviation;
        }

        public string Name { get; private set; }

        /// <summary>The file name, e.g. "en".</summary>
        public string Abbreviation { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as LanguageInfo;
            return other != null && other.Abbreviation == Abbreviation;
        }

        public override int GetHashCode()
        {
            return Abbreviation == null ? 0 : Abbreviation.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class LocalizationService
    {
        public const string ResourcesFolder = "Localization";
        public const string DefaultLanguage = "en";

        private static LocalizationService _instance;

        private readonly Dictionary<string, Dictionary<string, string>> _tables = new Dictionary<string, Dictionary<string, string>>();

        private Dictionary<string, string> _strings;
        private LanguageInfo _language;

        private LocalizationService()
        {
            var languages = new List<LanguageInfo>();
            foreach (var asset in Resources.LoadAll<TextAsset>(ResourcesFolder))
            {
                var table = Parse(asset.text);
                string name;
                if (!table.TryGetValue("UI.LanguageName", out name))
                {
                    name = asset.name;
                }

                _tables[asset.name] = table;
                languages.Add(new LanguageInfo(name, asset.name));
            }

            if (languages.Count == 0)
            {
                _tables[DefaultLanguage] = new Dictionary<string, string>();
                languages.Add(new LanguageInfo("English", DefaultLanguage));
            }

            Languages = languages.ToArray();
            _language = Languages.FirstOrDefault(l => l.Abbreviation == DefaultLanguage) ?? Languages[0];
            _strings = _tables[_language.Abbreviation];
        }

        /// <summary>Raised after Language is set to a different language.</summary>
        public static event Action<LocalizationService> OnLanguageChanged;

        /// <summary>Reads the language files on first use.</summary>
        public static LocalizationService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LocalizationService();
                }

                return _instance;
            }
        }

        /// <summary>One per language file, in file name order.</summary>
        public LanguageInfo[] Languages { get; private set; }

        /// <summary>Setting a language that has no file (or null) is ignored.</summary>
        public LanguageInfo Language
        {
            get
            {
                return _language;
            }

            set
            {
                if (value == null || !_tables.ContainsKey(value.Abbreviation) || value.Equals(_language))
                {
                    return;
                }

                _language = Languages.First(l => l.Equals(value));
                _strings = _tables[_language.Abbreviation];
                var handler = OnLanguageChanged;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        public string Get(string key)
        {
            string value;
            if (key != null && _strings.TryGetValue(key, out value))
            {
                return value;
            }

            return key;
        }

        private static Dictionary<string, string> Parse(string text)
        {
            var table = new Dictionary<string, string>();
            foreach (var rawLine in text.Split('\n'))
            {
                var line = rawLine.TrimEnd('\r');
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                var comma = line.IndexOf(',');
                if (comma <= 0)
                {
                    continue;
                }

                table[line.Substring(0, comma).Trim()] = line.Substring(comma + 1).Replace("\\n", "\n");
            }

            return table;
        }
    }
}
