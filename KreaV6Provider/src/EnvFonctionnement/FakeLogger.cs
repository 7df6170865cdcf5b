/*
 * Logger whose three methods ignore their arguments, so every message sent to it while it is
 * Logger.Instance, load timings included, is discarded.
 */
using System;
using KReaBusinessLibraryV6;

namespace KreaV6Provider.Krea.EnvFonctionnement
{
    class FakeLogger : ILogger
    {
        public void Log(LogLevel iMyLogLevel, string iStrMessage)
        {
        }

        public void Log(LogLevel iMyLogLevel, string iStrMessage, Exception iEException)
        {
        }

        public void LogAction(string parent, string message)
        {
        }
    }
}
