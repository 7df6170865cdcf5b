/*
 * Describes a LineToPrintWizardEcran line carrying two strings, Type and Section, with no Data
 * values of its own.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardParoiPile : LineToPrintWizardEcran
    {
        public string Type { get; set; }
        public string Section { get; set; }

        /// <summary>
        /// Returns four entries. Action, Type and Section each take FirstEnteteDataAssistantWidth,
        /// leaving the inherited EI as the single column at EnteteDataAssistantWidth.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>()
            {
                new PropertiesToDisplay.PropertiesToDisplay("Action",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Type",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("Section",ConfigPrinting.FirstEnteteDataAssistantWidth),
                new PropertiesToDisplay.PropertiesToDisplay("EI",ConfigPrinting.EnteteDataAssistantWidth),
            };
        }
    }
}
