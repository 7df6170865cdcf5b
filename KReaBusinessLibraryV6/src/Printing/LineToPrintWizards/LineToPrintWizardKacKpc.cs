/*
 * Describes a LineToPrintWizardSols line with a Coefficient string and three Data values, Phi,
 * DeltaSurPhi and Valeur, all printed as columns after Action and NomCouche.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardKacKpc : LineToPrintWizardSols
    {
        public string Coefficient { get; set; }

        public Data Phi { get; set; }

        public Data DeltaSurPhi { get; set; }
        public Data Valeur { get; set; }

        /// <summary>
        /// Returns six entries, the LineToPrintWizardCoulomb columns minus Beta and Lambda.
        /// Coefficient again uses EnteteDataAssistantWidth although it is a string, and each call
        /// builds a new list.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Coefficient",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Phi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("DeltaSurPhi",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Valeur",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
