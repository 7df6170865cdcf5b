using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats ELU d'une phase pour un écran : ResultatsELUMEL pour un écran en console
    /// (équilibre limite), ResultatsELUMISS sinon.
    /// </summary>
    public abstract class ResultatsELU : Resultats<LigneResultatsELU>
    {
        /// <summary>
        /// Méthode de calcul ELU d'un résultat : équilibre limite ou mur indépendant.
        /// </summary>
        public enum EnumTypeResultatELU
        {
            MEL,
            MISS
        }

        public Data ValeurCalculMomentFlechissantMin { get; set; }
        public Data ValeurCalculMomentFlechissantMax { get; set; }
        public Data ValeurCalculEffortTranchantMin { get; set; }
        public Data ValeurCalculEffortTranchantMax { get; set; }

        protected ResultatsELU()
        {
            ValeurCalculMomentFlechissantMin = DataHelper.GetInitializedData(ValeurCalculMomentFlechissantMin, "M,d", EnumDataType.Moment, true);
            ValeurCalculMomentFlechissantMax = DataHelper.GetInitializedData(ValeurCalculMomentFlechissantMax, "M,d", EnumDataType.Moment, true);
            ValeurCalculEffortTranchantMin = DataHelper.GetInitializedData(ValeurCalculEffortTranchantMin, "V,d", EnumDataType.Effort, true);
            ValeurCalculEffortTranchantMax = DataHelper.GetInitializedData(ValeurCalculEffortTranchantMax, "V,d", EnumDataType.Effort, true);
        }

        /// <summary>
        /// Recalcule les extrema des valeurs de calcul (M, V) sur les lignes, comme CalculeMinMax
        /// le fait pour les valeurs caractéristiques. Sans ligne, les extrema gardent leurs
        /// sentinelles (double.MinValue pour un max, double.MaxValue pour un min).
        /// </summary>
        public void UpdateMinMaxValeurCalcul()
        {
            ValeurCalculMomentFlechissantMax.Value = double.MinValue;
            ValeurCalculMomentFlechissantMin.Value = double.MaxValue;
            ValeurCalculEffortTranchantMax.Value = double.MinValue;
            ValeurCalculEffortTranchantMin.Value = double.MaxValue;

            foreach (LigneResultatsELU ligne in LignesResultats)
            {
                if (ligne.ValeurCalculMomentFlechissant.Value > ValeurCalculMomentFlechissantMax.Value)
                    ValeurCalculMomentFlechissantMax.Value = ligne.ValeurCalculMomentFlechissant.Value;

                if (ligne.ValeurCalculMomentFlechissant.Value < ValeurCalculMomentFlechissantMin.Value)
                    ValeurCalculMomentFlechissantMin.Value = ligne.ValeurCalculMomentFlechissant.Value;

                if (ligne.ValeurCalculEffortTranchant.Value > ValeurCalculEffortTranchantMax.Value)
                    ValeurCalculEffortTranchantMax.Value = ligne.ValeurCalculEffortTranchant.Value;

                if (ligne.ValeurCalculEffortTranchant.Value < ValeurCalculEffortTranchantMin.Value)
                    ValeurCalculEffortTranchantMin.Value = ligne.ValeurCalculEffortTranchant.Value;
            }
        }
    }
}
