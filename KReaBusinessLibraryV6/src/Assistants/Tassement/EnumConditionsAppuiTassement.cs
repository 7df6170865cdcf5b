namespace KReaBusinessLibraryV6.Assistants.Tassement
{
    /// <summary>
    /// Conditions d'appui de l'écran pour l'estimation des tassements.
    /// </summary>
    public enum EnumConditionsAppuiTassement
    {
        EcranConsole
    }
}
