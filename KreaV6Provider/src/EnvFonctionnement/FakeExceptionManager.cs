/*
 * Exception handler whose ManageException rethrows an exception reported at FATAL and drops it at
 * every other level; the three mode flags are plain stored properties.
 */
using System;
using KReaBusinessLibraryV6;

namespace KreaV6Provider.Krea.EnvFonctionnement
{
    class FakeExceptionManager : IExceptionManager
    {
        public bool SilentMode
        {
            get;set;
        }

        public bool ThrowMode
        {
            get;set;
        }

        public bool NoisyMode
        {
            get;set;
        }

        public void ManageException(Exception e, LogLevel level)
        {
            if (level == LogLevel.FATAL)
            {
                throw e;
            }
        }
    }
}
