namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Severity of a log message or of a managed exception.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        INFO = Info,
        Warning,
        Error,
        FATAL
    }
}
