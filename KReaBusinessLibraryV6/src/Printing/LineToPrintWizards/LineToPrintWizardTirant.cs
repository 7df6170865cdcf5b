/*
 * A print line for one tirant wizard row. It adds six Data values (Tp, F, Y, DeltaE, PIn and POut)
 * to LineToPrintWizardAncrage and defines the full column layout used to print the row.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;
using Data = KReaBusinessLibraryV6.ConvertibleData.Data;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardTirant : LineToPrintWizardAncrage
    {
        public Data Tp { get; set; }
        public Data F { get; set; }
        public Data Y { get; set; }
        public Data DeltaE { get; set; }
        public Data PIn { get; set; }
        public Data POut { get; set; }

        /// <summary>
        /// Builds a new list on each call, so callers can alter it without side effects. Each entry
        /// pairs a name string with ConfigPrinting.EnteteDataAssistantWidth and TypCell.unique, so
        /// all twelve columns share one width. The order is Numero, E, S, Lu, Eh, then the six
        /// values declared here, with K placed between PIn and POut; inserting or reordering names
        /// changes the printed column sequence.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>
            {
               new PropertiesToDisplay.PropertiesToDisplay(
                     "Numero",
                     ConfigPrinting.EnteteDataAssistantWidth,
                     TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "E",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "S",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Lu",
                     ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Eh",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Tp",
                     ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "F",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Y",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "DeltaE",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "PIn",
                     ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "K",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "POut",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique)
            };
        }
    }
}
