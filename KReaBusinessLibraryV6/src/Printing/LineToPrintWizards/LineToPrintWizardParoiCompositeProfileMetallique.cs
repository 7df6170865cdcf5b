/*
 * Describes a LineToPrintWizardEcran line carrying a Profile string and seven Data values. It
 * lists all of them, with the inherited Action and EI, as print columns.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardParoiCompositeProfileMetallique : LineToPrintWizardEcran
    {
        /// <summary>
        /// Text column placed second and sized with FirstEnteteDataAssistantWidth, like Action.
        /// </summary>
        public string Profile { get; set; }
        public Data E1 { get; set; }

        public Data Eh1 { get; set; }
        public Data D1 { get; set; }

        public Data Ep1 { get; set; }

        public Data I1 { get; set; }
        public Data E2 { get; set; }
        public Data Ep2 { get; set; }


        /// <summary>
        /// Returns ten entries, the LineToPrintWizardParoiCompositePieuxMixte list without E12 and
        /// D2. Compared with LineToPrintWizardParoiCompositePieuxCirculaire, it adds Profile, Ep1
        /// and I1. A fresh list is built on every call.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Profile",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Eh1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("D1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Ep1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("I1",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Ep2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
