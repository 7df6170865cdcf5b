using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Mise en forme des efforts d'un ancrage pour l'affichage et la synthèse.
    /// </summary>
    public interface IAnchorResultFormater
    {
        /// <summary>
        /// Texte décrivant l'ancrage et ses efforts.
        /// </summary>
        string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results);

        /// <summary>
        /// Indique si le moment est montré dans la synthèse.
        /// </summary>
        bool ShowMomentOnSynthesis { get; }

        /// <summary>
        /// Indique si l'effort est montré dans la synthèse.
        /// </summary>
        bool ShowForceOnSynthesis { get; }
    }
}
