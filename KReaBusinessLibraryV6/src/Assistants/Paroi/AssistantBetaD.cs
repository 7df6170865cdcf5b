/*
 * Holds the coefficient beta.d and the choices that determine it. CheckIntegrity takes one of two
 * paths. With Personnalise it validates the entered value and requires it to lie between 0 and 1.
 * With Ec3 it overwrites the value from a fixed table chosen by sheet-pile type, number of
 * supports and soil type. A new instance starts in Personnalise mode with the coefficient set to
 * 1.
 */
namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    using ConvertibleData;
    using System;

    public class AssistantBetaD : Assistant
    {
        public enum EnumReglementBetaD
        {
            Ec3, Personnalise
        };
        
        public enum EnumTypePalplancheBetaD
        {
            Simple, Double
        }
        
        public enum EnumNombreAppuisBetaD
        {
            Aucun, UnAppui, DeuxOuPlus
        }
        
        public enum EnumTypeSolBetaD
        {
            Lache, Autre
        }

        /// <summary>
        /// Decides in CheckIntegrity whether CoefficientBetaD is checked as entered or recomputed
        /// from the other three enums.
        /// </summary>
        public EnumReglementBetaD Reglement { get; set; }
        public EnumTypePalplancheBetaD TypePalplanche { get; set; }
        public EnumNombreAppuisBetaD NombreAppuis { get; set; }
        public EnumTypeSolBetaD TypeSol { get; set; }
        public Data CoefficientBetaD { get; set; }

        /// <summary>
        /// The overload used here also passes a starting value of 1 for beta.d.
        /// </summary>
        public AssistantBetaD()
        {
            Reglement = EnumReglementBetaD.Personnalise;
            CoefficientBetaD = DataHelper.GetInitializedData(CoefficientBetaD, @"beta.d", 1, EnumDataType.SansUnite2Decimales, false);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            // This call passes no starting value, unlike the constructor.
            CoefficientBetaD = DataHelper.GetInitializedData(CoefficientBetaD, @"beta.d", EnumDataType.SansUnite2Decimales, false);

            if (Reglement == EnumReglementBetaD.Personnalise) CheckBetaDValue();
            else EvaluateBetaDFromEc3();

            return !HasError;
        }

        private void EvaluateBetaDFromEc3()
        {
            if (TypePalplanche == EnumTypePalplancheBetaD.Simple)
            {
                EvaluateBetaDFromSimplePalplanche();
            }
            else
            {
                EvaluateBetaDFromDoublePalplanche();
            }
        }

        /// <summary>
        /// For Double, a Lache soil is always 0.1 below Autre; for example DeuxOuPlus with Autre
        /// gives 0.9 and Aucun with Lache gives 0.6. A value outside the enum throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void EvaluateBetaDFromDoublePalplanche()
        {
            switch (NombreAppuis)
            {
                case EnumNombreAppuisBetaD.Aucun:
                    CoefficientBetaD.Value = TypeSol == EnumTypeSolBetaD.Lache ? 0.6 : 0.7;
                    break;
                case EnumNombreAppuisBetaD.UnAppui:
                    CoefficientBetaD.Value = TypeSol == EnumTypeSolBetaD.Lache ? 0.7 : 0.8;
                    break;
                case EnumNombreAppuisBetaD.DeuxOuPlus:
                    CoefficientBetaD.Value = TypeSol == EnumTypeSolBetaD.Lache ? 0.8 : 0.9;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For Simple the soil type is ignored: 0.4, 0.5 or 0.6 as the supports grow. A value
        /// outside the enum leaves the coefficient unchanged, where the Double table throws.
        /// </summary>
        private void EvaluateBetaDFromSimplePalplanche()
        {
            switch (NombreAppuis)
            {
                case EnumNombreAppuisBetaD.Aucun:
                    CoefficientBetaD.Value = 0.4;
                    break;
                case EnumNombreAppuisBetaD.UnAppui:
                    CoefficientBetaD.Value = 0.5;
                    break;
                case EnumNombreAppuisBetaD.DeuxOuPlus:
                    CoefficientBetaD.Value = 0.6;
                    break;
            }
        }

        /// <summary>
        /// Both bounds report the same message key, and values of exactly 0 or 1 pass.
        /// </summary>
        private void CheckBetaDValue()
        {
            var check = DataHelper.CheckDataFormat(CoefficientBetaD, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(check)) CoefficientBetaD.CopyFrom(check);
            if (CoefficientBetaD.Value < 0) AddError(CoefficientBetaD, "AssistantBetaD.BetaDEntreZeroEtUn");
            if (CoefficientBetaD.Value > 1) AddError(CoefficientBetaD, "AssistantBetaD.BetaDEntreZeroEtUn");
        }

        /// <summary>
        /// Only the numeric value is copied into the existing CoefficientBetaD, so its name and
        /// data type stay as they are here; both coefficients must be non-null.
        /// </summary>
        public void CopyFrom(AssistantBetaD source)
        {
            Reglement = source.Reglement;
            TypePalplanche = source.TypePalplanche;
            NombreAppuis = source.NombreAppuis;
            TypeSol = source.TypeSol;
            CoefficientBetaD.Value = source.CoefficientBetaD.Value;
        }
    }
}
