// Stand-in for I2.Loc.LocalizationManager (I2 Localization, asset-store package): looks terms up in the game's
// language data, the "I2Languages" text asset under Resources.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {
    public static class LocalizationManager {
        static readonly List<LanguageSourceData> sources = new List<LanguageSourceData>();
        static string currentLanguage;

        public static List<LanguageSourceData> Sources {
            get {
                if (sources.Count == 0) {
                    var asset = Resources.Load<TextAsset>("I2Languages");
                    if (asset != null) sources.Add(LanguageSourceData.FromCsv(asset.text));
                    else Debug.LogWarning("I2 Localization: no I2Languages asset in Resources");
                }
                return sources;
            }
        }

        // Setting a language that no source has is ignored; the first get picks the device language or else the first one.
        public static string CurrentLanguage {
            get {
                if (currentLanguage == null) {
                    var found = Supported(GetCurrentDeviceLanguage());
                    if (found == null && Sources.Count > 0 && Sources[0].GetLanguages().Count > 0) found = Sources[0].GetLanguages()[0];
                    if (found == null) return string.Empty;
                    currentLanguage = found;
                }
                return currentLanguage;
            }
            set {
                var found = Supported(value);
                if (found != null) currentLanguage = found;
            }
        }

        static string Supported(string language) {
            foreach (var source in Sources) {
                int index = source.GetLanguageIndex(language);
                if (index >= 0) return source.GetLanguages()[index];
            }
            return null;
        }

        public static string GetCurrentDeviceLanguage() => Application.systemLanguage.ToString();

        // The term's text in the current language; null for a term no source has (as I2 does).
        public static string GetTranslation(string Term) {
            foreach (var source in Sources) {
                var text = source.GetTranslation(Term, CurrentLanguage);
                if (text != null) return text;
            }
            return null;
        }

        public static string GetTermTranslation(string Term) => GetTranslation(Term);
    }
}
