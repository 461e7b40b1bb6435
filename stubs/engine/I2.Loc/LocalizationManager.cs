// Stand-in for I2.Loc.LocalizationManager (localization plug-in not available here): the project ships no translations.
using UnityEngine;

namespace I2.Loc {
    /// <summary>
    /// Gives the text of a term. The project ships no translations, so a term is returned as it is.
    /// </summary>
    public static class LocalizationManager {
        /// <summary>
        /// The term itself. The other parameters (right-to-left fixes, parameters, language
        /// override) have nothing to act on here.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null) {
            return Term;
        }
    }
}
