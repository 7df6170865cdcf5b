namespace KReaBusinessLibraryV6.Assistants.Tassement
{
    /// <summary>
    /// Nature du sol pour l'estimation des tassements.
    /// </summary>
    public enum EnumTypeSolTassement
    {
        Sable
    }
}
