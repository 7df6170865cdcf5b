/*
 * Describes a LineToPrintWizardEcran line carrying a Profile string and nine Data values. Each of
 * them, together with the inherited Action and EI, becomes a print column, giving the longest list
 * among these lines.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardParoiCompositePieuxMixte : LineToPrintWizardEcran
    {
        /// <summary>
        /// Profile is text and, like Action, is printed at FirstEnteteDataAssistantWidth.
        /// </summary>
        public string Profile { get; set; }

        public Data E1 { get; set; }

        public Data Eh1 { get; set; }
        public Data D1 { get; set; }
        public Data Ep1 { get; set; }

        public Data I1 { get; set; }
        /// <summary>
        /// E12 and D2 are the two columns this line has beyond
        /// LineToPrintWizardParoiCompositeProfileMetallique, whose list is otherwise the same in
        /// order and widths.
        /// </summary>
        public Data E12 { get; set; }
        public Data D2 { get; set; }
        public Data E2 { get; set; }
        public Data Ep2 { get; set; }


        /// <summary>
        /// Returns twelve entries: two at FirstEnteteDataAssistantWidth and ten at
        /// EnteteDataAssistantWidth, with EI last. The strings copy the property names, so a rename
        /// must be mirrored here by hand.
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
                new PropertiesToDisplay.PropertiesToDisplay("E12",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("D2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Ep2",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
