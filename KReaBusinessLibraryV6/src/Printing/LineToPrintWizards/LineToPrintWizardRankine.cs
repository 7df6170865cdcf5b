/*
 * A print line for one Rankine wizard row. It holds a text Coefficient and three Data values, Phi,
 * Beta and Valeur, on top of the Action and NomCouche fields from LineToPrintWizardSols, and
 * defines the column layout used to print them.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;
using Data = KReaBusinessLibraryV6.ConvertibleData.Data;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public class LineToPrintWizardRankine : LineToPrintWizardSols
    {
        public string Coefficient { get; set; }
        public Data Phi { get; set; }
        public Data Beta { get; set; }
        public Data Valeur { get; set; }
        /// <summary>
        /// Builds a new list on each call, so callers can alter it without side effects. The names
        /// follow the six properties in declaration order, base class first; Action and NomCouche
        /// use FirstEnteteDataAssistantWidth, the other four use EnteteDataAssistantWidth, and
        /// every column is TypCell.unique.
        /// </summary>
        public override List<IPropertiesToDisplay> GetPropertiesToDisplay()
        {
            return new List<IPropertiesToDisplay>
            {
                new PropertiesToDisplay.PropertiesToDisplay(
                    "Action",
                    ConfigPrinting.FirstEnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "NomCouche",
                        ConfigPrinting.FirstEnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Coefficient",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
               new PropertiesToDisplay.PropertiesToDisplay(
                     "Phi",
                     ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
              new PropertiesToDisplay.PropertiesToDisplay(
                    "Beta",
                    ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique),
               new PropertiesToDisplay.PropertiesToDisplay(
                     "Valeur",
                     ConfigPrinting.EnteteDataAssistantWidth,
                    TypCell.unique)
            };
        }

    }
}
