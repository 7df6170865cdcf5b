using KReaBusinessLibraryV6.Resultats;

namespace KReaBusinessLibraryV6.CasDeCharges
{
    /// <summary>
    /// Lecteur des résultats des combinaisons de charges d'une phase.
    /// </summary>
    public interface ICombinaisonsDecoder
    {
        /// <summary>
        /// Résultats de chaque combinaison demandée pour la phase, pour chaque écran, dans l'ordre
        /// de TableauCombinaisons.GetCombinaisonsDemandeesForPhase.
        /// </summary>
        ResultatsCombinaisons GetResultatsCombinaisonsForPhase(Phase phase);
    }
}
