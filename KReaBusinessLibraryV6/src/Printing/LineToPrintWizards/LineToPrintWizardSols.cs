/*
 * An abstract print line that adds the Action and NomCouche text fields shared by derived lines
 * such as LineToPrintWizardRankine.
 */
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public abstract class LineToPrintWizardSols : LineToPrintWizard
    {
        public string Action { get; set; }
        public string NomCouche { get; set; }
    }

}
