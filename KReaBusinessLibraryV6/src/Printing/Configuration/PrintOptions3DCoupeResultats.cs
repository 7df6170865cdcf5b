using KReaBusinessLibraryV6.Actions.Enums;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Printing.Configuration
{
    /// <summary>
    /// Options for printing cross-section results in 3D.
    /// </summary>
    public class PrintOptions3DCoupeResultats
    {
        //Le calul de coupe est il demandé
        public bool IsChecked { get; set; }

        //liste des ecrans selectionnées
        public List<int> SelectedEcrans { get; set; }

        //Quels types de résultats doivent etre afficher
        public EnumCoupeResultats ResultToPrint { get; set; }
    }
}
