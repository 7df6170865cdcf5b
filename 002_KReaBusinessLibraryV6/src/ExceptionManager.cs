using System;

namespace KReaBusinessLibraryV6
{
    public static class ExceptionManager
    {
        public static IExceptionManager Manager { get; set; }

        public static void ManageException(Exception e, LogLevel level)
        {
            Manager?.ManageException(e, level);
        }
    }
}
