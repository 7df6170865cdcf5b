namespace KReaBusinessLibraryV6.Assistants.Tassement
{
    /// <summary>
    /// Forme de la cuvette de tassement derrière l'écran.
    /// </summary>
    public enum EnumTypeCuvetteTassement
    {
        TassementEnSurface
    }
}
