namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Resultat de la convergence pour une ITERATION phase
    /// </summary>
    public record struct ConvergenceStatut(int Statut, int Iterations, int Oscillations);
}
