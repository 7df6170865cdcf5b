/*
 * Describes a LineToPrintWizardSols line with three Data values, C, Phi and Kh, and exposes them
 * as print columns after Action and NomCouche.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardKhChadeisson : LineToPrintWizardSols
    {
        public Data C { get; set; }

        public Data Phi { get; set; }

        public Data Kh { get; set; }


        /// <summary>
        /// Returns five entries, the shortest of the Kh lines here: two at
        /// FirstEnteteDataAssistantWidth and three at EnteteDataAssistantWidth. Kh comes last, as
        /// in the Balay and Schmitt lines.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("C",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Phi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Kh",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
