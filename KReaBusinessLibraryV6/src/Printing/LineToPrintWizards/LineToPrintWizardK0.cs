/*
 * Describes a LineToPrintWizardSols line with four Data values, Phi, Beta, Roc and K0, and exposes
 * them as print columns after Action and NomCouche.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardK0 : LineToPrintWizardSols
    {
        public Data Phi { get; set; }

        public Data Beta { get; set; }

        public Data Roc { get; set; }
        public Data K0 { get; set; }

        /// <summary>
        /// Returns six entries in declaration order. Action and NomCouche take
        /// FirstEnteteDataAssistantWidth, and the four Data columns take EnteteDataAssistantWidth.
        /// A new list is made per call, so callers may alter it freely.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Phi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Beta",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Roc",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("K0",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
