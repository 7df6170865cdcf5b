// Stand-in for the host maker's localisation library (SolnerexLibrary.Localisation), which
// can't be had: the texts of the keys the provider asks for.
using System.Collections.Generic;

namespace SolnerexLibrary.Localisation
{
    /// <summary>
    /// Texts of the user interface by key.
    /// </summary>
    public static class LocalizationProvider
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "ProblemReadingKreaFilePhase", "Problem reading the results of phase {0} in the project file" },
            { "ProblemReadingKreaFilePhaseCombination", "Problem reading the combination results of phase {0} in the project file" },
            { "CannotOpen3DProject", "A 3D project can't be opened" },
        };

        /// <summary>
        /// The text of a key, or the key itself when it has none.
        /// </summary>
        public static string Get(string key)
        {
            return Texts.TryGetValue(key, out string text) ? text : key;
        }
    }
}
