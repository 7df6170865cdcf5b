/*
 * Models a tie-back action within a phase: it holds the tie's level, stiffness, prestress, angle,
 * lengths and force limits as Data values, validates them and formats them for the phase summary.
 * Both constructors and InitFromDataLineDescriptor call InitInfos, which sets defaults and builds
 * the Data members through InitDataMembers before any value is written to them. CheckIntegrity
 * runs InitDataMembers again and validates the entries. For an activation it reads them from user
 * input; for a modification it inherits geometry from the original tie. It writes the parsed
 * values back into the same properties that GetStringToPrint and Transpose later read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Assistants;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Classe regroupant une Action de type tirant
    /// </summary>
	public class ActionTirant: ActionDesactivable
	{
		#region Variables
        /// <summary>
        /// Niveau d'application du tirant. Repésente un élément Zone dans le modèle Kappa
        /// </summary>
        public virtual Data NiveauApplication { get; set; }

        /// <summary>
        /// Raideur par ancrage du tirant. Si le tirant est un massif, ce doit être la raideur de l'ensemble du massif. Représente la variables Stiffness dans
        /// le modèle Kappa.
        /// </summary>
        public Data Raideur { get; set; }

        /// <summary>
        /// Valeur de la précontrainte appliquée au tirant en kN/ml. Représente la variable Precontrainte dans
        /// le modèle Kappa.
        /// </summary>
        public Data Precontrainte { get; set; }

        /// <summary>
        /// Inclinaison du tirant par rapport à l"horizontale. Si le tirant est un massif, ce doit être l'inclinaison de l"ensemble du massif. Représente la variable Angle dans le
        /// modèle Kappa.
        /// </summary>
        public Data Angle { get; set; }

        // Type de tirant: Bilatéral ou unilatéral
        public EnumModeTravail  ModeTravail { get; set; }

        // Longueur utile
        public Data LongueurUtile { get; set; }

        // Longueur de scellement
        public Data LongueurScellement { get; set; }
       
        /// <summary>
        /// Effort minimal en kN à appliquer à la structure par le tirant. Représente la variable Fmin dans le
        /// modèle Kappa.
        /// </summary>
        public Data EffortMinimal { get; set; }

        /// <summary>
        /// Effort maximal en kN à appliquer à la structure par le tirant. Représente la variable Fmax dans le
        /// modèle Kappa.
        /// </summary>
        public Data EffortMaximal { get; set; }

        /// <summary>
        /// Activer les options opération de comportement élasto-plastique du tirant
        /// </summary>
        public bool OptionElastoplastique { get; set; }

        /// <summary>
        /// Valeur indiquant si la précontrainte a été modifiée par l'utilisateur
        /// </summary>
        public bool ChangePrecontrainte { get; set; }

        /// <summary>
        /// Données de l'assistant de calcul de la raideur du tirant
        /// </summary>
        [Obsolete]
        public AssistantTirant AssistantTirant { get; set; }

        /// <summary>
        /// Données de l'assistant de calcul de la raideur du tirant
        /// </summary>
        public AssistantTirantv2 AssistantTirantv2 { get; set; }
        #endregion Variables
        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
		public ActionTirant()
			: base()
		{
		}

        /// <summary>
        /// Charge les informations depuis une descripteur de ligne de données. Cette méthode est utilisée pour convertir les fichiers de données des versions anciennes de Kappa vers la version en cours.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // InitInfos runs first so the type, side, mode and flags get their defaults and the
            // Data members assigned below are set up through InitDataMembers.
            InitInfos();
            // Parameters 2 to 5 of the line hold level, stiffness, prestress and angle, each
            // converted to its data type before being stored.
            NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            Raideur.Value = oLine.ParametreValueConverted(3, EnumDataType.Raideur);
            Precontrainte.Value = oLine.ParametreValueConverted(4, EnumDataType.Effort);
            Angle.Value = oLine.ParametreValueConverted(5, EnumDataType.Angle);
            TypeActivation = EnumActiverDesactiver.Activer;
            // Parameter 6 either carries the marker "UNI", which shifts the side flag and the two
            // lengths one position further (7, 8, 9), or is itself the side flag, with the lengths
            // at 7 and 8.
            if (oLine.Parametres(6) == "UNI")
            {
                // A side flag of -1 maps to the right side and any other integer to the left;
                // Convert.ToInt32 throws if the parameter text is not a number.
                if (Convert.ToInt32(oLine.Parametres(7)) == -1)
                {
                    CoteApplication = EnumCoteParoi.Droite;
                }
                else
                {
                    CoteApplication = EnumCoteParoi.Gauche;
                }
                ModeTravail = EnumModeTravail.Unilateral;
                LongueurUtile.Value = oLine.ParametreValueConverted(8, EnumDataType.DistanceCote);
                LongueurScellement.Value = oLine.ParametreValueConverted(9, EnumDataType.DistanceCote);
            }
            else
            {
                // Here parameter 6 is the side flag: for example a sixth parameter of -1 places
                // the tie on the right, with the useful length read from 7 and the sealing length
                // from 8.
                if (Convert.ToInt32(oLine.Parametres(6)) == -1)
                {
                    CoteApplication = EnumCoteParoi.Droite;
                }
                else
                {
                    CoteApplication = EnumCoteParoi.Gauche;
                }
                ModeTravail = EnumModeTravail.Unilateral;
                LongueurUtile.Value = oLine.ParametreValueConverted(7, EnumDataType.DistanceCote);
                LongueurScellement.Value = oLine.ParametreValueConverted(8, EnumDataType.DistanceCote);
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase">Phasage parent de l'action</param>
		public ActionTirant(Phase parentPhase)
		{
            // ParentPhase is assigned before anything else because GetCoteApplication and the ELU
            // option check below reach the project through it.
            ParentPhase = parentPhase;
			InitInfos();
            // The right-side default set by InitInfos is replaced by the side computed from the
            // ground top levels of this phase.
            CoteApplication = GetCoteApplication(parentPhase);
			TypeActivation = EnumActiverDesactiver.Activer;
            // When the project does not run ELU checks, both lengths start at zero; CheckIntegrity
            // also resets them in that case instead of validating them.
            if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
            {
                LongueurScellement.Value = 0;
                LongueurUtile.Value = 0;
            }
		}
        #endregion Constructeurs
        #region Methodes 
        /// <summary>
        /// Vérification de la bonne saisie des informations
        /// </summary>
        public override bool CheckIntegrity()
        {
            // The Data members are initialised before any of them is read, and earlier messages
            // are cleared so the result reflects only this validation.
            InitDataMembers();
            ErrorMessages.Clear();

            // Only Activer and Modifier carry values to check; a Desactiver action goes straight
            // to the target check at the end.
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {

                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // The ELU option decides whether both lengths are mandatory and validated or
                    // simply reset.
                    bool eluChecks = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU;

                    // CheckDataFormat parses each entry and records format problems in
                    // ErrorMessages; the parsed copy is written back to its property only when it
                    // is not null or void.
                    Data angle = DataHelper.CheckDataFormat(Angle, ErrorMessages);
                    Data longueurScellement = DataHelper.CheckDataFormat(LongueurScellement, ErrorMessages);
                    Data longueurUtile = DataHelper.CheckDataFormat(LongueurUtile, ErrorMessages);
                    Data niveau = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);

                    bool prendreEnCompteLongueurs = eluChecks;

                    if (!DataHelper.IsNullOrVoid(angle))
                    {
                        Angle.CopyFrom(angle);

                        // The angle is stored before the check, then any absolute value of 90 or
                        // more is rejected: -45 passes, while 90 or -95 add
                        // AbsAlphaSuperieurEgal90.
                        if (Math.Abs(angle.Value) >= 90)
                        {
                            AddError(Angle, "TirantPanel.AbsAlphaSuperieurEgal90");
                        }
                    }

                    if (prendreEnCompteLongueurs)
                    {
                        if (!DataHelper.IsNullOrVoid(longueurScellement))
                        {
                            LongueurScellement.CopyFrom(longueurScellement);
                            // The sealing length may not exceed twice the useful length: with Lu =
                            // 5, Ls = 10 passes and Ls = 10.5 fails; the comparison is skipped
                            // when Lu is empty.
                            if (!DataHelper.IsNullOrVoid(longueurUtile) && longueurScellement.Value > 2.0 * longueurUtile.Value)
                            {
                                AddError(LongueurScellement, "TirantPanel.LsSup2Lu");
                            }
                            // A sealing length of zero or less is stored but flagged, so Ls = 0
                            // adds LsInfZero.
                            if (longueurScellement.Value <= 0)
                            {
                                AddError(LongueurScellement, "TirantPanel.LsInfZero");
                            }
                        }
                        else
                        {
                            // With ELU checks on, an empty sealing length is reported as a missing
                            // mandatory field.
                            AddError(LongueurScellement, "CommonErrors.ErreurChampObligatoire");
                        }
                    }
                    else
                    {
                        // Without ELU checks the sealing length is reset through CopyFrom(null)
                        // rather than validated.
                        LongueurScellement.CopyFrom(null);
                    }

                    if (eluChecks)
                    {
                        if (!DataHelper.IsNullOrVoid(longueurUtile))
                        {
                            LongueurUtile.CopyFrom(longueurUtile);
                            // Within this branch the ELU option is on, so a useful length of zero
                            // or less adds LuInfZero while still being stored.
                            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU && longueurUtile.Value <= 0)
                            {
                                AddError(LongueurUtile, "TirantPanel.LuInfZero");
                            }
                            if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU && longueurUtile.Value < 0)
                            {
                                AddError(LongueurUtile, "TirantPanel.LuInfEgaleZero");
                            }
                        }
                        else
                        {
                            AddError(LongueurUtile, "CommonErrors.ErreurChampObligatoire");
                        }
                    }
                    else
                    {
                        LongueurUtile.CopyFrom(null);
                    }

                    if (!DataHelper.IsNullOrVoid(niveau))
                    {
                        NiveauApplication.CopyFrom(niveau);
                        // The level must lie on the wall for this phase, identified by its
                        // position in the ordered phase list; otherwise ZaHorsEcran is added.
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(niveau, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(NiveauApplication, "TirantPanel.ZaHorsEcran");
                        }
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // A modification takes level, lengths, angle, mode and side from the original
                    // tie; the casts throw if ActionOriginelle is not an ActionTirant. Prestress
                    // is inherited only if the user has not changed it, and the elastoplastic
                    // option and force limits only if that option is not already set on this
                    // action.
                    ActionDesactivable tirantOriginal = ActionOriginelle;
                    NiveauApplication.CopyFrom(((ActionTirant)tirantOriginal).NiveauApplication);
                    LongueurUtile.CopyFrom(((ActionTirant)tirantOriginal).LongueurUtile);
                    LongueurScellement.CopyFrom(((ActionTirant)tirantOriginal).LongueurScellement);
                    Angle.CopyFrom(((ActionTirant)tirantOriginal).Angle);
                    ModeTravail = ((ActionTirant)tirantOriginal).ModeTravail;
                    CoteApplication = tirantOriginal.CoteApplication;
                    if (!ChangePrecontrainte) Precontrainte.CopyFrom(((ActionTirant)tirantOriginal).Precontrainte);
                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = ((ActionTirant)tirantOriginal).OptionElastoplastique;
                        EffortMaximal.CopyFrom(((ActionTirant)tirantOriginal).EffortMaximal);
                        EffortMinimal.CopyFrom(((ActionTirant)tirantOriginal).EffortMinimal);
                    }
                }

                // Stiffness, prestress and force limits are parsed for both activation and
                // modification, after any inherited values have been copied in.
                Data raideur = DataHelper.CheckDataFormat(Raideur, ErrorMessages);
                Data precontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
                Data effortMin = DataHelper.CheckDataFormat(EffortMinimal, ErrorMessages);
                Data effortMax = DataHelper.CheckDataFormat(EffortMaximal, ErrorMessages);

                if (!DataHelper.IsNullOrVoid(raideur))
                {
                    Raideur.CopyFrom(raideur);
                    // Stiffness must be strictly positive; K = 0 is stored but adds KInfZero.
                    if (raideur.Value <= 0)
                    {
                        AddError(Raideur, "TirantPanel.KInfZero");
                    }
                }
                if (!DataHelper.IsNullOrVoid(precontrainte))
                {
                    // The prestress is stored and marked as changed when it is non-negative, or
                    // when it differs from the target tie's value for a modification. P = 100 is
                    // always stored, while P = -5 is stored only if the target's prestress is not
                    // -5, and then flagged by PInfZero below.
                    if (precontrainte.Value >= 0 || ((ActionCible != null) && (precontrainte.Value != ((ActionTirant)ActionCible).Precontrainte.Value)))
                    {
                        ChangePrecontrainte = true;
                        Precontrainte.CopyFrom(precontrainte);
                    }
                    if (precontrainte.Value < 0) AddError(Precontrainte, "TirantPanel.PInfZero");
                }

                // The working mode is set to unilateral whatever was read from a file or
                // inherited.
                ModeTravail = EnumModeTravail.Unilateral;

                // The elastoplastic option is switched off whenever the configuration does not
                // enable those parameters.
                if (!Configuration.ActivateElastoplasticParameters)
                {
                    OptionElastoplastique = false;
                }

                if (!OptionElastoplastique)
                {
                    // In elastic mode the force limits are overwritten with 0 and
                    // COMPORTEMENT_ELASTIQUE_MAX_VALUE, ignoring any entered values.
                    EffortMinimal.Value = 0;
                    EffortMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                }
                else
                {
                    if (!DataHelper.IsNullOrVoid(effortMin) && ModeTravail == EnumModeTravail.Bilateral)
                    {
                        EffortMinimal.CopyFrom(effortMin);
                    }
                    else
                    {
                        EffortMinimal.Value = 0;
                    }
                    // An empty Fmax entry leaves the previously stored maximum unchanged.
                    if (!DataHelper.IsNullOrVoid(effortMax))
                    {
                        EffortMaximal.CopyFrom(effortMax);
                    }
                }
            }

            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // Modify and deactivate actions need a target chosen among the ties and the 3D
                // sealed massifs that ActionHelper reports as active at this phase; the two lists
                // are merged before the lookup.
                List<KReaAction> actionsActives = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);
                List<KReaAction> actionsActivesMassifs = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionTirantScelle3D, ParentPhase, true, this);
                actionsActives = actionsActives.Union(actionsActivesMassifs).ToList();
                // A target whose identifier is no longer in that merged list is dropped, so stale
                // selections also end in AucuneSelection.
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(actionsActives, ActionCible.Identifiant)) ActionCible = null;
                if (ActionCible == null) AddError(null, "TirantPanel.AucuneSelection");
            }
            return !HasError;
        }

        /// <summary>
        /// Génère une chaine de caractère à afficher dans le sommaire d'affichage de données.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {

            // Lengths are printed only when the project options are single-wall options with both
            // ELU checks and sealing-length consideration on; any other options type leaves them
            // out.
            bool prendreEnCompteLongueurs = false;
            ProjectOptionsSimpleEcran optionsprojetsimpele = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions as ProjectOptionsSimpleEcran;
            if (optionsprojetsimpele != null)
            {
                prendreEnCompteLongueurs = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU && optionsprojetsimpele.PriseCompteLongueurScellementTirants;
            }
            List<string> stringToPrint = new List<string>();

            // Every label is a localized key built from the runtime type name, such as
            // KreaPrintSynthPhas.ActionTirant.Raideur, so a subclass looks up keys under its own
            // name.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                     // The header joins the localized activation label, the localized side label
                     // and the action number.
                     stringToPrint.Add( String.Format("{0} {1} n°{2}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), CoteApplication), LocalizedGroup.Controls], NumeroAction));
                     stringToPrint.Add( String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name.ToString()), LocalizedGroup.Controls], NiveauApplication.DisplayUnitAndValue));
                     stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                     stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                     stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.Angle", GetType().Name.ToString()), LocalizedGroup.Controls], Angle.DisplayUnitAndValue));

                    if( prendreEnCompteLongueurs)
                    {
                        stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.LongueurUtile", GetType().Name.ToString()), LocalizedGroup.Controls], LongueurUtile.DisplayUnitAndValue));
                        stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.LongueurScellement", GetType().Name.ToString()), LocalizedGroup.Controls], LongueurScellement.DisplayUnitAndValue));
                    }

                    // Fmax is listed only when the elastoplastic option is on.
                    if (OptionElastoplastique)
                    {
                        stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // A deactivation prints only its header with the action number.
                    stringToPrint.Add( String.Format("{0} n°{1}",  Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                     // A modification prints the stiffness, then prestress only when
                     // ChangePrecontrainte records a change, then Fmax when the elastoplastic
                     // option is on.
                     stringToPrint.Add( String.Format("{0} {1} n°{2}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    stringToPrint.Add( String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                    if (ChangePrecontrainte)
                    {
                        stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                    }
                    if (OptionElastoplastique) stringToPrint.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                    break;
            }
            return stringToPrint;
        }
       
        /// <summary>
        /// Initialisation des variables DataMember
        /// </summary>
        private void InitInfos()
        {
            // Resets type, side, mode, flags and the v2 assistant to their defaults, then builds
            // the Data members; the constructor replaces the side afterwards.
            TypeAction = EnumActions.Tirant;
            CoteApplication = EnumCoteParoi.Droite;
            ModeTravail = EnumModeTravail.Unilateral;
            OptionElastoplastique = false;
            ChangePrecontrainte = false;
            AssistantTirantv2 = null;
            InitDataMembers();
        }


		/// <summary>
		/// Initialisation des Data En fonction des DataMember
		/// </summary>
		protected virtual void InitDataMembers()
		{
			// Each call passes the current Data with its symbol, data type and a flag, and the
			// property is reassigned to whatever GetInitializedData returns.
			NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "za", EnumDataType.DistanceCote, false);
			Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Raideur, true);
			Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, true);
			Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, false);
			LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote, false);
			LongueurScellement = DataHelper.GetInitializedData(LongueurScellement, "Ls", EnumDataType.DistanceCote, false);
			EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort, true);
			EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort, true);
		}

        /// <summary>
        /// Only the application level is shifted by the reference value; the other Data members are
        /// left untouched.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        /// <summary>
        /// Picks the left side when the left ground top lies above the right one under the
        /// project's elevation or depth convention, otherwise the right side.
        /// </summary>
        private EnumCoteParoi GetCoteApplication(Phase phase)
		{
            EnumCoteParoi resultat;
            Data niveauSoltoitDroite = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Droite, phase);
            if (SoilHelper.Point1EstAuDessusDePoint2(ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, phase), niveauSoltoitDroite, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
			{
				resultat = EnumCoteParoi.Gauche;
			}
			else
			{
				resultat = EnumCoteParoi.Droite;
			}
			return resultat;
		}
        /// <summary>
        /// The name is the localized form of TypeAction, which InitInfos sets to Tirant.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
        #endregion
    }
}
