using System.Collections.Generic;

namespace KReaBusinessLibraryV6.CasDeCharges
{
    /// <summary>
    /// Ligne du tableau des combinaisons pour une phase de calcul : les combinaisons demandées pour
    /// cette phase.
    /// </summary>
    public class TableauPhasageRow
    {
        /// <summary>
        /// Numéro de la phase (index dans la liste ordonnée des phases) ; la phase initiale n'a pas
        /// de ligne, la ligne i porte donc le numéro i + 1.
        /// </summary>
        public int NumPhase { get; set; }

        public List<Combinaison> CombinaisonsDemandees { get; set; }

        public TableauPhasageRow()
        {
            CombinaisonsDemandees = new List<Combinaison>();
        }
    }
}
