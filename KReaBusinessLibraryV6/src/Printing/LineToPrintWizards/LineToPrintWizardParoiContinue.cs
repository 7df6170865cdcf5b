/*
 * Describes a LineToPrintWizardEcran line with four Data values, E, R, Ep and Rc, printed as
 * columns together with the inherited Action and EI.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardParoiContinue : LineToPrintWizardEcran
    {
        public Data E { get; set; }

        public Data R { get; set; }
        public Data Ep { get; set; }

        public Data Rc { get; set; }

        /// <summary>
        /// Returns six entries, with only Action at FirstEnteteDataAssistantWidth. EI is slotted
        /// between Ep and Rc, so here it is not the last column as it is in the composite lines.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("R",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Ep",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Rc",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
