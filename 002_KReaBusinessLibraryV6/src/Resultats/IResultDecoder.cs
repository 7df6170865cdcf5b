namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Lecteur des résultats de calcul d'un projet.
    /// </summary>
    public interface IResultDecoder
    {
        /// <summary>
        /// Charge dans les phases du projet les résultats de son dernier calcul. Renvoie false si
        /// la lecture a échoué.
        /// </summary>
        bool ChargeResultatsProjet(Project projet);
    }
}
