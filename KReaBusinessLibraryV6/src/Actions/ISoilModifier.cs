using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Donnée d'une action qui modifie les caractéristiques d'un sol.
    /// </summary>
    public interface ISoilModifier
    {
        /// <summary>
        /// Sol modifié.
        /// </summary>
        Soil SolModifie { get; }
    }
}
