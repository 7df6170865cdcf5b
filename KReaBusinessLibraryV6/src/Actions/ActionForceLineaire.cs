/*
 * Models a line force applied to the wall at a given level, with an effort value and an angle,
 * which a phase can activate, modify or deactivate. Building the action with a phase, or loading
 * it from a data line, runs InitInfos; this sets the activation and action types, the default load
 * natures and the three Data members. CheckIntegrity validates and normalizes those members
 * according to TypeActivation and checks the targeted earlier action for modifications and
 * deactivations. GetStringToPrint reports the action in the phase summary, and InverseAction
 * mirrors it to the other side of the wall.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionForceLineaire : ActionDesactivableCombinable
    {
        #region properties

        public Data NiveauApplication { get; set; }
        public Data ValeurEffort { get; set; }
        public Data Angle { get; set; }

        /// <summary>
        /// Flag permettant de savoir si les charges permanente sont variable ou permanente
        /// </summary>
        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }

        /// <summary>
        /// Flag permettant de savoir si les charges permanente sont favorable ou défavorable
        /// </summary>
        public EnumNatureChargeFavorableDefavorable NatureSurchargeDefavorableFavorable { get; set; }

        /// <summary>
        /// Table text for the favourable or unfavourable nature: it prints "-" for variable loads,
        /// since CheckIntegrity forces those to Defavorable and the distinction is shown only for
        /// non-variable ones.
        /// </summary>
        public string NatureSurchargeDefavorableFavorableStrForTablePrint
        {
            get
            {
                if (NatureSurchargePermanenteVariable != EnumNatureChargePermanenteVariable.Variable) return NatureSurchargeDefavorableFavorable.LocalizedString();
                else return "-";
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Defaults a new force to an activation of a permanent, unfavourable load and then makes
        /// sure the Data members exist; this must run before the members are read.
        /// </summary>
        private void InitInfos()
        {
            TypeActivation = EnumActiverDesactiver.Activer;

            TypeAction = EnumActions.ForceLineaire;

            NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;

            NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;

            InitDataMembers();
        }

        private void InitDataMembers()
        {
            // Each member is given its display symbol and data type; only the effort is created
            // with the last flag set to true.
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote, false);
            ValeurEffort = DataHelper.GetInitializedData(ValeurEffort, "F", EnumDataType.Effort, true);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, false);
        }


        #endregion

        #region KReaAction Implementation

        /// <summary>
        /// Only the application level is shifted by refValue; the effort and the angle do not
        /// depend on a reference level.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        /// <summary>
        /// Returning false means this action is never reported as deactivated by
        /// IsDesactivatedByExcRemb.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }

        #endregion

        #region Constructors



        /// <summary>
        /// Leaves the Data members unset; they stay null until InitInfos runs, for example through
        /// InitFromDataLineDescriptor.
        /// </summary>
        public ActionForceLineaire()
        {

        }

        public ActionForceLineaire(Phase parentPhase)
        {
            // InitInfos runs before ParentPhase is assigned, so nothing it does may rely on the
            // phase.
            InitInfos();
            ParentPhase = parentPhase;
        }

        #endregion
        #region KReaAction Implementation

        /// <summary>
        /// Inverse les paramètres de l'action en cours
        /// </summary>
        public override void InverseAction()
        {
            // Sides other than Gauche and Droite stay as they are. Example: left, F = 10, α = 30
            // becomes right, F = −10, α = −30.
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
            }

            ValeurEffort.Value = -ValeurEffort.Value;
            Angle.Value = -Angle.Value;
        }



        /// <summary>
        /// Renvoie vrai si 
        /// - La cote de l'action est valide dans le cas d'une action "nouveau", ou bien si un action originelle est selectionnée dans le cas d'une "modification"
        /// - Au moins une cession ou une famille est visible
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            InitDataMembers(); // null check

            // Errors are collected afresh from here, so the final HasError reflects the checks
            // that follow.
            ErrorMessages.Clear();
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Level and angle are validated only for a new activation; a modification
                    // takes them from its target further down.
                    Data validationData = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
                    Data validationDataBis = DataHelper.CheckDataFormat(Angle, ErrorMessages);

                    // When the level passes validation, the normalized value is copied back and
                    // must then lie on the wall at this phase, with the top level counted as on
                    // the wall.
                    if (!DataHelper.IsNullOrVoid(validationData))
                    {
                        NiveauApplication.CopyFrom(validationData);
                        //Vérifie que la force linéaire est sur l'écran
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(validationData, ParentPhase.IndexInOrderedPhaseList, includingTopCote: true))
                        {
                            this.AddError(NiveauApplication, "ForceLineairePanel.ZHorsEcran");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(validationDataBis))
                    {
                        Angle.CopyFrom(validationDataBis);
                    }
                    // The load-case family selection is checked only for phases after the first in
                    // the ordered list.
                    if (ParentPhase.IndexInOrderedPhaseList > 0)
                    {
                        if (!Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
                            AddError(null, "CommonErrors.AucuneSelectionFamille");
                    }
                }
                else if (ActionCible != null)
                {
                    // For a modification, the level, angle and side are copied from the targeted
                    // action, so only the effort and the natures can differ from it.
                    NiveauApplication.CopyFrom(((ActionForceLineaire)ActionCible).NiveauApplication);
                    Angle.CopyFrom(((ActionForceLineaire)ActionCible).Angle);
                    CoteApplication = ActionCible.CoteApplication;
                }

                // A variable load is always stored as unfavourable, whatever was chosen.
                if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                {
                    NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
                }

                // The effort is validated for every activation type except Desactiver, so both new
                // and modified forces get a checked value.
                Data validationEffort = DataHelper.CheckDataFormat(ValeurEffort, ErrorMessages);

                if (!DataHelper.IsNullOrVoid(validationEffort))
                {
                    ValeurEffort.CopyFrom(validationEffort);
                }
            }
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // For modifications and deactivations, the target must still be among the line
                // forces active at this phase up to this action; a stale target is cleared and
                // then reported as no selection.
                List<KReaAction> listeActuelle = ActionHelper.GetActionsActivesAtPhase(EnumActions.ForceLineaire, ParentPhase, phaseIncluse: true, atCurrentAction: this);

                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(listeActuelle, ActionCible.Identifiant))
                    ActionCible = null;


                if (ActionCible == null)
                {
                    AddError(null, "ForceLineairePanel.AucuneSelection");
                }
            }
            return !HasError;
        }

        /// <summary>
        /// Renvoie la liste des chaînes de caractères qui constituent l'action dans la synthèse des actions
        /// </summary>
        /// <returns></returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strings = new List<string>();


            // An activation prints every field, a deactivation prints only the number of the
            // targeted action, and a modification prints only the new effort.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    strings.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauApplication", LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}");
                    strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurEffort", LocalizedGroup.Controls]} {ValeurEffort.DisplayUnitAndValue}");
                    strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.Angle", LocalizedGroup.Controls]} {Angle.DisplayUnitAndValue}");
                    // In the ELU summary, a variable load shows only its nature, while a permanent
                    // one adds favourable or unfavourable after a dash.
                    if (forElu)
                    {
                        if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                            strings.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()}");
                        else
                            strings.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString() + " - " + NatureSurchargeDefavorableFavorable.LocalizedString()}");
                    }


                    break;
                case EnumActiverDesactiver.Desactiver:
                    int numAct = ((ActionForceLineaire)ActionCible).NumeroAction;
                    strings.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{TypeActivation}", LocalizedGroup.Controls]} n°{numAct}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    strings.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurEffort", LocalizedGroup.Controls]} {ValeurEffort.DisplayUnitAndValue}");
                    break;
            }


            return strings;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // InitInfos runs first so the Data members exist and the activation type is Activer
            // before values are written into them.
            InitInfos();
            // type action compté à part
            NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            ValeurEffort.Value = oLine.ParametreValueConverted(3, EnumDataType.Effort);
            Angle.Value = oLine.ParametreValueConverted(4, EnumDataType.Angle);
            // The level, effort and angle come from parameters 2, 3 and 4, converted to their data
            // types. Parameter 5 equal to 0 means unfavourable and any other integer means
            // favourable; parameter 6 equal to 0 means permanent, otherwise variable.
            if (Convert.ToInt32(oLine.Parametres(5)) == 0) NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            else NatureSurchargeDefavorableFavorable = EnumNatureChargeFavorableDefavorable.Favorable;

            if (Convert.ToInt32(oLine.Parametres(6)) == 0) NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            else NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Variable;
        }

        /// <summary>
        /// Renvoi le nat d'une action dans sa propre langue
        /// </summary>
        /// <returns></returns>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        #endregion
    }
}
