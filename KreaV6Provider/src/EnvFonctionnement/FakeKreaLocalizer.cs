/*
 * Localizer whose indexer returns an empty string for every code and group, so no lookup yields
 * translated text.
 */
using KReaBusinessLibraryV6.Localization;

namespace KreaV6Provider.Krea.EnvFonctionnement
{
    class FakeKreaLocalizer : KReaBusinessLibraryV6.Localization.ILocalizer
    {
        string ILocalizer.this[string code, LocalizedGroup group]
        {
            get
            {
                return "";
            }
        }
    }
}
