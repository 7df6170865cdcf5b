using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Actions;
using System;

namespace KReaBusinessLibraryV6.Snapshots
{
    //La classe PlanViewSnapParameters correspond au paramètres
    //des instantanés des vues en plan.
    public class PlanViewSnapParameters
    {
        // Z
        public Data Z { get; set; }
        // type de grandeur
        public EnumSubResults3D TypeGrandeur { get; set; }
        // facteur d'échelle
        public Data FacteurEchelle { get; set; }
        // Action de liernes
        public KReaAction LierneAction { get; set; }

        //Retourne une copie des paramètres
        public PlanViewSnapParameters Copy()
        {
            // The copy shares the same Z, FacteurEchelle and LierneAction instances as the source.
            return new PlanViewSnapParameters()
            {
                Z = this.Z,
                TypeGrandeur = this.TypeGrandeur,
                FacteurEchelle = this.FacteurEchelle,
                LierneAction = this.LierneAction

            };
        }
    }
}
