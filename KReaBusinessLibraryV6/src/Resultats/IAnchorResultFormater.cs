namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Mise en forme des efforts d'un ancrage pour l'affichage et la synthèse.
    /// </summary>
    public interface IAnchorResultFormater
    {
    }
}
