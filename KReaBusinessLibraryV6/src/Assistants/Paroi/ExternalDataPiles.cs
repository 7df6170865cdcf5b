namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Source des données externes de palplanches (séries et sections, voir <see cref="Pile"/> et <see cref="PileSerie"/>).
    /// Le programme hôte installe l'instance avant de charger un projet.
    /// </summary>
    public class ExternalDataPiles
    {
        /// <summary>
        /// Instance installée par le programme hôte.
        /// </summary>
        public static ExternalDataPiles Instance { get; set; }
    }
}
