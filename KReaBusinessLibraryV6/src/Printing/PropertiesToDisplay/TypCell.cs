namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    /// <summary>
    /// Type de cellule d'une colonne imprimée.
    /// </summary>
    public enum TypCell
    {
        unique
    }
}
