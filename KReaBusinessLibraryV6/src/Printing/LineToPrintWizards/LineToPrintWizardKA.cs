/*
 * Describes a LineToPrintWizardSols line with a Coefficient string and five Data values, all
 * exposed as print columns behind the leading Action and NomCouche entries.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardKA : LineToPrintWizardSols
    {
        /// <summary>
        /// Text value, but printed at EnteteDataAssistantWidth rather than
        /// FirstEnteteDataAssistantWidth.
        /// </summary>
        public string Coefficient { get; set; }

        public Data Lambda { get; set; }

        public Data Phi { get; set; }

        public Data DeltaSurPhi { get; set; }
        public Data BetaSurPhi { get; set; }
        public Data Valeur { get; set; }

        /// <summary>
        /// Returns eight entries whose order follows the property declarations, so Lambda comes
        /// before Phi. This differs from LineToPrintWizardCoulomb, where Phi precedes Lambda. Among
        /// the lines here, BetaSurPhi appears only in this list.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Coefficient",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Lambda",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Phi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("DeltaSurPhi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("BetaSurPhi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Valeur",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
