/*
 * Holds one reduced-earth-pressure action of a phase: a top level zt, a bottom level zb, a
 * reducing coefficient R and a multiplying coefficient C. The values arrive through the properties
 * or from a parsed data line via InitFromDataLineDescriptor. CheckIntegrity then normalises them
 * and records localized errors. Transpose shifts only the two levels. GetStringToPrint renders the
 * same four values under localized labels. The action reaches project options and the wall
 * geometry through ParentPhase, so it needs the phase constructor, or a parent set afterwards,
 * before it is checked.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionPousseeReduite : KReaAction
    {
        public Data NiveauSuperieur { get; set; }
        public Data NiveauInferieur { get; set; }
        public Data CoefficientReducteurPoussee { get; set; }
        public Data CoefficientMultiplicateurButee { get; set; }

        /// <summary>
        /// Derived from R and C on every read, so it is never stale and is excluded from XML. If
        /// either coefficient is null or void, the returned Data keeps no value; for example, R=0.5
        /// and C=1.6 give 0.8.
        /// </summary>
        [XmlIgnore]
        public Data ButeeMultiplieeRC
        {
            get
            {
                Data data = new Data("ButeeMultiplieeRC", EnumDataType.SansUnite, false);
                if (!CoefficientReducteurPoussee.IsNullOrVoid() && !CoefficientMultiplicateurButee.IsNullOrVoid())
                {
                    data.Value = CoefficientReducteurPoussee.Value * CoefficientMultiplicateurButee.Value;
                }
                return data;
            }
        }

        public Assistants.AssistantRC AssistantRC { get; set; }

        /// <summary>
        /// Gives each of the four values its symbol and data type. Only the phase constructor calls
        /// this, so an instance built without parameters has all four properties null until they
        /// are assigned.
        /// </summary>
        private void InitData()
        {
            TypeAction = EnumActions.PousseeReduite;
            NiveauSuperieur = new Data("zt", EnumDataType.DistanceCote, false);
            NiveauInferieur = new Data("zb", EnumDataType.DistanceCote, false);
            CoefficientReducteurPoussee = new Data("R", EnumDataType.SansUnite, false);
            CoefficientMultiplicateurButee = new Data("C", EnumDataType.SansUnite, false);
        }

        /// <summary>
        /// Only the two levels are shifted by refValue. R and C are unitless ratios and stay
        /// unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauSuperieur.Transpose(refValue);
            NiveauInferieur.Transpose(refValue);
        }

        public ActionPousseeReduite()
        {
        }

        public ActionPousseeReduite(Phase parentPhase)
        {
            InitData();
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Each value is first run through CheckDataFormat, which adds format errors to
        /// ErrorMessages. The result replaces the stored value when it is not null or void. The
        /// range and order checks then use those results, so a badly formatted field is skipped by
        /// them and adds no second error.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            Data data = NiveauInferieur.CheckDataFormat(ErrorMessages, string.Empty);
            Data data2 = NiveauSuperieur.CheckDataFormat(ErrorMessages, string.Empty);
            Data data3 = CoefficientReducteurPoussee.CheckDataFormat(ErrorMessages, string.Empty);
            Data data4 = CoefficientMultiplicateurButee.CheckDataFormat(ErrorMessages, string.Empty);
            if (!data.IsNullOrVoid())
            {
                NiveauInferieur.CopyFrom(data);
            }
            if (!data2.IsNullOrVoid())
            {
                NiveauSuperieur.CopyFrom(data2);
            }
            // Whether zt lies above zb is decided with the project's level-versus-depth
            // convention. When the order is wrong, the same error is attached to both levels.
            if (!data.IsNullOrVoid() && !data2.IsNullOrVoid() && !SoilHelper.Point1EstAuDessusDePoint2(data2, data, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                AddError(NiveauSuperieur, "PousseeReduitePanel.ZtInfZb");
                AddError(NiveauInferieur, "PousseeReduitePanel.ZtInfZb");
            }
            if (!data2.IsNullOrVoid() && !ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(data2, ParentPhase.IndexInOrderedPhaseList, true, false, null))
            {
                AddError(NiveauSuperieur, "PousseeReduitePanel.ZtHorsEcran");
            }
            if (!data.IsNullOrVoid() && !ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(data, ParentPhase.IndexInOrderedPhaseList, false, true, null))
            {
                AddError(NiveauInferieur, "PousseeReduitePanel.ZbHorsEcran");
            }
            if (!data3.IsNullOrVoid())
            {
                CoefficientReducteurPoussee.CopyFrom(data3);
                if (data3.Value <= 0.0)
                {
                    AddError(CoefficientReducteurPoussee, "PousseeReduitePanel.RInfZero");
                }
            }
            if (!data4.IsNullOrVoid())
            {
                CoefficientMultiplicateurButee.CopyFrom(data4);
                if (data4.Value <= 0.0)
                {
                    AddError(CoefficientMultiplicateurButee, "PousseeReduitePanel.CInfZero");
                }
            }
            // The product of R and C may not exceed 1. For example, R=0.8 and C=1.5 give 1.2,
            // which flags both coefficients. The check is skipped unless both values parsed.
            if (!data3.IsNullOrVoid() && !data4.IsNullOrVoid() && data3.Value * data4.Value > 1.0)
            {
                AddError(CoefficientReducteurPoussee, "PousseeReduitePanel.RcSupUn");
                AddError(CoefficientMultiplicateurButee, "PousseeReduitePanel.RcSupUn");
            }
            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>
            {
                $"{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls]} ",
                $"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauSuperieur", GetType().Name.ToString()), LocalizedGroup.Controls]} {NiveauSuperieur.DisplayUnitAndValue}",
                $"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauInferieur", GetType().Name.ToString()), LocalizedGroup.Controls]} {NiveauInferieur.DisplayUnitAndValue}",
                $"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientReducteurPoussee", GetType().Name.ToString()), LocalizedGroup.Controls]} {CoefficientReducteurPoussee.DisplayUnitAndValue}",
                $"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientMultiplicateurButee", GetType().Name.ToString()), LocalizedGroup.Controls]} {CoefficientMultiplicateurButee.DisplayUnitAndValue}"
            };
        }

        /// <summary>
        /// Data-line parameters 1 to 4 map in order to zt, zb, R and C, each converted to its unit
        /// type.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            NiveauSuperieur.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
            NiveauInferieur.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            CoefficientReducteurPoussee.Value = oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
            CoefficientMultiplicateurButee.Value = oLine.ParametreValueConverted(4, EnumDataType.SansUnite);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
