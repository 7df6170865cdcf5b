/*
 * Gives a LineToPrintWizardAncrage subclass the same six columns, in the same order and with the
 * same width, as LineToPrintWizardAncrageLiaison.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardButon : LineToPrintWizardAncrage
    {
        /// <summary>
        /// The list is a copy of the one in LineToPrintWizardAncrageLiaison rather than a shared
        /// call. A change to either class's columns must be repeated in the other if both are to
        /// stay alike.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Numero",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("E",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("S",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Lu",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Eh",ConfigPrinting.EnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("K",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
