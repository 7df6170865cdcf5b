using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Vérification de l'équilibre de la butée dans le cas du mur en 'Mur indépendant sans soutien'
    /// </summary>
    public class VerifDefButMISS
    {
        /// <summary>
        /// Valeur calcul Butée DROITE
        /// </summary>
        public Data ValeurCalculResultanteButeeMobilisee { get; set; }
        /// <summary>
        /// Valeur calcul Butée GAUCHE
        /// </summary>
        public Data ValeurCalculResultanteButeeMobilisable { get; set; }

        /// <summary>
        /// Rapport entre la résultante mobilisée et la résultante mobilisable
        /// </summary>
        public Data RapportButeesCalcul
        {
            get
            {
                var rapportResultantesButees = new Data("RapportButeesDroite", EnumDataType.SansUnite, false);
                // A zero mobilised resultant would divide by zero, so the ratio is set to 1000
                // instead, and the check then passes.
                if (ValeurCalculResultanteButeeMobilisee.Value != 0)
                {
                    // Mobilisable over mobilised. For example, Bm,k = 300 and Bt,k = 200 give 1.5.
                    rapportResultantesButees.Value = ValeurCalculResultanteButeeMobilisable.Value / ValeurCalculResultanteButeeMobilisee.Value;
                }
                else
                {
                    rapportResultantesButees.Value = 1000;
                }

                return rapportResultantesButees;
            }
        }

        /// <summary>
        /// Indique que la vérification est correcte
        /// </summary>
        public bool EstJustifie
        {
            get
            {
                // The comparison is strict, so equal resultants (ratio 1) fail the check.
                return RapportButeesCalcul.Value > 1;
            }
        }

        public VerifDefButMISS()
        {
            ValeurCalculResultanteButeeMobilisee = DataHelper.GetInitializedData(ValeurCalculResultanteButeeMobilisee,
                "Bt,k", EnumDataType.Effort, true);
            ValeurCalculResultanteButeeMobilisable = DataHelper.GetInitializedData(ValeurCalculResultanteButeeMobilisable,
                "Bm,k", EnumDataType.Effort, true);
        }
    }
}
