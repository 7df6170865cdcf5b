namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action 3D placée par un seul point sur un écran (un nœud).
    /// </summary>
    public interface ISingleCoordinateAction
    {
    }
}
