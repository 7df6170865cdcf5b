// Stand-in for the dongle licence library (Hasp4Krea, Hasp4KRea.Connectors), which can't be
// had: there is no dongle here, so every login is refused.
using Hasp4KRea.Connectors;

namespace Hasp4Krea
{
    /// <summary>
    /// Connection to the licence dongle.
    /// </summary>
    public class Hasp4KReaConnect
    {
        /// <summary>
        /// Logs in to the dongle; always refused, as no dongle is present.
        /// </summary>
        public bool LogINLegacy(ModeConnexion mode, ScopeConnexion scope)
        {
            return false;
        }
    }
}

namespace Hasp4KRea.Connectors
{
    /// <summary>
    /// How the login reports its progress.
    /// </summary>
    public enum ModeConnexion
    {
        Local,
        Verbeux
    }

    /// <summary>
    /// Which licence the login asks for.
    /// </summary>
    public enum ScopeConnexion
    {
        Base,
        Multi
    }
}
