/*
 * Abstract wizard base that adds a Numero string and five Data values (E, S, Lu, Eh, K) and still
 * leaves GetPropertiesToDisplay to subclasses.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public abstract class LineToPrintWizardAncrage : LineToPrintWizard
    {
        public string Numero { get; set; }
        public Data E { get; set; }
        public Data S { get; set; }
        public Data Lu { get; set; }
        public Data Eh { get; set; }
        public Data K { get; set; }
    }
}
