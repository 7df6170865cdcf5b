using System;

namespace KReaBusinessLibraryV6
{
    public static class ExceptionManager
    {
        public static IExceptionManager Manager { get; set; }

        /// <summary>
        /// Logs the exception at the given level, then hands it to the manager, which decides
        /// whether it goes further; without a level it is an error.
        /// </summary>
        public static void ManageException(Exception e, LogLevel level = LogLevel.Error)
        {
            Logger.Instance?.Log(level, e.Message, e);
            Manager?.ManageException(e, level);
        }
    }
}
