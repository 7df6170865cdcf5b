/*
 * Describes a LineToPrintWizardSols line with four Data values, Em, Alpha, EI and Kh, and lists
 * them as print columns after Action and NomCouche.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardKhSchmitt : LineToPrintWizardSols
    {
        public Data Em { get; set; }

        public Data Alpha { get; set; }

        /// <summary>
        /// EI is declared on this class itself, whereas the Paroi lines get their EI from
        /// LineToPrintWizardEcran.
        /// </summary>
        public Data EI { get; set; }

        public Data Kh { get; set; }

        /// <summary>
        /// Returns six entries in declaration order with Kh last, all built afresh per call.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Em",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Alpha",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Kh",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
