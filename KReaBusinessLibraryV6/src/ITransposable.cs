namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Object whose levels can be moved from one reference to another.
    /// </summary>
    public interface ITransposable
    {
    }
}
