using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Élément qui définit un sol, et reçoit du calcul ses valeurs de calcul (MISS et MEL).
    /// </summary>
    public interface ISoilAction
    {
        /// <summary>
        /// Valeurs de calcul du sol lues dans les résultats.
        /// </summary>
        SoilDesignValues DesignValues { get; set; }
    }
}
