using Hasp4Krea;
using Hasp4KRea.Connectors;

namespace KreaV6Provider.Krea
{
    class ProtectionHelper
    {
        public static Hasp4KReaConnect Protection { get; set; }

        public static Hasp4KReaConnect InitProtectKRea()
        {
            return new Hasp4KReaConnect();
        }

        /// <summary>
        /// Connects the dongle protection
        /// </summary>
        /// <returns>a bool which is true if the user is connected to the dongle</returns>
        public static bool ConnectProtectionKRea()
        {
            // Tries a multi-seat login first and falls back to a base login if that fails.
            bool protectionOK = Protection.LogINLegacy(ModeConnexion.Verbeux, ScopeConnexion.Multi);
            if (!protectionOK)
            {
                protectionOK = Protection.LogINLegacy(ModeConnexion.Verbeux, ScopeConnexion.Base);
            }
            return protectionOK;
        }
    }
}
