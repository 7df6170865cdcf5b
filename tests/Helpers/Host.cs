using CommonServiceLocator;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Opens a project as the host does: its phases and envelopes come from the service locator,
    /// and the provider is created for a phase source.
    /// </summary>
    public static class Host
    {
        public static KreaPhasageProvider Open(string path, EnumWallChoice wall = EnumWallChoice.Wall1, bool envelopes = false)
        {
            ServiceLocator.SetLocatorProvider(() => new HostServiceLocator());
            return new KreaPhasageProvider(new PhaseSource { Number = 1, KreaPhaseSourceFile = path, KreaWallChoice = wall, ImportEnvelopesFromKrea = envelopes });
        }
    }
}
