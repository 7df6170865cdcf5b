using System;

namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Handles the exceptions that the library catches (see <see cref="ExceptionManager.Manager"/>).
    /// </summary>
    public interface IExceptionManager
    {
        /// <summary>
        /// Reports, swallows or rethrows an exception depending on its level.
        /// </summary>
        void ManageException(Exception e, LogLevel level);
    }
}
