using System;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Localization;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Base of the test classes that check texts by their keys, whatever localizer an earlier test
    /// left: the library's localizer returns each key itself during a test, and is put back after.
    /// </summary>
    public abstract class KeyLocalizedTests : IDisposable
    {
        private readonly ILocalizer _savedLocalizer = Project.Localizer;

        protected KeyLocalizedTests() => Project.Localizer = new KeyLocalizer();

        public virtual void Dispose() => Project.Localizer = _savedLocalizer;

        /// <summary>Returns the key itself, so texts can be checked without resources.</summary>
        public sealed class KeyLocalizer : ILocalizer
        {
            public string this[string code, LocalizedGroup group = LocalizedGroup.Controls] => code;
        }
    }
}
