namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action qui sait produire ses lignes d'impression.
    /// </summary>
    public interface IPrintableAction
    {
    }
}
