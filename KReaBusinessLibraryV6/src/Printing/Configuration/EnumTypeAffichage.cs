namespace KReaBusinessLibraryV6.Printing.Configuration
{
    /// <summary>
    /// Type de résultats affichés à l'impression.
    /// </summary>
    public enum EnumTypeAffichage
    {
        Els
    }
}
