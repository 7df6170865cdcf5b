namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Source des données externes de sols (catalogue de sols).
    /// Le programme hôte installe l'instance avant de charger un projet.
    /// </summary>
    public class ExternalDataSoils
    {
        /// <summary>
        /// Instance installée par le programme hôte.
        /// </summary>
        public static ExternalDataSoils Instance { get; set; }
    }
}
