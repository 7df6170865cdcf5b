/*
 * Supplies the six column entries, Numero, E, S, Lu, Eh and K, that this line prints, each paired
 * with ConfigPrinting.EnteteDataAssistantWidth.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardAncrageLiaison : LineToPrintWizardAncrage
    {
        /// <summary>
        /// Builds a fresh list on each call, so a caller that edits the result does not change what
        /// later calls return. Unlike the lines that start with Action, no entry here uses
        /// FirstEnteteDataAssistantWidth.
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
