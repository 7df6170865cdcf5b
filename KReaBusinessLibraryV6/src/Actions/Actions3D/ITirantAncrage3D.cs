namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Tirant d'ancrage d'un projet 3D.
    /// </summary>
    public interface ITirantAncrage3D
    {
    }
}
