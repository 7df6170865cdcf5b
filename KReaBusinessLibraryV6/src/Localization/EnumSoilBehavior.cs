namespace KReaBusinessLibraryV6.Localization
{
    /// <summary>
    /// Behaviour of a soil layer: drained or undrained.
    /// </summary>
    public enum EnumSoilBehavior
    {
        Drained,
        Undrained
    }
}
