namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats ELS (valeurs caractéristiques) d'une phase pour un écran.
    /// </summary>
    public class ResultatsELS : Resultats<LigneResultatsELS>
    {
    }
}
