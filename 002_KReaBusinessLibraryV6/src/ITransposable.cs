namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Object whose levels can be moved from one reference to another.
    /// </summary>
    public interface ITransposable
    {
        /// <summary>
        /// Shifts every level of the object by <paramref name="refValue"/>.
        /// </summary>
        void Transpose(double refValue);
    }
}
