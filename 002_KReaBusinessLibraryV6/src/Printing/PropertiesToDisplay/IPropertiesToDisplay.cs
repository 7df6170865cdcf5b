namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    /// <summary>
    /// Description d'une colonne imprimée : propriété lue, taille de cellule et affichage.
    /// </summary>
    public interface IPropertiesToDisplay
    {
        int Width { get; set; }
        int Height { get; set; }
        string Property { get; set; }
        bool Display { get; set; }
        bool IsIndex { get; set; }
        TypCell TypCell { get; set; }
    }
}
