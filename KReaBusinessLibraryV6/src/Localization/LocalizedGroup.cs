namespace KReaBusinessLibraryV6.Localization
{
    /// <summary>
    /// Resource group in which a localization key is looked up.
    /// </summary>
    public enum LocalizedGroup
    {
        Controls,
        Printing,
        Erreurs,
        Messages,
        Enums,
        Enumerations
    }
}
