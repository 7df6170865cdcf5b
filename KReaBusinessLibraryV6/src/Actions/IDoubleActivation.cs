namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action désactivable qui peut être activée en deux temps (mise en place puis modification).
    /// </summary>
    public interface IDoubleActivation
    {
    }
}
