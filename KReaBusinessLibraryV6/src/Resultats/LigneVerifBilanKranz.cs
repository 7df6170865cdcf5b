/*
 * Holds the figures for one situation of a Kranz anchorage-block check: geometry, block weight,
 * horizontal and vertical force components, and anchor forces. The constructor creates every Data
 * property with its symbol and type. IsOk then compares only the two design anchor forces. The
 * integer counters are not touched by the constructor.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Une situation de la vérification du massif d'ancrage par la méthode de Kranz.
    /// </summary>
    public class LigneVerifBilanKranz
    {
        /// <summary>Numéro de la situation vérifiée.</summary>
        public int Situation { get; set; }
        /// <summary>
        /// NbTirants and NbBlocs are plain ints that the constructor leaves at 0 until a caller
        /// sets them.
        /// </summary>
        public int NbTirants { get; set; }
        public int NbBlocs { get; set; }

        public Data AngleSpirale { get; set; }
        public Data NiveauPointEffortTranchantNul { get; set; }
        public Data DistanceProjectionVerticaleTeteEcran { get; set; }
        public Data NiveauSol { get; set; }
        public Data NiveauPointAncrageTirant { get; set; }
        public Data InclinaisonAncrage { get; set; }
        public Data PoidsTotalMassif { get; set; }
        public Data ComposanteHorizontaleReactionEcran { get; set; }
        public Data ComposanteVerticaleReactionEcran { get; set; }
        public Data ComposanteHorizontaleEffortPoussee { get; set; }
        public Data ComposanteVerticaleEffortPoussee { get; set; }
        public Data ComposanteHorizontaleReactionSol { get; set; }
        public Data ComposanteVerticaleReactionSol { get; set; }
        /// <summary>
        /// The characteristic pair Fdst/Fref is stored for display only; IsOk reads just the design
        /// pair below.
        /// </summary>
        public Data ValeurEffortAncrageDestabilisant { get; set; }
        public Data ValeurEffortAncrageReference { get; set; }
        /// <summary>
        /// Feeds IsOk. For example, Fdst,d = 120 and Fref,d = 150 give 120 ≤ 150, so IsOk is true.
        /// Equality also passes.
        /// </summary>
        public Data ValeurCalculEffortAncrageDestabilisant { get; set; }
        public Data ValeurCalculEffortAncrageReference { get; set; }

        /// <summary>
        /// La situation est vérifiée quand la valeur de calcul de l'effort d'ancrage
        /// déstabilisant ne dépasse pas celle de l'effort de référence que le massif peut reprendre.
        /// </summary>
        public bool IsOk => ValeurCalculEffortAncrageDestabilisant.Value <= ValeurCalculEffortAncrageReference.Value;

        /// <summary>
        /// Every Data property is given an object here, so IsOk can read .Value on a freshly built
        /// line. IsOk relies on both design properties staying non-null.
        /// </summary>
        public LigneVerifBilanKranz()
        {
            // Angles and levels pass false as the last argument; weight and force components pass
            // true, the same split used for the envelope rows.
            AngleSpirale = DataHelper.GetInitializedData(AngleSpirale, "θ", EnumDataType.Angle, false);
            NiveauPointEffortTranchantNul = DataHelper.GetInitializedData(NiveauPointEffortTranchantNul, "zV", EnumDataType.DistanceCote, false);
            DistanceProjectionVerticaleTeteEcran = DataHelper.GetInitializedData(DistanceProjectionVerticaleTeteEcran, "x", EnumDataType.DistanceCote, false);
            NiveauSol = DataHelper.GetInitializedData(NiveauSol, "zs", EnumDataType.DistanceCote, false);
            NiveauPointAncrageTirant = DataHelper.GetInitializedData(NiveauPointAncrageTirant, "za", EnumDataType.DistanceCote, false);
            InclinaisonAncrage = DataHelper.GetInitializedData(InclinaisonAncrage, "α", EnumDataType.Angle, false);
            PoidsTotalMassif = DataHelper.GetInitializedData(PoidsTotalMassif, "W", EnumDataType.Effort, true);
            // Horizontal and vertical parts of each force come in pairs, with ",e" for the wall
            // and ",s" for the soil distinguishing the two reaction pairs.
            ComposanteHorizontaleReactionEcran = DataHelper.GetInitializedData(ComposanteHorizontaleReactionEcran, "Rh,e", EnumDataType.Effort, true);
            ComposanteVerticaleReactionEcran = DataHelper.GetInitializedData(ComposanteVerticaleReactionEcran, "Rv,e", EnumDataType.Effort, true);
            ComposanteHorizontaleEffortPoussee = DataHelper.GetInitializedData(ComposanteHorizontaleEffortPoussee, "Ph", EnumDataType.Effort, true);
            ComposanteVerticaleEffortPoussee = DataHelper.GetInitializedData(ComposanteVerticaleEffortPoussee, "Pv", EnumDataType.Effort, true);
            ComposanteHorizontaleReactionSol = DataHelper.GetInitializedData(ComposanteHorizontaleReactionSol, "Rh,s", EnumDataType.Effort, true);
            ComposanteVerticaleReactionSol = DataHelper.GetInitializedData(ComposanteVerticaleReactionSol, "Rv,s", EnumDataType.Effort, true);
            ValeurEffortAncrageDestabilisant = DataHelper.GetInitializedData(ValeurEffortAncrageDestabilisant, "Fdst", EnumDataType.Effort, true);
            ValeurEffortAncrageReference = DataHelper.GetInitializedData(ValeurEffortAncrageReference, "Fref", EnumDataType.Effort, true);
            // These two objects are the only inputs of IsOk.
            ValeurCalculEffortAncrageDestabilisant = DataHelper.GetInitializedData(ValeurCalculEffortAncrageDestabilisant, "Fdst,d", EnumDataType.Effort, true);
            ValeurCalculEffortAncrageReference = DataHelper.GetInitializedData(ValeurCalculEffortAncrageReference, "Fref,d", EnumDataType.Effort, true);
        }
    }
}
