/*
 * Describes a LineToPrintWizardSols line with four Data values, Em, Alpha, A and Kh, and lists
 * them as print columns after Action and NomCouche.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardKhBalay : LineToPrintWizardSols
    {
        public Data Em { get; set; }

        public Data Alpha { get; set; }

        public Data A { get; set; }

        public Data Kh { get; set; }


        /// <summary>
        /// Returns six entries in declaration order, built afresh on each call. It matches
        /// LineToPrintWizardKhSchmitt's list except that A stands where Schmitt has EI, and Kh is
        /// the last column in both.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("NomCouche",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Em",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Alpha",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("A",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Kh",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
