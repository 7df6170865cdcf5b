/*
 * Holds a phase action that activates, modifies or deactivates a rotational restraint at a given
 * level. The restraint has a rotational stiffness, an initial moment and, optionally,
 * elastoplastic moment bounds for each rotation direction. The phase constructor and
 * InitFromDataLineDescriptor both start from the InitInfos defaults. CheckIntegrity then validates
 * and normalizes the values, and for Modifier it pulls the level and any moments not set here from
 * ActionOriginelle. GetStringToPrint reports the values according to TypeActivation, and Transpose
 * shifts only the application level.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionEncastrement : ActionDesactivable
    {
        #region Data Members

        /// <summary>
        /// Clockwise direction flag: when false, CheckIntegrity sets MomentMaximal to 0; when true,
        /// MomentMaximal holds the elastic bound or the user value.
        /// </summary>
        public bool SensHoraire;
        /// <summary>
        /// Anticlockwise direction flag: when false, CheckIntegrity sets MomentMinimal to 0; when
        /// true, MomentMinimal holds the elastic bound or the user value.
        /// </summary>
        public bool SensAntiHoraire;
        /// <summary>
        /// Set by CheckIntegrity once an initial moment counts as user-set; while true, a Modifier
        /// action keeps its own MomentInitial instead of copying the original's, and an empty value
        /// is not reset to 0.
        /// </summary>
        public bool ChangeMinitial;

        #endregion

        /// <summary>
        /// Resets the action to its defaults: Activer, elastic behaviour, both directions enabled
        /// and no own initial moment, then sets up the Data members.
        /// </summary>
        private void InitInfos()
        {
            TypeActivation = EnumActiverDesactiver.Activer;
            TypeAction = EnumActions.Encastrement;
            OptionElastoplastique = false;
            SensHoraire = true;
            SensAntiHoraire = true;
            ChangeMinitial = false;
            InitDataMembers();
        }

        /// <summary>
        /// Passes each Data property's current value to DataHelper.GetInitializedData together with
        /// its symbol and data type; CheckIntegrity calls it again before it reads these members.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote, false);
            RaideurRotation = DataHelper.GetInitializedData(RaideurRotation, "Rr", EnumDataType.RaideurEnRotation, true); // Raideur en rotation
            MomentMinimal = DataHelper.GetInitializedData(MomentMinimal, "Mmin", EnumDataType.Moment, true);  // Moment Minimal
            MomentMaximal = DataHelper.GetInitializedData(MomentMaximal, "Mmax", EnumDataType.Moment, true);  // Moment Maximal
            MomentInitial = DataHelper.GetInitializedData(MomentInitial, "Minit", EnumDataType.Moment, true); // Moment initial
        }

        /// <summary>
        /// Only NiveauApplication, the one DistanceCote member, is shifted by refValue; the
        /// stiffness and moments are left as they are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        #region Public properties

        public Data NiveauApplication { get; set; }

        #endregion

        public Data RaideurRotation { get; set; }

        public Data MomentMinimal { get; set; }

        public Data MomentMaximal { get; set; }

        public bool OptionElastoplastique { get; set; }

        public Data MomentInitial { get; set; }

        /// <summary>
        /// Leaves ParentPhase and every Data member unset, because InitInfos does not run.
        /// </summary>
        public ActionEncastrement() { }

        public ActionEncastrement(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            InitInfos();
        }

        /// <summary>
        /// Returns true when no error was added. ErrorMessages is cleared right after the base
        /// check, so each call rebuilds the list.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();

            InitDataMembers();
            ErrorMessages.Clear();
            Data Z;
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Activer: the level must parse and IsCoteOnEcran must accept it at this
                    // phase's index; otherwise the error is attached to NiveauApplication.
                    Z = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
                    if (!DataHelper.IsNullOrVoid(Z))
                    {
                        this.NiveauApplication.CopyFrom(Z);
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(Z, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(NiveauApplication, "EncastrementPanel.ZHorsEcran");
                        }
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // Modifier with both a target and an original: the level always comes from the
                    // original. The cast throws InvalidCastException if the original is another
                    // action type.
                    ActionDesactivable actionOriginelle = ActionOriginelle;
                    this.NiveauApplication.CopyFrom(((ActionEncastrement)actionOriginelle).NiveauApplication);
                    // The initial moment is inherited unless this action has already set its own.
                    if (!ChangeMinitial)
                        MomentInitial.CopyFrom(((ActionEncastrement)actionOriginelle).MomentInitial);
                    // The elastoplastic option and both bounds are inherited only while this
                    // action has not switched elastoplasticity on itself.
                    if (!OptionElastoplastique)
                    {
                        this.OptionElastoplastique = ((ActionEncastrement)actionOriginelle).OptionElastoplastique;
                        MomentMinimal.CopyFrom(((ActionEncastrement)actionOriginelle).MomentMinimal);
                        MomentMaximal.CopyFrom(((ActionEncastrement)actionOriginelle).MomentMaximal);
                    }
                }
                // All four values are format-checked here, whatever the activation type; the
                // branches below decide which parsed results are copied back.
                Data Rr = DataHelper.CheckDataFormat(this.RaideurRotation, ErrorMessages);
                Data Mmin = DataHelper.CheckDataFormat(this.MomentMinimal, ErrorMessages);
                Data Mmax = DataHelper.CheckDataFormat(this.MomentMaximal, ErrorMessages);
                Data Minit = DataHelper.CheckDataFormat(this.MomentInitial, ErrorMessages);
                // At least one direction must stay enabled, so disabling both is treated as
                // enabling both.
                if (!SensHoraire && !SensAntiHoraire)
                {
                    SensHoraire = true;
                    SensAntiHoraire = true;
                }
                if (!DataHelper.IsNullOrVoid(Rr))
                {
                    this.RaideurRotation.CopyFrom(Rr);
                    // The stiffness must be strictly positive, so a value of 0 is an error.
                    if (Rr.Value <= 0)
                        AddError(this.RaideurRotation, "EncastrementPanel.RrInfZero");
                }
                // For the AMRetain program the initial moment is always 0.
                if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
                {
                    this.MomentInitial.Value = 0;
                }
                else if (!DataHelper.IsNullOrVoid(Minit))
                {
                    // A parsed Minit counts as user-set when it is nonzero or differs from the
                    // target's initial moment. For example, Minit 0 with a target at 50 sets
                    // ChangeMinitial, while Minit 0 with no target changes nothing.
                    if (Minit.Value != 0 || (ActionCible != null && Minit.Value != ((ActionEncastrement)ActionCible).MomentInitial.Value))
                    {
                        this.ChangeMinitial = true;
                        this.MomentInitial.CopyFrom(Minit);
                    }

                }
                else if (!this.ChangeMinitial)
                {
                    // An empty initial moment, with no earlier value of its own, defaults to 0.
                    this.MomentInitial.Value = 0;
                }
                // The global switch overrides the per-action option.
                if (!Configuration.ActivateElastoplasticParameters)
                {
                    this.OptionElastoplastique = false;
                }
                // Elastic case: each enabled direction gets the fixed elastic bound constant and
                // each disabled one gets 0. A restraint that acts in one direction therefore has a
                // zero limit on the other side.
                if (!this.OptionElastoplastique)
                {
                    if (SensAntiHoraire)
                    {
                        this.MomentMinimal.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                    }
                    else
                    {
                        this.MomentMinimal.Value = 0;
                    }
                    if (SensHoraire)
                    {
                        this.MomentMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                    }
                    else
                    {
                        this.MomentMaximal.Value = 0;
                    }
                }
                else
                {
                    // Elastoplastic case: each enabled direction takes the parsed user bound when
                    // it is valid, and each disabled one is forced to 0.
                    if (SensAntiHoraire)
                    {
                        if (!DataHelper.IsNullOrVoid(Mmin))
                        {
                            this.MomentMinimal.CopyFrom(Mmin);
                        }
                    }
                    else
                    {
                        this.MomentMinimal.Value = 0;
                    }
                    if (SensHoraire)
                    {
                        if (!DataHelper.IsNullOrVoid(Mmax))
                        {
                            this.MomentMaximal.CopyFrom(Mmax);
                        }
                    }
                    else
                    {
                        this.MomentMaximal.Value = 0;
                    }
                }
            }

            // Desactiver and Modifier need a target that is still among the active restraint
            // actions at this phase, up to this action. A stale target is dropped and reported as
            // no selection.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                List<KReaAction> actionList = ActionHelper.GetActionsActivesAtPhase(EnumActions.Encastrement, ParentPhase, phaseIncluse: true, atCurrentAction: this);
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(actionList, ActionCible.Identifiant))
                    ActionCible = null;
                if (ActionCible == null)
                    AddError(null, "EncastrementPanel.AucuneSelection");
            }

            return !HasError;
        }

        /// <summary>
        /// Writes one header line with NumeroAction, then tab-indented lines whose labels come from
        /// localizer keys built from the type name.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strlist = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    strlist.Add(string.Format("{0} n°{1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name, TypeActivation)], this.NumeroAction));
                    strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name)], NiveauApplication.DisplayUnitAndValue));
                    strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.RaideurRotation", GetType().Name)], RaideurRotation.DisplayUnitAndValue));
                    strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentInitial", GetType().Name)], MomentInitial.DisplayUnitAndValue));
                    // Activer prints each bound only for its enabled direction.
                    if (OptionElastoplastique)
                    {
                        if (SensHoraire)
                            strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentMaximal", GetType().Name)], MomentMaximal.DisplayUnitAndValue));
                        if (SensAntiHoraire)
                            strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentMinimal", GetType().Name)], MomentMinimal.DisplayUnitAndValue));

                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    strlist.Add(string.Format("{0} n°{1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name, TypeActivation)], this.NumeroAction)); break;
                // Modifier omits the level, which comes from the original, and prints both bounds
                // whenever elastoplasticity is on.
                case EnumActiverDesactiver.Modifier:
                    strlist.Add(string.Format("{0} n°{1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name, TypeActivation)], this.NumeroAction));
                    strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.RaideurRotation", GetType().Name)], RaideurRotation.DisplayUnitAndValue));
                    strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentInitial", GetType().Name)], MomentInitial.DisplayUnitAndValue));
                    if (OptionElastoplastique)
                    {
                        strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentMaximal", GetType().Name)], MomentMaximal.DisplayUnitAndValue));
                        strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.MomentMinimal", GetType().Name)], MomentMinimal.DisplayUnitAndValue));
                    }
                    break;

            }
            return strlist;
        }
        /// <summary>
        /// Resets to defaults first, so only the level (parameter 2) and the stiffness (parameter
        /// 3) come from the line; every other value keeps its InitInfos setting.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            InitInfos();
            NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            RaideurRotation.Value = oLine.ParametreValueConverted(3, EnumDataType.Raideur);
        }
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
