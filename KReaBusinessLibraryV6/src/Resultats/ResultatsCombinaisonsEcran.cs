using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats des combinaisons de charges d'une phase pour un écran, une entrée par combinaison
    /// demandée, dans l'ordre des combinaisons de la phase.
    /// </summary>
    public class ResultatsCombinaisonsEcran
    {
        public List<ResultatsELS> ResultatsELS { get; set; }
        public List<ResultatsELU> ResultatsELU { get; set; }

        public ResultatsCombinaisonsEcran()
        {
            ResultatsELS = new List<ResultatsELS>();
            ResultatsELU = new List<ResultatsELU>();
        }
    }
}
