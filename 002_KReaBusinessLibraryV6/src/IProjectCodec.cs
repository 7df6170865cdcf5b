namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Reads and writes a project file.
    /// </summary>
    public interface IProjectCodec
    {
        /// <summary>
        /// Reads the project stored in <paramref name="fromFile"/>.
        /// </summary>
        Project Read(string fromFile);

        /// <summary>
        /// Writes <paramref name="project"/> to <paramref name="toFile"/>.
        /// </summary>
        void Save(Project project, string toFile);
    }
}
