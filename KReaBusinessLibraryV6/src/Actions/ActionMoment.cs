/*
 * Holds one moment load on the wall for a phase. The same class serves to activate a new moment at
 * a level, to modify an earlier one (Modifier) or to deactivate one (Desactiver), and ActionCible
 * links the action to its target. InitInfos sets the defaults (activated, permanent, unfavourable)
 * and creates the Data members. CheckIntegrity re-creates missing members and validates along the
 * activation type, while InverseAction mirrors the load to the other side. GetStringToPrint and
 * InitFromDataLineDescriptor read and fill the same fields.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using static System.FormattableString;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action de type 'Moment'.
    /// </summary>
    public class ActionMoment : ActionDesactivableCombinable
    {
        public Data NiveauApplication { get; set; }
        public Data ValeurMoment { get; set; }
        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }
        public EnumNatureChargeFavorableDefavorable NatureSurchargeFavorableDefavorable { get; set; }

        /// <summary>
        /// Returns "-" for a variable load, since the favourable/unfavourable choice is only shown
        /// for permanent loads. Otherwise it returns the localized favourable/unfavourable value.
        /// </summary>
        public object NatureSurchargeFavorableDefavorableStrForTablePrint
        {
            get
            {
                if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                    return "-";
                return NatureSurchargeFavorableDefavorable.LocalizedString();
            }
        }

        /// <summary>
        /// Constructeur par défaut (utilisé par XML).
        /// </summary>
        public ActionMoment() { }

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="parentPhase">Phase à laquelle appartient l'action</param>
        public ActionMoment(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            InitInfos();
        }

        /// <summary>
        /// Inverse l'action
        /// </summary>
        public override void InverseAction()
        {
            // Mirroring swaps Gauche and Droite and negates the moment. A side other than these
            // two is left unchanged, but the moment is still negated.
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
            }
            ValeurMoment.Value = -ValeurMoment.Value;
        }

        /// <summary>
        /// Transpose l'action
        /// </summary>
        /// <param name="refValue">Différence entre coté terrain avant et aprés</param>
        public override void Transpose(double refValue)
        {
            //Applique la transposition
            NiveauApplication.Transpose(refValue);
        }

        /// <summary>
        /// A moment action is never deactivated by this rule.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb() => false;

        /// <summary>
        /// Iinitialise les informations commune aux constructeurs.
        /// </summary>
        private void InitInfos()
        {
            // Defaults for new or reloaded actions: activated, permanent and unfavourable.
            // InitDataMembers then creates the level and moment Data.
            TypeActivation = EnumActiverDesactiver.Activer;
            TypeAction = EnumActions.Moment;
            NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            NatureSurchargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            InitDataMembers();
        }

        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, Invariant($"z"), EnumDataType.DistanceCote, false);
            ValeurMoment = DataHelper.GetInitializedData(ValeurMoment, Invariant($"M"), EnumDataType.Moment, true);
        }

        /// <summary>
        /// Validation des données
        /// </summary>
        /// <returns>True or False</returns>
        public override bool CheckIntegrity()
        {
            // InitDataMembers runs before any check, so NiveauApplication and ValeurMoment are
            // never null below even for an object loaded from XML.
            base.CheckIntegrity();
            InitDataMembers();
            ErrorMessages.Clear();
            // Activer and Modifier both reach this block. Desactiver skips it and is only checked
            // for its target below.
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Vérification des valeurs obligatoires
                    var tmpNiveauApplication = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
                    // A present level is copied back and must lie on the screen at this phase.
                    if (!DataHelper.IsNullOrVoid(tmpNiveauApplication))
                    {
                        NiveauApplication.CopyFrom(tmpNiveauApplication);
                        // Donnée hors écran
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(tmpNiveauApplication, ParentPhase.IndexInOrderedPhaseList, true, true, null))
                            AddError(NiveauApplication, "ApplicationMomentPanel.ZHorsEcran");
                    }
                    // Vérification de la combinabilité par rapport aux autres chargements déjà existants
                    if (ParentPhase.IndexInOrderedPhaseList > 0 && !Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
                        AddError(null, "CommonErrors.AucuneSelectionFamille");
                }
                else
                {
                    // A modifying action takes its level from the target action, so only the
                    // moment value is edited. The cast requires the target to be an ActionMoment.
                    if (ActionCible != null)
                    {
                        var actionMomentCible = (ActionMoment)ActionCible;
                        NiveauApplication.CopyFrom(actionMomentCible.NiveauApplication);
                    }
                }

                // A variable load is always stored as unfavourable, whatever was chosen before.
                if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                {
                    NatureSurchargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
                }

                // The moment is only format-checked. Any sign is accepted, which matches
                // InverseAction negating it.
                var tmpMoment = DataHelper.CheckDataFormat(ValeurMoment, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(tmpMoment))
                {
                    ValeurMoment.CopyFrom(tmpMoment);
                }
            }
            // For Modifier and Desactiver, the target must be among the moment actions active at
            // this phase. A target not found there is cleared, and a missing target gives an
            // error.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // Vérification que l'action cible est sélectionnée et existe dans la dernière phase
                var tmpList = ActionHelper.GetActionsActivesAtPhase(EnumActions.Moment, ParentPhase, true, this);
                if (ActionCible != null && SearchActionInListDesactivableByGuid(tmpList, ActionCible.Identifiant) == false)
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "ApplicationMomentPanel.AucuneSelection");
                }
            }
            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            var liste = new List<string>();
            // The title line is keyed by the activation type and carries the action number.
            liste.Add(Invariant($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", Localization.LocalizedGroup.Controls]} n°{NumeroAction}"));
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", Localization.LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}"));
                    liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurMoment", Localization.LocalizedGroup.Controls]} {ValeurMoment.DisplayUnitAndValue}"));
                    // The load nature is printed only for ELU output. A variable load shows no
                    // favourable/unfavourable part.
                    if (forElu)
                    {
                        if (NatureSurchargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                        {
                            liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", Localization.LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()}"));
                        }
                        else
                        {
                            liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", Localization.LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()} - {NatureSurchargeFavorableDefavorable.LocalizedString()}"));
                        }
                    }
                    break;
                // A modification prints only the new moment, since its level comes from the
                // target. Desactiver prints the title line alone.
                case EnumActiverDesactiver.Modifier:
                    liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurMoment", Localization.LocalizedGroup.Controls]} {ValeurMoment.DisplayUnitAndValue}"));
                    break;
            }

            return liste;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // InitInfos resets the defaults first, so the line's values override a clean state.
            // Parameters 2 and 3 give level and moment.
            InitInfos();
            NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            ValeurMoment.Value = oLine.ParametreValueConverted(3, EnumDataType.Moment);
            // Parameter 4 equal to 0 means unfavourable and any other integer means favourable.
            // Convert.ToInt32 throws if the value is not numeric.
            if (Convert.ToInt32(oLine.Parametres(4)) == 0)
            {
                NatureSurchargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            }
            else
            {
                NatureSurchargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Favorable;
            }

            // Parameter 5 equal to 0 means permanent and any other integer means variable. A
            // variable, favourable pair read here becomes unfavourable at the next CheckIntegrity.
            if (Convert.ToInt32(oLine.Parametres(5)) == 0)
            {
                NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            }
            else
            {
                NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Variable;
            }
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
