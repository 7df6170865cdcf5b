namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Writes a project file.
    /// </summary>
    public interface IProjectCodec
    {
        /// <summary>
        /// Writes <paramref name="project"/> to <paramref name="toFile"/>.
        /// </summary>
        void Save(Project project, string toFile);
    }
}
