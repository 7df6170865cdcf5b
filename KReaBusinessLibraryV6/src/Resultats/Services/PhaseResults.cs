/*
 * Declares an internal class with only a parameterless constructor and no state.
 */
using KReaBusinessLibraryV6.Resultats.Resultats3D;

namespace KReaBusinessLibraryV6.Resultats.Services
{
    internal class PhaseResults
    {
        public PhaseResults()
        {

        }
    }
}
