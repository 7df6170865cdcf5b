using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats de la vérification de l'équilibre vertical du mur dans le cas d'un calcul en mur indépendant
    /// </summary>
    public class VerifBilanVertMISS
    {
        /// <summary>
        /// Résultante verticale des efforts de pression des terres sur le mur Pv,d
        /// </summary>
        public Data ResultanteVerticalPressionTerres { get; set; }

        /// <summary>
        /// Résultante verticale des effors sur les tirants Tv,d
        /// </summary>
        public Data ResultanteVerticalEffortsTirants { get; set; }

        /// <summary>
        /// Résultante verticale des efforts sur les lignes d'acton F
        /// </summary>
        public Data ResultanteVerticalEffortsLineaires { get; set; }

        /// <summary>
        /// Poids du mur P,d
        /// </summary>
        public Data PoidsEcran { get; set; }

        /// <summary>
        /// Résultante verticale des efforts sur le mur R,v,d
        /// </summary>
        public Data ResultanteEffortsVerticaux { get; set; }

        /// <summary>
        /// Indique si la résultante est vers le bas ou vers le haut
        /// </summary>
        public bool EstVersLeBasResultante
        {
            get
            {
                // A zero resultant counts as downward, so positive values of Rv,d are taken as
                // pointing down.
                return ResultanteEffortsVerticaux.Value >= 0;
            }
        }

        /// <summary>
        /// Each value is given its symbol and the force unit here, all five with the same final
        /// flag set to true. EstVersLeBasResultante reads ResultanteEffortsVerticaux.Value
        /// directly.
        /// </summary>
        public VerifBilanVertMISS()
        {
            ResultanteVerticalPressionTerres = DataHelper.GetInitializedData(ResultanteVerticalPressionTerres,
                "Pv,d", EnumDataType.Effort, true);
            ResultanteVerticalEffortsTirants = DataHelper.GetInitializedData(ResultanteVerticalEffortsTirants,
                "Tv,d", EnumDataType.Effort, true);
            ResultanteVerticalEffortsLineaires = DataHelper.GetInitializedData(ResultanteVerticalEffortsLineaires,
                "Fv,d", EnumDataType.Effort, true);
            ResultanteEffortsVerticaux = DataHelper.GetInitializedData(ResultanteEffortsVerticaux,
                "Rv,d", EnumDataType.Effort, true);
            PoidsEcran = DataHelper.GetInitializedData(PoidsEcran,
                "P,d", EnumDataType.Effort, true);
        }
    }
}
