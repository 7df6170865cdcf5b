namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    /// <summary>
    /// Description d'une colonne imprimée : la propriété lue sur la ligne.
    /// </summary>
    public interface IPropertiesToDisplay
    {
        string Property { get; }
    }
}
