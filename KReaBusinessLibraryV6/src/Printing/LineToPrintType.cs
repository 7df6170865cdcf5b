namespace KReaBusinessLibraryV6.Printing
{
    /// <summary>
    /// Famille de lignes d'assistants à imprimer : sols, écran ou ancrages.
    /// </summary>
    public enum LineToPrintType
    {
        Sols,
        Ecran,
        Ancrages
    }
}
