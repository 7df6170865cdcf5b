/*
 * Models a load action applied beside the wall during one phase. It stores an application level, a
 * distance from the wall, a width, a load value, two coefficients for a tangent formula and a
 * permanent-or-variable nature. The phase constructor sets defaults and fills the level from the
 * ground level on the chosen side. CheckIntegrity then validates the inputs according to whether
 * the action activates, modifies or deactivates, and for modifications copies the geometry from
 * the target action. The remaining methods print a localized summary and load values from
 * positional parameters of a data line.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions
{
    [MessagePackObject]
    public class ActionSurchargeGraux : ActionDesactivableCombinable, IActionSurcharge
    {
        #region Constructors

        /// <summary>
        /// Data members stay unset here. CheckIntegrity calls InitDataMembers before reading them,
        /// so a deserialized instance gets its members there.
        /// </summary>
        public ActionSurchargeGraux()
        {
            // Constructor required to support MessagePack serialization/deserializatin.
        }

        /// <summary>
        /// ParentPhase and CoteApplication must be assigned before InitValues, because InitValues
        /// walks up from ParentPhase and looks up the ground level on CoteApplication's side.
        /// </summary>
        public ActionSurchargeGraux(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.SurchargeGraux;
            TypeActivation = EnumActiverDesactiver.Activer;
            CoteApplication = EnumCoteParoi.Gauche;
            NatureSurcharge = EnumNatureChargePermanenteVariable.Permanente;

            // InitDataMembers must run first, since InitValues copies into NiveauApplication.
            InitDataMembers();
            InitValues();
        }

        #endregion

        #region Properties

        /// <summary>
        /// MessagePack reads and writes these properties by their Key strings, so changing a key
        /// stops previously serialized data from filling that property.
        /// </summary>
        [Key("k4")]
        public Data NiveauApplication { get; set; }

        [Key("k5")]
        public Data DistanceEcran { get; set; }

        [Key("k6")]
        public Data LargeurApplication { get; set; }

        [Key("k7")]
        public Data ValeurSurcharge { get; set; }

        [Key("k8")]
        public Data AngleConstantFormuleTangente { get; set; }

        [Key("k9")]
        public Data ProportionnaliteTangenteAngleFrottement { get; set; }

        [Key("k10")]
        public EnumNatureChargePermanenteVariable NatureSurcharge { get; set; }


        #endregion

        #region Methods

        /// <summary>
        /// Returns true for every instance of this action type, whatever its state or values.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb()
        {
            return true;
        }

        /// <summary>
        /// Runs from the constructor and again at the start of every CheckIntegrity, passing each
        /// current member to the helper together with its symbol and data type. Only
        /// ValeurSurcharge passes the extra true flag.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote);
            DistanceEcran = DataHelper.GetInitializedData(DistanceEcran, "x", EnumDataType.DistanceCote);
            LargeurApplication = DataHelper.GetInitializedData(LargeurApplication, "L", EnumDataType.DistanceCote);
            ValeurSurcharge = DataHelper.GetInitializedData(ValeurSurcharge, "q", EnumDataType.Pression, true);
            AngleConstantFormuleTangente = DataHelper.GetInitializedData(AngleConstantFormuleTangente, "αa", EnumDataType.SansUnite2Decimales);
            ProportionnaliteTangenteAngleFrottement = DataHelper.GetInitializedData(ProportionnaliteTangenteAngleFrottement, "αb", EnumDataType.SansUnite2Decimales);
        }

        /// <summary>
        /// Only the level is transposed by the reference value. The distance, width, load and
        /// coefficients are kept unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        /// <summary>
        /// If the ground-level lookup returns null or void, NiveauApplication keeps the value it
        /// already had. This call passes false as its last flag, while the upper-bound check in
        /// CheckIntegrity passes true.
        /// </summary>
        public void InitValues()
        {
            var niveauSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, false);
            if (!DataHelper.IsNullOrVoid(niveauSol))
            {
                NiveauApplication.CopyFrom(niveauSol);
            }
        }

        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            InitDataMembers();

            // Clearing happens after the base call, so only messages added from here on remain in
            // ErrorMessages.
            ErrorMessages.Clear();

            if (TypeActivation == EnumActiverDesactiver.Activer ||
                TypeActivation == EnumActiverDesactiver.Modifier)
            {
                // The initial wall-foot level is the lower bound for the application level. Only
                // the Activer branch uses it.
                var pExcavationProj = ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial();
                Data pCheckLevel;

                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Each CheckDataFormat call adds format errors to ErrorMessages. A member is
                    // overwritten only when its checked value is neither null nor void, so an
                    // invalid entry leaves the previous value in place.
                    var combinableOrSearchLevel = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
                    var wallDistance = DataHelper.CheckDataFormat(DistanceEcran, ErrorMessages);
                    var combinableOrLineWidth = DataHelper.CheckDataFormat(LargeurApplication, ErrorMessages);
                    var tangenteConstantAngle = DataHelper.CheckDataFormat(AngleConstantFormuleTangente, ErrorMessages);
                    var tangenteProportionalAngle = DataHelper.CheckDataFormat(ProportionnaliteTangenteAngleFrottement, ErrorMessages);

                    if (!DataHelper.IsNullOrVoid(combinableOrSearchLevel))
                    {
                        NiveauApplication.CopyFrom(combinableOrSearchLevel);
                        // The level must lie above the initial wall foot. Which way is "above"
                        // depends on whether the project uses elevations or depths.
                        if (!combinableOrSearchLevel.Point1EstAuDessusDePoint2(pExcavationProj, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauApplication, "SurchargeGrauxPanel.ZInfCotePiedEcran");
                        }

                        string msgError;
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(combinableOrSearchLevel, out msgError))
                        {
                            AddError(NiveauApplication, msgError);
                        }

                        // Same lookup as InitValues but with the last flag true. The level is
                        // rejected if it lies above that top soil level, using an error key from
                        // another panel.
                        var topSoilLayer = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, true);
                        if (combinableOrSearchLevel.Point1EstAuDessusDePoint2(topSoilLayer, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauApplication, "SurchargeBoussinesqPanel.ZSupCoucheSol");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(wallDistance))
                    {
                        DistanceEcran.CopyFrom(wallDistance);
                        // Zero is rejected as well as negative values: a distance of 0 or -1 both
                        // raise XInfZero. The width below follows the same rule.
                        if (wallDistance.Value <= 0)
                        {
                            AddError(DistanceEcran, "SurchargeGrauxPanel.XInfZero");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(combinableOrLineWidth))
                    {
                        LargeurApplication.CopyFrom(combinableOrLineWidth);
                        if (combinableOrLineWidth.Value <= 0)
                        {
                            AddError(LargeurApplication, "SurchargeGrauxPanel.LInfZero");
                        }
                    }

                    // The two tangent coefficients are only format-checked and have no range rule.
                    if (!DataHelper.IsNullOrVoid(tangenteConstantAngle))
                    {
                        AngleConstantFormuleTangente.CopyFrom(tangenteConstantAngle);
                    }

                    if (!DataHelper.IsNullOrVoid(tangenteProportionalAngle))
                    {
                        ProportionnaliteTangenteAngleFrottement.CopyFrom(tangenteProportionalAngle);
                    }

                    // The check on combinable fields is skipped for the first phase in the ordered
                    // list (index 0).
                    if (ParentPhase.IndexInOrderedPhaseList > 0 &&
                        !Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
                    {
                        AddError(null, "CommonErrors.AucuneSelectionFamille");
                    }
                }
                else if (ActionCible != null)
                {
                    CoteApplication = ActionCible.CoteApplication;
                    NiveauApplication.CopyFrom(((ActionSurchargeGraux)ActionCible).NiveauApplication);
                    DistanceEcran.CopyFrom(((ActionSurchargeGraux)ActionCible).DistanceEcran);
                    LargeurApplication.CopyFrom(((ActionSurchargeGraux)ActionCible).LargeurApplication);
                    AngleConstantFormuleTangente.CopyFrom(((ActionSurchargeGraux)ActionCible).AngleConstantFormuleTangente);
                    ProportionnaliteTangenteAngleFrottement.CopyFrom(((ActionSurchargeGraux)ActionCible).ProportionnaliteTangenteAngleFrottement);
                }

                // Runs for both Activer and Modifier, so the load value is checked in either case.
                pCheckLevel = DataHelper.CheckDataFormat(ValeurSurcharge, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(pCheckLevel))
                {
                    ValeurSurcharge.CopyFrom(pCheckLevel);
                }
            }
            // For Modifier and Desactiver, the target must still be among the active actions of
            // the same type at this phase. If it is not, the target is cleared, and a null target
            // raises a selection error.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                var Actions = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);
                if (ActionCible != null &&
                    !KReaAction.SearchActionInListDesactivableByGuid(Actions, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "ButonPanel.AucuneSelection");
                }
            }
            // True when none of the checks above recorded an error.
            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            var pStrings = new List<string>();
            // Activer prints every parameter, adding the nature only when forElu is set.
            // Desactiver prints the target's number. Modifier prints the header and the load value
            // only.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    pStrings.Add(string.Format("{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls],
                        Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]));
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}");
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.DistanceEcran", LocalizedGroup.Controls]} {DistanceEcran.DisplayUnitAndValue}");
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.LargeurApplication", LocalizedGroup.Controls]} {LargeurApplication.DisplayUnitAndValue}");
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.AngleConstantFormuleTangente", LocalizedGroup.Controls]} {AngleConstantFormuleTangente.DisplayUnitAndValue}");
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ProportionnaliteTangenteAngleFrottement", LocalizedGroup.Controls]} {ProportionnaliteTangenteAngleFrottement.DisplayUnitAndValue}");
                    pStrings.Add(
                        $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}");
                    if (forElu)
                    {
                        pStrings.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurcharge.LocalizedString()}");
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    pStrings.Add(string.Format("{0} n°{1}",
                        Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{EnumActiverDesactiver.Desactiver}", LocalizedGroup.Controls],
                        ActionCible.NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    pStrings.Add(string.Format("{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls],
                        Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]));
                    pStrings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}");
                    break;
            }

            return pStrings;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameters are read by position: 5 level, 3 signed distance, 4 width, 2 load, 6 and
            // 7 coefficients, 9 nature. The coefficients are converted as angles.
            NiveauApplication.Value = oLine.ParametreValueConverted(5, EnumDataType.DistanceCote);
            DistanceEcran.Value = oLine.ParametreValueConverted(3, EnumDataType.DistanceCote);
            // The sign of the distance selects the side. For example, -2.5 gives Gauche with
            // distance 2.5, while 3.0 gives Droite with 3.0. Zero counts as Droite.
            if (DistanceEcran.Value < 0)
            {
                CoteApplication = EnumCoteParoi.Gauche;
                DistanceEcran.Value = -DistanceEcran.Value;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            LargeurApplication.Value = oLine.ParametreValueConverted(4, EnumDataType.DistanceCote);
            ValeurSurcharge.Value = oLine.ParametreValueConverted(2, EnumDataType.Pression);
            AngleConstantFormuleTangente.Value = oLine.ParametreValueConverted(6, EnumDataType.Angle);
            ProportionnaliteTangenteAngleFrottement.Value = oLine.ParametreValueConverted(7, EnumDataType.Angle);
            var pNature = Convert.ToInt32(oLine.Parametres(9));
            // A value of 0 gives Permanente, and any other integer gives Variable.
            NatureSurcharge = pNature == 0 ? EnumNatureChargePermanenteVariable.Permanente : EnumNatureChargePermanenteVariable.Variable;
        }

        /// <summary>
        /// The display name comes from the localized TypeAction value, not from the class name.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
        #endregion
    }
}
