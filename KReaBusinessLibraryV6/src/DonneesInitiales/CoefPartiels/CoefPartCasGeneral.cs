/*
 * Holds the general-case weighting coefficients as two-decimal Data values: surcharges, moments
 * and shear, active earth pressure, differential water pressure, mobilisable and mobilised passive
 * resistance, and loads applied to the wall. InitProperties builds every Data object, and both the
 * constructor and CopyFrom call it. The two selector methods pick one stored value from a nature
 * of load and return it in a fresh Data, so callers can change the result without touching the
 * coefficients.
 */
using System.ComponentModel.DataAnnotations;

using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class CoefPartCasGeneral
    {
        public Data PonderationSurchargePermanente { get; set; }
        public Data PonderationSurchargeVariable { get; set; }
        public Data PonderationMomentsEffortTranchant { get; set; }
        public Data PonderationPressionActiveTerres { get; set; }
        public Data PonderationPressionDiffEau { get; set; }

        public Data AppliqueeButeeMobilisablePhaseDurable { get; set; }
        public Data AppliqueeButeeMobilisablePhaseProvisoire { get; set; }
        public Data AppliqueeButeeMobilisee { get; set; }

        public Data PonderationSurchargeAppliqueeEcranPermanentFavorable { get; set; }
        public Data PonderationSurchargeAppliqueeEcranPermanentDefavorable { get; set; }
        public Data PonderationSurchargeAppliqueeEcranVariable { get; set; }


        /// <summary>
        /// Creates a new Data for every coefficient with its label and type. Any object built
        /// earlier is dropped, so this must run before values are assigned.
        /// </summary>
        private void InitProperties()
        {
            PonderationSurchargePermanente = new Data("PonderationSurchargePermanente", EnumDataType.SansUnite2Decimales, false);
            PonderationSurchargeVariable = new Data("PonderationSurchargeVariable", EnumDataType.SansUnite2Decimales, false);
            PonderationMomentsEffortTranchant = new Data("γmt", EnumDataType.SansUnite2Decimales, false);

            AppliqueeButeeMobilisablePhaseDurable = new Data("AppliqueeButeeMobilisablePhaseDurable", EnumDataType.SansUnite2Decimales, false);
            AppliqueeButeeMobilisablePhaseProvisoire = new Data("AppliqueeButeeMobilisablePhaseProvisoire", EnumDataType.SansUnite2Decimales, false);
            AppliqueeButeeMobilisee = new Data("AppliqueeButeeMobilisee", EnumDataType.SansUnite2Decimales, false);
            // These three share the label "γq" and differ only by property, so the property, not
            // the label, tells them apart.
            PonderationSurchargeAppliqueeEcranPermanentFavorable = new Data("γq", EnumDataType.SansUnite2Decimales, false);
            PonderationSurchargeAppliqueeEcranPermanentDefavorable = new Data("γq", EnumDataType.SansUnite2Decimales, false);
            PonderationSurchargeAppliqueeEcranVariable = new Data("γq", EnumDataType.SansUnite2Decimales, false);

            PonderationPressionActiveTerres = new Data("γpa", EnumDataType.SansUnite2Decimales, false);
            PonderationPressionDiffEau = new Data("γdp", EnumDataType.SansUnite2Decimales, false);

            // Only the two mobilisable passive coefficients get this prefix;
            // AppliqueeButeeMobilisee is left without one.
            AppliqueeButeeMobilisablePhaseDurable.EditionPrefix = "1/ ";
            AppliqueeButeeMobilisablePhaseProvisoire.EditionPrefix = "1/ ";
        }

        public CoefPartCasGeneral()
        {
            InitProperties();
        }

        public void CopyFrom(CoefPartCasGeneral coefPartCasGeneral)
        {
            // Rebuilds all Data objects before copying. Anything that kept a reference to the
            // previous objects will no longer see this instance's values, and any other settings
            // made on them are reset to what InitProperties sets.
            InitProperties();

            PonderationSurchargePermanente.Value = coefPartCasGeneral.PonderationSurchargePermanente.Value;
            PonderationSurchargeVariable.Value = coefPartCasGeneral.PonderationSurchargeVariable.Value;
            PonderationMomentsEffortTranchant.Value = coefPartCasGeneral.PonderationMomentsEffortTranchant.Value;

            AppliqueeButeeMobilisablePhaseDurable.Value = coefPartCasGeneral.AppliqueeButeeMobilisablePhaseDurable.Value;
            AppliqueeButeeMobilisablePhaseProvisoire.Value = coefPartCasGeneral.AppliqueeButeeMobilisablePhaseProvisoire.Value;
            AppliqueeButeeMobilisee.Value = coefPartCasGeneral.AppliqueeButeeMobilisee.Value;

            PonderationPressionActiveTerres.Value = coefPartCasGeneral.PonderationPressionActiveTerres.Value;
            PonderationPressionDiffEau.Value = coefPartCasGeneral.PonderationPressionDiffEau.Value;

            PonderationSurchargeAppliqueeEcranPermanentFavorable.Value = coefPartCasGeneral.PonderationSurchargeAppliqueeEcranPermanentFavorable.Value;
            PonderationSurchargeAppliqueeEcranPermanentDefavorable.Value = coefPartCasGeneral.PonderationSurchargeAppliqueeEcranPermanentDefavorable.Value;
            PonderationSurchargeAppliqueeEcranVariable.Value = coefPartCasGeneral.PonderationSurchargeAppliqueeEcranVariable.Value;
        }

        /// <summary>
        /// Compares all eleven values pairwise and is true only if every one matches. coeffs must
        /// not be null.
        /// </summary>
        public bool EstEgalA(CoefPartCasGeneral coeffs)
        {
            return PonderationSurchargePermanente.Value == coeffs.PonderationSurchargePermanente.Value
                    && PonderationSurchargeVariable.Value == coeffs.PonderationSurchargeVariable.Value
                    && PonderationMomentsEffortTranchant.Value == coeffs.PonderationMomentsEffortTranchant.Value
                    && AppliqueeButeeMobilisablePhaseDurable.Value == coeffs.AppliqueeButeeMobilisablePhaseDurable.Value
                    && AppliqueeButeeMobilisablePhaseProvisoire.Value == coeffs.AppliqueeButeeMobilisablePhaseProvisoire.Value
                    && AppliqueeButeeMobilisee.Value == coeffs.AppliqueeButeeMobilisee.Value
                    && PonderationSurchargeAppliqueeEcranPermanentFavorable.Value == coeffs.PonderationSurchargeAppliqueeEcranPermanentFavorable.Value
                    && PonderationSurchargeAppliqueeEcranPermanentDefavorable.Value == coeffs.PonderationSurchargeAppliqueeEcranPermanentDefavorable.Value
                    && PonderationSurchargeAppliqueeEcranVariable.Value == coeffs.PonderationSurchargeAppliqueeEcranVariable.Value
                    && PonderationPressionDiffEau.Value == coeffs.PonderationPressionDiffEau.Value
                    && PonderationPressionActiveTerres.Value == coeffs.PonderationPressionActiveTerres.Value
                    ;
        }

        /// <summary>
        /// Returns a new unitless Data, not the stored coefficient. Variable gives
        /// PonderationSurchargeVariable; any other nature, such as permanent, gives
        /// PonderationSurchargePermanente.
        /// </summary>
        public Data PonderationSurchargeCasGeneral(EnumNatureChargePermanenteVariable naturePerVar)
        {
            Data resultat = new Data("", EnumDataType.SansUnite, false);

            if (naturePerVar == EnumNatureChargePermanenteVariable.Variable)
            {
                resultat.Value = PonderationSurchargeVariable.Value;
            }
            else
            {
                resultat.Value = PonderationSurchargePermanente.Value;
            }

            return resultat;
        }

        /// <summary>
        /// Variable wins over favourability: a variable load returns the variable coefficient
        /// whatever natureDefFav is. Only permanent loads branch on it: Favorable gives the
        /// favourable coefficient, and any other value gives the unfavourable one.
        /// </summary>
        public Data PonderationSurchargeAppliqueeEcran(EnumNatureChargeFavorableDefavorable natureDefFav, EnumNatureChargePermanenteVariable naturePerVar)
        {
            Data resultat = new Data("", EnumDataType.SansUnite, false);

            if (naturePerVar == EnumNatureChargePermanenteVariable.Variable)
            {
                resultat.Value = PonderationSurchargeAppliqueeEcranVariable.Value;
            }
            else if (natureDefFav == EnumNatureChargeFavorableDefavorable.Favorable)
            {
                resultat.Value = PonderationSurchargeAppliqueeEcranPermanentFavorable.Value;
            }
            else
            {
                resultat.Value = PonderationSurchargeAppliqueeEcranPermanentDefavorable.Value;
            }

            return resultat;
        }

    }
}
