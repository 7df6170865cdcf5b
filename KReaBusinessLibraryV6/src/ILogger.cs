namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Writes the library's log messages (see <see cref="Logger.Instance"/>).
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a message at the given level.
        /// </summary>
        void Log(LogLevel iMyLogLevel, string iStrMessage);
    }
}
