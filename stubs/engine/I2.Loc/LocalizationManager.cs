// Stand-in for I2.Loc.LocalizationManager (localization plug-in not available here): looks terms up in an in-memory source.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {
    /// <summary>
    /// Gives the text of a term. The project ships no translations, so the only language source is
    /// the Terms dictionary, empty unless filled; a term it does not hold is returned as it is.
    /// </summary>
    public static class LocalizationManager {
        /// <summary>The language source: term to text.</summary>
        public static readonly Dictionary<string, string> Terms = new Dictionary<string, string>();

        /// <summary>
        /// The text of the term, or the term itself. The other parameters (right-to-left fixes,
        /// parameters, language override) have nothing to act on here.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null) {
            string text;
            if (Term != null && Terms.TryGetValue(Term, out text)) {
                return text;
            }
            return Term;
        }
    }
}
