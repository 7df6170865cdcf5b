/*
 * Forwards exceptions to a replaceable IExceptionManager; when Manager is unset, ManageException
 * drops them silently.
 */
using System;

namespace KReaBusinessLibraryV6
{
    public static class ExceptionManager
    {
        public static IExceptionManager Manager { get; set; }

        public static void ManageException(Exception e, LogLevel level = LogLevel.Error)
        {
            Manager?.ManageException(e, level);
        }
    }
}
