using System.Linq;
using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.CasDeCharges
{
    /// <summary>
    /// Combinaison de charges, repérée par son numéro dans le tableau des combinaisons.
    /// </summary>
    public class Combinaison
    {
        public int Numero { get; set; }
        public string Nom { get; set; }

        public Combinaison()
        {
            Nom = string.Empty;
        }

        /// <summary>
        /// Quand les combinaisons du projet sont actives, un chargement combinable doit appartenir
        /// à une des familles du tableau des combinaisons. Sans combinaisons actives, tout
        /// chargement convient.
        /// </summary>
        public static bool CheckCombinableFieldsIntegrity(ICombinable action, Project project)
        {
            TableauCombinaisons tableau = project?.ProjectOptions?.CombinaisonsDeCharges;
            if (tableau == null || !tableau.IsEnabled)
                return true;

            Famille famille = action.Familly;
            return famille != null && tableau.GetListeFamilles().Any(f => f.Nom == famille.Nom);
        }
    }
}
