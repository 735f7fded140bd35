// Replacement for Lean Localization (Lean.LeanLocalization), written from the game's calls: the
// current language, taken from the system as on a device; it holds no translations, so a phrase
// reads as itself.
using System.Globalization;

namespace Lean
{
    public class LeanLocalization
    {
        static LeanLocalization instance;
        public static LeanLocalization Instance { get { return instance ?? (instance = new LeanLocalization()); } }

        /// <summary>"Chinese" where the system's UI language is Chinese, "English" otherwise.</summary>
        public string CurrentLanguage { get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? "Chinese" : "English"; } }

        public static string GetTranslationText(string phraseName)
        {
            return phraseName;
        }
    }
}
