using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.CasDeCharges
{
    /// <summary>
    /// Tableau des combinaisons de charges du projet : familles de charges, combinaisons définies
    /// et, pour chaque phase de calcul, les combinaisons demandées. Enregistré avec les options du
    /// projet.
    /// </summary>
    public class TableauCombinaisons
    {
        public bool IsEnabled { get; set; }

        public List<Famille> Familles { get; set; }

        public List<Combinaison> Combinaisons { get; set; }

        /// <summary>
        /// Une ligne par phase de calcul, la phase initiale exclue : la phase d'index n correspond
        /// à la ligne n - 1.
        /// </summary>
        public List<TableauPhasageRow> PhasageCombinaisons { get; set; }

        public TableauCombinaisons()
        {
            Familles = new List<Famille>();
            Combinaisons = new List<Combinaison>();
            PhasageCombinaisons = new List<TableauPhasageRow>();
        }

        /// <summary>
        /// Familles de charges du tableau (copie de la liste).
        /// </summary>
        public List<Famille> GetListeFamilles()
        {
            return new List<Famille>(Familles);
        }

        /// <summary>
        /// Combinaisons demandées pour la phase d'index indexPhase dans la liste ordonnée des
        /// phases, triées par numéro. La phase initiale et un index hors du tableau n'en ont aucune.
        /// Les résultats des combinaisons d'une phase sont rangés dans cet ordre.
        /// </summary>
        public List<Combinaison> GetCombinaisonsDemandeesForPhase(int indexPhase)
        {
            if (indexPhase < 1 || indexPhase > PhasageCombinaisons.Count)
                return new List<Combinaison>();

            return PhasageCombinaisons[indexPhase - 1].CombinaisonsDemandees.OrderBy(c => c.Numero).ToList();
        }

        /// <summary>
        /// Numéro de phase sous lequel le calcul range les résultats de la combinaison pour la phase
        /// indexPhase. Les phases de calcul portent les numéros 1 à N (N lignes du tableau) ; viennent
        /// ensuite les combinaisons demandées, phase après phase, dans l'ordre de
        /// GetCombinaisonsDemandeesForPhase. Exemple : 3 phases demandant 2, 1 et 2 combinaisons, la
        /// 2e combinaison de la phase 3 porte le numéro 3 + 2 + 1 + 2 = 8. Renvoie -1 si la
        /// combinaison n'est pas demandée pour cette phase.
        /// </summary>
        public int GetNumeroPhaseCombinaison(int indexPhase, Combinaison combinaison)
        {
            int position = GetCombinaisonsDemandeesForPhase(indexPhase).FindIndex(c => c.Numero == combinaison.Numero);
            if (position < 0)
                return -1;

            int numero = PhasageCombinaisons.Count;
            for (int i = 1; i < indexPhase; i++)
            {
                numero += GetCombinaisonsDemandeesForPhase(i).Count;
            }

            return numero + position + 1;
        }

        /// <summary>
        /// Ajoute la ligne d'une nouvelle phase placée en fin de phasage, sans combinaison demandée.
        /// </summary>
        public void AddPhase()
        {
            PhasageCombinaisons.Add(new TableauPhasageRow { NumPhase = PhasageCombinaisons.Count + 1 });
        }

        /// <summary>
        /// Après lecture d'un projet, remplace les combinaisons demandées par chaque phase, lues
        /// comme des copies, par les instances de Combinaisons de même numéro, afin qu'une
        /// combinaison demandée par plusieurs phases soit un seul objet. Renvoie false si une
        /// combinaison demandée n'existe pas dans le tableau.
        /// </summary>
        public bool CheckAndRestoreReferences()
        {
            foreach (TableauPhasageRow row in PhasageCombinaisons)
            {
                for (int i = 0; i < row.CombinaisonsDemandees.Count; i++)
                {
                    Combinaison reference = Combinaisons.Find(c => c.Numero == row.CombinaisonsDemandees[i].Numero);
                    if (reference == null)
                        return false;

                    row.CombinaisonsDemandees[i] = reference;
                }
            }

            return true;
        }
    }
}
