namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action 3D rattachée à une liste d'écrans de la structure.
    /// </summary>
    public interface IChoiceMultipleScreen
    {
    }
}
