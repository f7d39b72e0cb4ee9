// Stands in for I2 Localization (I2.Loc): terms read from <ResourcesFolder>/I2Languages.json,
// {"English": {"TERM": "text"}, "Chinese": {...}}; a missing term falls back to English, then to itself.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, Dictionary<string, string>> s_Languages;
        static string s_LoadedFrom;
        static string s_Current;
        static readonly HashSet<string> s_Missing = new HashSet<string>();

        internal static void ResetState()
        {
            s_Languages = null;
            s_LoadedFrom = null;
            s_Current = null;
            s_Missing.Clear();
        }

        static Dictionary<string, Dictionary<string, string>> Languages
        {
            get
            {
                string path = Path.Combine(Engine.ResourcesFolder, "I2Languages.json");
                if (s_Languages != null && s_LoadedFrom == path) return s_Languages;
                s_LoadedFrom = path;
                s_Languages = new Dictionary<string, Dictionary<string, string>>();
                if (File.Exists(path))
                {
                    try
                    {
                        s_Languages = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                                      ?? new Dictionary<string, Dictionary<string, string>>();
                    }
                    catch (JsonException e) { Debug.LogError("I2Languages.json: " + e.Message); }
                }
                else Debug.LogWarning("I2 Localization: no terms file at " + path);
                return s_Languages;
            }
        }

        public static string CurrentLanguage
        {
            get
            {
                if (s_Current == null)
                {
                    string sys = Application.systemLanguage.ToString();
                    if (sys.StartsWith("Chinese")) sys = "Chinese";
                    s_Current = Languages.ContainsKey(sys) ? sys : "English";
                }
                return s_Current;
            }
            // An unknown language is still stored here, with only a warning, and no component is
            // re-localized. I2 Localization keeps the current language when the name is not one it
            // supports, and re-localizes everything when the language changes.
            set
            {
                if (value == s_Current) return;
                if (!HasLanguage(value)) Debug.LogWarning("I2 Localization: no terms for language " + value);
                s_Current = value;
            }
        }

        public static string CurrentLanguageCode
        {
            get { return GetLanguageCode(CurrentLanguage); }
        }

        public static string GetLanguageCode(string language)
        {
            switch (language)
            {
                case "English": return "en";
                case "Chinese": return "zh";
                case "Chinese (Simplified)": return "zh-CN";
                case "Chinese (Traditional)": return "zh-TW";
                case "Japanese": return "ja";
                case "Korean": return "ko";
                case "French": return "fr";
                case "German": return "de";
                case "Spanish": return "es";
                default: return language.Length >= 2 ? language.Substring(0, 2).ToLowerInvariant() : language;
            }
        }

        /// <summary>
        /// The three flags are ignored, and only an exact language name matches. I2 Localization
        /// can also accept a name that differs only by its region when allowDiscartingRegion is
        /// true.
        /// </summary>
        public static bool HasLanguage(string language, bool allowDiscartingRegion = true, bool initialize = true, bool skipDisabled = true)
        {
            return Languages.ContainsKey(language);
        }

        public static bool TryGetTranslation(string term, out string translation, bool fixForRTL = true, int maxLineLengthForRTL = 0,
                                             bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
                                             string overrideLanguage = null)
        {
            // The RTL, parameter and root arguments are never used here, so no right-to-left fixes
            // or parameter substitution are applied to the text.
            translation = null;
            if (string.IsNullOrEmpty(term)) return false;
            Dictionary<string, string> d;
            if (Languages.TryGetValue(overrideLanguage ?? CurrentLanguage, out d) && d.TryGetValue(term, out translation) && translation != null) return true;
            if (Languages.TryGetValue("English", out d) && d.TryGetValue(term, out translation) && translation != null) return true;
            translation = null;
            return false;
        }

        /// The term in the current language, else in English, else the term itself (logged once).
        public static string GetTermTranslation(string Term) { return GetTranslation(Term); }
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
                                            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            string t;
            if (TryGetTranslation(Term, out t, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage)) return t;
            if (Term != null && s_Missing.Add(Term)) Debug.LogWarning("I2 Localization: missing term '" + Term + "'");
            return Term;
        }

        /// Re-applies the terms of every Localize component: the game's objects carry none here.
        public static void LocalizeAll(bool Force = false)
        {
        }
    }
}
