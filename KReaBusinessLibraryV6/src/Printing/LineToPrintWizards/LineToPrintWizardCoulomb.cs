/*
 * Describes a LineToPrintWizardSols line carrying the string Coefficient and five Data values. It
 * lists all six as print columns after the leading Action and NomCouche entries.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardCoulomb : LineToPrintWizardSols
    {
        /// <summary>
        /// Coefficient is text, yet it is printed with EnteteDataAssistantWidth like the Data
        /// columns, not with the FirstEnteteDataAssistantWidth used for Action and NomCouche.
        /// </summary>
        public string Coefficient { get; set; }

        public Data Phi { get; set; }

        public Data Beta { get; set; }
        public Data Lambda { get; set; }
        public Data DeltaSurPhi { get; set; }
        public Data Valeur { get; set; }

        /// <summary>
        /// Returns eight entries: two at FirstEnteteDataAssistantWidth and six at
        /// EnteteDataAssistantWidth. The names are plain strings, so renaming a property leaves its
        /// entry unchanged.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Coefficient",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Phi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Beta",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Lambda",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("DeltaSurPhi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Valeur",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
