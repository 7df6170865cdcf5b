/*
 * Describes a LineToPrintWizardEcran line with five Data values, E1, Eh1, D1, E2 and Ep2. It lists
 * them as print columns between the inherited Action and EI.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardParoiCompositePieuxCirculaire : LineToPrintWizardEcran
    {
        public Data E1 { get; set; }

        public Data Eh1 { get; set; }
        public Data D1 { get; set; }
        public Data E2 { get; set; }
        public Data Ep2 { get; set; }


        /// <summary>
        /// Returns seven entries, with only Action at FirstEnteteDataAssistantWidth. Unlike the
        /// Mixte and ProfileMetallique lines, there is no Profile, Ep1 or I1 column. The inherited
        /// EI comes last, after Ep2.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Eh1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("D1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Ep2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
