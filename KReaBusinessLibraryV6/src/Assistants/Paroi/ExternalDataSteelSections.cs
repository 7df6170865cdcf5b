namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Source des données externes de profilés métalliques (voir <see cref="SteelSection"/>).
    /// Le programme hôte installe l'instance avant de charger un projet.
    /// </summary>
    public class ExternalDataSteelSections
    {
        /// <summary>
        /// Instance installée par le programme hôte.
        /// </summary>
        public static ExternalDataSteelSections Instance { get; set; }
    }
}
