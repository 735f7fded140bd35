// Replacement for Lean Localization (Lean.LeanLocalization), written from the game's calls: the
// current language and the translations it holds; a phrase with none reads as itself.
using System.Collections.Generic;

namespace Lean
{
    public class LeanLocalization
    {
        static LeanLocalization instance;
        public static LeanLocalization Instance { get { return instance ?? (instance = new LeanLocalization()); } }

        public string CurrentLanguage = "English";
        /// <summary>Translations by language, then by phrase.</summary>
        public readonly Dictionary<string, Dictionary<string, string>> Translations = new Dictionary<string, Dictionary<string, string>>();

        public static string GetTranslationText(string phraseName)
        {
            Dictionary<string, string> phrases;
            string text;
            return Instance.Translations.TryGetValue(Instance.CurrentLanguage, out phrases) && phrases.TryGetValue(phraseName, out text) ? text : phraseName;
        }
    }
}
