namespace KReaBusinessLibraryV6.Actions.Enums
{
    /// <summary>
    /// Kind of results printed on a 3D cross-section.
    /// </summary>
    public enum EnumCoupeResultats
    {
    }
}
