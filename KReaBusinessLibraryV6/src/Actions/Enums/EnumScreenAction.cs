namespace KReaBusinessLibraryV6.Actions.Enums
{
    /// <summary>
    /// Whether a result view shows a screen or an action.
    /// </summary>
    public enum EnumScreenAction
    {
        Screen
    }
}
