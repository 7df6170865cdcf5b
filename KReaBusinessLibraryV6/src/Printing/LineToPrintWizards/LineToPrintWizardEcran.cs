/*
 * Abstract line base whose Action text and EI value every Paroi line shown here prints.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public abstract class LineToPrintWizardEcran : LineToPrintWizard
    {
        public string Action { get; set; }

        public Data EI { get; set; }
    }
}
