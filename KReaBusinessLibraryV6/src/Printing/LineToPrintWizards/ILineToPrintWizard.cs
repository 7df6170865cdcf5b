using System.Collections.Generic;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    /// <summary>
    /// Ligne d'impression d'un assistant : décrit les colonnes à afficher.
    /// </summary>
    public interface ILineToPrintWizard
    {
        /// <summary>
        /// Colonnes à imprimer pour ce type de ligne.
        /// </summary>
        List<IPropertiesToDisplay> GetPropertiesToDisplay();
    }
}
