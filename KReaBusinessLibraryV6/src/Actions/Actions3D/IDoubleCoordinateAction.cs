namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action 3D placée par deux points sur les écrans (deux nœuds).
    /// </summary>
    public interface IDoubleCoordinateAction
    {
    }
}
