/*
 * Models a surface support action applied to the wall during a phase: activated with its own
 * levels and surface stiffness, modified from an earlier action, or deactivated. CheckIntegrity is
 * the central step. It prepares the Data members, parses each one, copies valid results back and
 * records errors in ErrorMessages. For a modification it first pulls geometry and defaults from
 * ActionOriginelle, and for anything other than activation it checks that ActionCible is still
 * active in the phase. GetStringToPrint formats the validated members into localized lines, and
 * Transpose shifts the two levels.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing;
using MessagePack;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// The activation type drives CheckIntegrity: Activer takes the levels from user input,
    /// Modifier takes them from ActionOriginelle, and both Modifier and Desactiver require a target
    /// selection.
    /// </summary>
    public class ActionAppuiSurfacique : ActionDesactivable
    {
        /// <summary>
        /// Upper level of the loaded band. On activation it is checked against the screen range and
        /// must lie above NiveauInferieur.
        /// </summary>
        public Data NiveauSuperieur { get; set; }
        public Data NiveauInferieur { get; set; }
        /// <summary>
        /// Surface stiffness; CheckIntegrity rejects any parsed value of zero or below.
        /// </summary>
        public Data RaideurSurfacique { get; set; }
        public Data Precontrainte { get; set; }
        /// <summary>
        /// Pressure limits. Unless the elastoplastic option is active, CheckIntegrity overwrites
        /// them with the elastic constants or with zero.
        /// </summary>
        public Data PressionMinimale { get; set; }
        public Data PressionMaximale { get; set; }
        /// <summary>
        /// USELESS : On travaille Perpendiculaire à la paroi
        /// </summary>
        public Data Angle { get; set; }
        /// <summary>
        /// Derived in CheckIntegrity from TravailEnTraction: Bilateral when traction is allowed,
        /// Unilateral otherwise.
        /// </summary>
        public EnumModeTravail ModeTravail { get; set; }
        public bool TravailEnTraction { get; set; }
        public bool TravailEnCompression { get; set; }
        /// <summary>
        /// Rajoutée en version 4.14 présence (obligatoire) d’une case à cocher intitulée « Modifier la précontrainte » pour l appui surfacique. Si la case n'est pas cochée  la précontrainte n'est pas modifiée (sert à cocher la case lors de la modification d'une action existante.
        /// </summary>
        public bool ChangePrecontrainte { get; set; }
        /// <summary>
        /// Rajoutée en version 4.15: Nouvelle case à cocher “activation du diagramme”
        /// </summary>
        public bool OptionElastoplastique { get; set; }
        /// <summary>
        /// Constructeur par défaut, nécessaire à la (dé)sérialisation
        /// </summary>
        public ActionAppuiSurfacique()
        {
        }

        /// <summary>
        /// Constructeur avec phase parente
        /// </summary>
        /// <param name="parentPhase">La phase parente</param>
        public ActionAppuiSurfacique(Phase parentPhase)
        {
            // The parent phase is assigned before InitInfos. CoteApplication is set last so that
            // the phase's excavation side replaces the Droite default written by InitInfos.
            this.ParentPhase = parentPhase;
            InitInfos();
            this.CoteApplication = parentPhase.GetCoteFouille();
        }

        #region Overrides

        /// <summary>
        /// Validates and normalises the action in place and returns true when no error was added.
        /// It changes members as it goes; for example, ChangePrecontrainte stays true once it has
        /// been set.
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Runs first so that members left unset by the parameterless deserialization
            // constructor pass through DataHelper.GetInitializedData before any CheckDataFormat
            // call reads them. Clearing ErrorMessages next makes each call report only its own
            // errors.
            InitDataMembers();
            ErrorMessages.Clear();
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                Data oZsup;
                Data oZinf;
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Each CheckDataFormat call adds its format errors to ErrorMessages and
                    // returns the parsed value. Only a result that is neither null nor void is
                    // copied back into the member and range-checked.
                    oZsup = NiveauSuperieur.CheckDataFormat(ErrorMessages);
                    oZinf = NiveauInferieur.CheckDataFormat(ErrorMessages);
                    if (!DataHelper.IsNullOrVoid(oZsup))
                    {
                        NiveauSuperieur.CopyFrom(oZsup);
                        // A level outside the visible screen range of this phase, found by its
                        // position in the ordered phase list, is reported as an error, but the
                        // value is still kept.
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(oZsup, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauSuperieur, "AppuiSurfaciquePanel.ZsupHorsEcran");
                    }

                    if (!DataHelper.IsNullOrVoid(oZinf))
                    {
                        NiveauInferieur.CopyFrom(oZinf);
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(oZinf, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauInferieur, "AppuiSurfaciquePanel.ZinfHorsEcran");
                    }

                    // The order check runs only when both levels parsed. Which point counts as
                    // above depends on the project's TypeProjetCotesProfondeurs option, and a
                    // failure marks both fields.
                    if (!DataHelper.IsNullOrVoid(oZinf) && !DataHelper.IsNullOrVoid(oZsup) && !SoilHelper.Point1EstAuDessusDePoint2(oZsup, oZinf, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        AddError(NiveauSuperieur, "AppuiSurfaciquePanel.ZsupInfZinf");
                        AddError(NiveauInferieur, "AppuiSurfaciquePanel.ZsupInfZinf");
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // A modification cannot change geometry: levels, angle, working modes and side
                    // are taken from ActionOriginelle, which must be an ActionAppuiSurfacique for
                    // these casts to succeed.
                    ActionDesactivable oDefaultValues = (ActionOriginelle);
                    this.NiveauSuperieur.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).NiveauSuperieur);
                    this.NiveauInferieur.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).NiveauInferieur);
                    this.Angle.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).Angle);


                    this.TravailEnTraction = ((ActionAppuiSurfacique)oDefaultValues).TravailEnTraction;
                    this.TravailEnCompression = ((ActionAppuiSurfacique)oDefaultValues).TravailEnCompression;
                    this.ModeTravail = ((ActionAppuiSurfacique)oDefaultValues).ModeTravail;
                    this.CoteApplication = oDefaultValues.CoteApplication;
                    // With the box unchecked, the original pretension replaces any typed value.
                    // With it checked, the user's value is kept and validated below.
                    if (!ChangePrecontrainte)
                    {
                        Precontrainte.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).Precontrainte);
                    }
                    // When the elastoplastic box is unchecked, the option and both pressure limits
                    // revert to the original action's values.
                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = ((ActionAppuiSurfacique)oDefaultValues).OptionElastoplastique;
                        PressionMaximale.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).PressionMaximale);
                        PressionMinimale.CopyFrom(((ActionAppuiSurfacique)oDefaultValues).PressionMinimale);
                    }
                }
                // Stiffness, pressures and pretension are parsed for both Activer and Modifier,
                // after any copy from the original action.
                Data oKs = RaideurSurfacique.CheckDataFormat(ErrorMessages);
                Data oPmin = PressionMinimale.CheckDataFormat(ErrorMessages);
                Data oPmax = PressionMaximale.CheckDataFormat(ErrorMessages);
                Data oPrecontrainte = Precontrainte.CheckDataFormat(ErrorMessages);


                if (!DataHelper.IsNullOrVoid(oKs))
                {
                    RaideurSurfacique.CopyFrom(oKs);
                    // For example, ks = 0 or ks = -5 is stored but reported as KsInfZero, so
                    // CheckIntegrity returns false.
                    if (oKs.Value <= 0)
                        AddError(RaideurSurfacique, "AppuiSurfaciquePanel.KsInfZero");
                }

                //Precontrainte
                if (!DataHelper.IsNullOrVoid(oPrecontrainte))
                {
                    //Si la valeur de précontrainte est différente de 0, on modifie toujours la précontrainte
                    if (oPrecontrainte.Value != 0 || (ActionCible != null && oPrecontrainte.Value != ((ActionAppuiSurfacique)ActionCible).Precontrainte.Value))
                    {
                        // Pretension is taken when it is non-zero or when it differs from the
                        // target's. Typing 0 against a target pretension of 50 still sets
                        // ChangePrecontrainte and stores 0, while 0 with no target leaves
                        // Precontrainte untouched.
                        ChangePrecontrainte = true;
                        Precontrainte.CopyFrom(oPrecontrainte);
                    }
                }
                else if (!ChangePrecontrainte)
                {
                    // An empty or invalid pretension falls back to 0 unless the user explicitly
                    // asked to change it.
                    Precontrainte.Value = 0;
                }

                //Comportement élastolastique -------------------------------------------------------------------------------
                TravailEnTraction = true;
                // TravailEnTraction is set to true just above, so this branch sets ModeTravail to
                // Bilateral.
                if (TravailEnTraction)
                {
                    ModeTravail = EnumModeTravail.Bilateral;
                }
                else
                {
                    ModeTravail = EnumModeTravail.Unilateral;
                }


                TravailEnCompression = true;

                // With the option set off and both directions set on, the branch below stores
                // COMPORTEMENT_ELASTIQUE_MAX_VALUE in PressionMaximale and
                // COMPORTEMENT_ELASTIQUE_MIN_VALUE in PressionMinimale.
                this.OptionElastoplastique = false;

                if (!OptionElastoplastique)
                {
                    if (TravailEnCompression)
                        PressionMaximale.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                    else
                        PressionMaximale.Value = 0;

                    if (TravailEnTraction)
                        PressionMinimale.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                    else
                        PressionMinimale.Value = 0;
                }
                else
                {
                    if (TravailEnCompression)
                    {
                        if (!DataHelper.IsNullOrVoid(oPmax))
                            PressionMaximale.CopyFrom(oPmax);
                    }
                    else
                        PressionMaximale.Value = 0;

                    if (TravailEnTraction)
                    {
                        if (!DataHelper.IsNullOrVoid(oPmin))
                            PressionMinimale.CopyFrom(oPmin);
                    }
                    else
                        PressionMinimale.Value = 0;
                }
            }
            // Modifier and Desactiver both refer to an existing action, so the target must still
            // be among the active surface supports of this phase. A target that is no longer there
            // is cleared and reported as no selection.
            if (!(TypeActivation == EnumActiverDesactiver.Activer))
            {
                //Test si la cible existe encore pour les actions nécessitant une selection dans la liste
                IList<KReaAction> lstDesactivables = ActionHelper.GetActionsActivesAtPhase(EnumActions.AppuiSurfacique, ParentPhase, true, this);
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(lstDesactivables, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                    AddError(null, "AppuiSurfaciquePanel.AucuneSelection");
            }
            // HasError reflects every AddError call made above.
            return !HasError;
        }


        /// <summary>
        /// Builds the summary lines for the phase report: a header with the localized action name,
        /// side and number, followed by tab-indented values. Only the Activer and Modifier cases
        /// list values.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> lstResult = new List<string>();

            switch (this.TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // The side label here uses the shared KreaPrintSynthPhas.Action key, whereas
                    // the Modifier header looks the side up under this type's own name.
                    lstResult.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name, this.TypeActivation), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", this.CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauSuperieur", this.GetType().Name), LocalizedGroup.Controls], this.NiveauSuperieur.DisplayUnitAndValue));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauInferieur", this.GetType().Name), LocalizedGroup.Controls], this.NiveauInferieur.DisplayUnitAndValue));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RaideurSurfacique", this.GetType().Name), LocalizedGroup.Controls], this.RaideurSurfacique.DisplayUnitAndValue));
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // Deactivation prints this action's own number.
                    lstResult.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name, this.TypeActivation), LocalizedGroup.Controls], this.NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    // A modification lists only the surface stiffness, since the levels are copied
                    // unchanged from the original.
                    lstResult.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name, this.TypeActivation), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name, CoteApplication), LocalizedGroup.Controls], this.NumeroAction));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RaideurSurfacique", this.GetType().Name), LocalizedGroup.Controls], this.RaideurSurfacique.DisplayUnitAndValue));
                    break;
            }
            return lstResult;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Import from a data line descriptor is not available for this action; any call throws
            // NotSupportedException.
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        #endregion

        #region inits

        /// <summary>
        /// Sets the defaults of a new activation (right side, bilateral, both directions enabled,
        /// elastoplastic option off), then creates the Data members.
        /// </summary>
        private void InitInfos()
        {
            TypeAction = EnumActions.AppuiSurfacique;
            TypeActivation = EnumActiverDesactiver.Activer;
            CoteApplication = EnumCoteParoi.Droite;
            OptionElastoplastique = false;
            ModeTravail = EnumModeTravail.Bilateral;
            TravailEnCompression = true;
            TravailEnTraction = true;
            InitDataMembers();
        }

        private void InitDataMembers()
        {
            // Each call passes the current member to DataHelper.GetInitializedData with its symbol
            // and unit type. Pretension and both pressure limits share the Raideur type, while the
            // two levels use DistanceCote.
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "p", EnumDataType.Raideur, true);
            NiveauSuperieur= DataHelper.GetInitializedData(NiveauSuperieur, "zsup", EnumDataType.DistanceCote, false);
            NiveauInferieur= DataHelper.GetInitializedData(NiveauInferieur, "zinf", EnumDataType.DistanceCote, false);
            RaideurSurfacique= DataHelper.GetInitializedData(RaideurSurfacique, "ks", EnumDataType.Rigidite, true);
            PressionMinimale = DataHelper.GetInitializedData(PressionMinimale, "Pmin", EnumDataType.Raideur, true);
            PressionMaximale = DataHelper.GetInitializedData(PressionMaximale, "Pmax", EnumDataType.Raideur, true);
            Angle= DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, false);
        }
        #endregion

        //----------------------------------------------------------------
        // Functions
        //----------------------------------------------------------------

        #region Member Functions
        public override void Transpose(double refValue)
        {
            // Only the two levels are shifted by refValue; stiffness, pretension and pressure
            // limits do not depend on the level reference.
            NiveauSuperieur.Transpose(refValue);
            NiveauInferieur.Transpose(refValue);
        }
        #endregion
    }
}
