namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Lecteur des résultats de calcul d'un projet.
    /// </summary>
    public interface IResultDecoder
    {
    }
}
