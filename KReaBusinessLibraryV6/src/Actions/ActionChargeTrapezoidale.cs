/*
 * Models a trapezoidal load applied to a wall over a phase, between a top level zt and a bottom
 * level zb, with a pressure at each level, an angle and a side of application. The action can
 * activate a new load, modify an existing one (the target action) or deactivate one.
 * CheckIntegrity validates the entered values and copies normalized data back into the properties;
 * on the first call it also creates the data members. GetStringToPrint turns the result into
 * localized summary lines, and InitFromDataLineDescriptor fills the values from a positional
 * parameter line.
 */
#nullable disable
using System;
using System.Collections.Generic;

using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.CasDeCharges;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionChargeTrapezoidale : ActionDesactivableCombinable
    {
        /// <summary>
        /// False until the first CheckIntegrity call, which then runs InitDataMembers once for this
        /// instance, including one built by the parameterless constructor.
        /// </summary>
        bool _unitInitialized;
        /// <summary>
        /// Top and bottom levels of the trapezoid, typed DistanceCote; they are the only members
        /// Transpose shifts.
        /// </summary>
        public ConvertibleData.Data NiveauHautTrapeze { get; set; }
        public ConvertibleData.Data NiveauBasTrapeze { get; set; }
        /// <summary>
        /// Pressures at the top level zt and the bottom level zb; InverseAction negates both
        /// together with the angle.
        /// </summary>
        public ConvertibleData.Data ValeurChargeZt { get; set; }
        public ConvertibleData.Data ValeurChargeZb { get; set; }
        public ConvertibleData.Data Angle { get; set; }
        /// <summary>
        /// When Variable, CheckIntegrity forces NatureChargeFavorableDefavorable to Defavorable and
        /// the table cell shows a dash.
        /// </summary>
        public EnumNatureChargePermanenteVariable NatureChargePermanenteVariable { get; set; }
        public EnumNatureChargeFavorableDefavorable NatureChargeFavorableDefavorable { get; set; }

#pragma warning disable OrleanAnalysisErrors
        /// <summary>
        /// This action type reports false here whatever its state.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb() => false;
#pragma warning restore OrleanAnalysisErrors
        /// <summary>
        /// Table cell text: a dash for variable loads, whose favorable/unfavorable value is always
        /// forced to Defavorable; otherwise the localized favorable/unfavorable value.
        /// </summary>
        public object NatureChargeFavorableDefavorableStrForTablePrint
        {
            get
            {
                if (NatureChargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                    return "-";
                else
                    return ((Enum)NatureChargeFavorableDefavorable).LocalizedString();
            }
        }
        /// <summary>
        /// Does not call InitDataMembers; CheckIntegrity does so on its first run.
        /// </summary>
        public ActionChargeTrapezoidale() : base() { }
        /// <summary>
        /// A new action in the given phase starts as a permanent, unfavorable load that activates.
        /// </summary>
        public ActionChargeTrapezoidale(Phase parentPhase) : base()
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.ChargesTrapezoidales;
            NatureChargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            NatureChargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            TypeActivation = EnumActiverDesactiver.Activer;
            InitDataMembers();

        }
        /// <summary>
        /// Each property is passed to GetInitializedData with its symbol and data type; only the
        /// two pressures get the extra true argument.
        /// </summary>
        void InitDataMembers()
        {
            NiveauHautTrapeze = NiveauHautTrapeze.GetInitializedData("zt", EnumDataType.DistanceCote);
            NiveauBasTrapeze = NiveauBasTrapeze.GetInitializedData("zb", EnumDataType.DistanceCote);
            ValeurChargeZt = ValeurChargeZt.GetInitializedData("qht", EnumDataType.Pression, true);
            ValeurChargeZb = ValeurChargeZb.GetInitializedData("qhb", EnumDataType.Pression, true);
            Angle = Angle.GetInitializedData("α", EnumDataType.Angle);

        }

        /// <summary>
        /// Only the two levels move by refValue; pressures and the angle are not positions and are
        /// left as they are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauBasTrapeze.Transpose(refValue);
            NiveauHautTrapeze.Transpose(refValue);
        }
        /// <summary>
        /// Mirrors the load: Gauche and Droite swap, any other side is kept, and both pressures and
        /// the angle change sign. Example: qht 10, qhb 20, α 15 on Gauche becomes -10, -20, -15 on
        /// Droite.
        /// </summary>
        public override void InverseAction()
        {
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
                default:
                    break;
            }
            ValeurChargeZb.Value = -ValeurChargeZb.Value;
            ValeurChargeZt.Value = -ValeurChargeZt.Value;
            Angle.Value = -Angle.Value;
        }

        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();

            if (!_unitInitialized)
            {
                InitDataMembers();
                _unitInitialized = true;
            }
            // Errors are rebuilt from scratch on every call, so a value fixed since the last check
            // no longer reports its old message.
            ErrorMessages.Clear();
            // Both Activer and Modifier enter this block; Desactiver skips every value check and
            // only validates the target below.
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {// L'action n'est pas à désactiver

                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // A missing angle gets a fresh Data so the format check and printing have an
                    // object to work on.
                    if (Angle == null)
                    {
                        Angle = new ConvertibleData.Data("α", EnumDataType.Angle, false);
                    }
                    // CheckDataFormat records format problems in ErrorMessages and returns the
                    // checked data; a value is copied back only when that result is not void, so a
                    // badly formatted entry leaves the stored value unchanged.
                    ConvertibleData.Data dataZb = ConvertibleData.DataHelper.CheckDataFormat(NiveauBasTrapeze, ErrorMessages, "");
                    ConvertibleData.Data dataZt = ConvertibleData.DataHelper.CheckDataFormat(NiveauHautTrapeze, ErrorMessages, "");
                    ConvertibleData.Data dataAngle = ConvertibleData.DataHelper.CheckDataFormat(Angle, ErrorMessages, "");

                    if (!DataHelper.IsNullOrVoid(dataZt))
                    {
                        NiveauHautTrapeze.CopyFrom(dataZt);
                    }

                    if (!DataHelper.IsNullOrVoid(dataZb))
                    {
                        NiveauBasTrapeze.CopyFrom(dataZb);
                    }

                    // zt must lie above zb, judged with the project's TypeProjetCotesProfondeurs
                    // option; when both are valid and the order is wrong, the same error is
                    // attached to both levels.
                    if (!ConvertibleData.DataHelper.IsNullOrVoid(dataZb) && !ConvertibleData.DataHelper.IsNullOrVoid(dataZt) &&
                        !SoilHelper.Point1EstAuDessusDePoint2(dataZt, dataZb, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        AddError(NiveauHautTrapeze, "ChargesTrapezoidalesSurEcranPanel.ZtInfZb");
                        AddError(NiveauBasTrapeze, "ChargesTrapezoidalesSurEcranPanel.ZtInfZb");
                    }

                    // Each level must lie on the wall at this phase's index; the top level is
                    // checked with the flags true, false and the bottom level with false, true.
                    if (!DataHelper.IsNullOrVoid(dataZt) && !ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(dataZt, ParentPhase.IndexInOrderedPhaseList, true, false))
                    {
                        AddError(NiveauHautTrapeze, "ChargesTrapezoidalesSurEcranPanel.ZtHorsEcran");
                    }

                    if (!DataHelper.IsNullOrVoid(dataZb) && !ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(dataZb, ParentPhase.IndexInOrderedPhaseList, false, true))
                    {
                        AddError(NiveauBasTrapeze, "ChargesTrapezoidalesSurEcranPanel.ZbHorsEcran");
                    }

                    if (!DataHelper.IsNullOrVoid(dataAngle))
                    {
                        Angle.CopyFrom(dataAngle);
                    }

                    // The combination fields are checked only for phases after the first one in
                    // the ordered list.
                    if (ParentPhase.IndexInOrderedPhaseList > 0)
                    {
                        if (!Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
                            AddError(null, "CommonErrors.AucuneSelectionFamille");
                    }
                }
                else
                {// Cas de la modification: on copie que les charges
                    // Levels, angle and side are taken from the target action, cast to this type,
                    // while the pressures checked below keep this action's own values.
                    if (ActionCible != null)
                    {
                        NiveauHautTrapeze.CopyFrom(((ActionChargeTrapezoidale)ActionCible).NiveauHautTrapeze);
                        NiveauBasTrapeze.CopyFrom(((ActionChargeTrapezoidale)ActionCible).NiveauBasTrapeze);
                        Angle.CopyFrom(((ActionChargeTrapezoidale)ActionCible).Angle);
                        CoteApplication = ActionCible.CoteApplication;
                    }
                }

                // A variable load is always stored as Defavorable, whatever was selected.
                if (NatureChargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                    NatureChargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
                // The pressures are checked for both Activer and Modifier, with the same copy-back
                // rule as the levels.
                ConvertibleData.Data dataZbb = ConvertibleData.DataHelper.CheckDataFormat(ValeurChargeZb, ErrorMessages, "");
                ConvertibleData.Data dataZtt = ConvertibleData.DataHelper.CheckDataFormat(ValeurChargeZt, ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(dataZtt))
                {
                    ValeurChargeZt.CopyFrom(dataZtt);
                }
                if (!DataHelper.IsNullOrVoid(dataZbb))
                {
                    ValeurChargeZb.CopyFrom(dataZbb);
                }

            }

            // Desactiver and Modifier need a target among the actions of the same type active at
            // this phase; a target no longer in that list is dropped, and a missing target becomes
            // an error.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                //// Validation de l'action associée
                List<KReaAction> actionsIC = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);

                if ((ActionCible != null) && (!SearchActionInListDesactivableByGuid(actionsIC, ActionCible.Identifiant)))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "ChargesTrapezoidalesSurEcranPanel.AucuneSelection");
                }
            }

            // Valid exactly when no error was recorded during this call.
            return !HasError;
        }

        /// <summary>
        /// Localization keys are built from the runtime type name; each case starts with a header
        /// line, and the labelled values follow as tab-indented lines.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strings = new List<string>();

            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    strings.Add(string.Format("{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", LocalizedGroup.Controls], NumeroAction));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauSuperieur", LocalizedGroup.Controls], NiveauHautTrapeze.DisplayUnitAndValue));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauInferieur", LocalizedGroup.Controls], NiveauBasTrapeze.DisplayUnitAndValue));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.Angle", LocalizedGroup.Controls], Angle.DisplayUnitAndValue));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls], ValeurChargeZt.DisplayUnitAndValue));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls], ValeurChargeZb.DisplayUnitAndValue));
                    // forElu adds a nature line: Variable alone, or Permanente followed by the
                    // favorable/unfavorable value.
                    if (forElu)
                    {
                        if (NatureChargePermanenteVariable == EnumNatureChargePermanenteVariable.Variable)
                            strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls],
                                                      ((Enum)NatureChargePermanenteVariable).LocalizedString()));
                        else
                            strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls],
                                                      ((Enum)NatureChargePermanenteVariable).LocalizedString() + " - " + ((Enum)NatureChargeFavorableDefavorable).LocalizedString()));
                    }


                    break;

                case EnumActiverDesactiver.Desactiver:
                    // Deactivation prints only the target's number, read from ActionCible, so it
                    // dereferences the target CheckIntegrity validated.
                    int index = ActionCible.NumeroAction;
                    strings.Add(string.Format("{0} n°{1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{TypeActivation}", LocalizedGroup.Controls],
                                              index.ToString()));
                    break;

                // A modification prints only the two pressures, the values it does not copy from
                // the target.
                case EnumActiverDesactiver.Modifier:
                    strings.Add(string.Format("{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", LocalizedGroup.Controls], NumeroAction));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls], ValeurChargeZt.DisplayUnitAndValue));
                    strings.Add(string.Format("\t{0} {1}", Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls], ValeurChargeZb.DisplayUnitAndValue));
                    break;

                default:
                    break;
            }
            return strings;
        }

        /// <summary>
        /// Reads parameters by position: 2 top level, 3 top pressure, 4 bottom level, 5 bottom
        /// pressure. For 6 and 7, 0 gives Defavorable and Permanente, and any other integer gives
        /// Favorable and Variable. The angle and side are not read from the line.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            NiveauHautTrapeze.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            NiveauBasTrapeze.Value = oLine.ParametreValueConverted(4, EnumDataType.DistanceCote);
            ValeurChargeZt.Value = oLine.ParametreValueConverted(3, EnumDataType.Pression);
            ValeurChargeZb.Value = oLine.ParametreValueConverted(5, EnumDataType.Pression);
            if (Convert.ToInt32(oLine.Parametres(6)) == 0)
            {
                NatureChargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Defavorable;
            }
            else
            {
                NatureChargeFavorableDefavorable = EnumNatureChargeFavorableDefavorable.Favorable;
            }
            if (Convert.ToInt32(oLine.Parametres(7)) == 0)
            {
                NatureChargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
            }
            else
            {
                NatureChargePermanenteVariable = EnumNatureChargePermanenteVariable.Variable;
            }
        }
        /// <summary>
        /// The name is the localized text of TypeAction, not of the class name.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return ((Enum)TypeAction).LocalizedString();
        }
    }
}
