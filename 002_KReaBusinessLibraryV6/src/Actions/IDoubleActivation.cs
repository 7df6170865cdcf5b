namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action désactivable qui peut être activée en deux temps (mise en place puis modification).
    /// </summary>
    public interface IDoubleActivation
    {
        /// <summary>
        /// Vrai si l'action en cours est une activation en deux temps.
        /// </summary>
        bool HasCurrentDoubleActivation { get; }
    }
}
