/*
 * Models a strut action on the wall for a phase: activating a new strut at a given level with
 * stiffness, angle and pretension, modifying an existing one, or deactivating it. CheckIntegrity
 * drives the workflow. It prepares the Data members, parses and copies valid inputs, and takes
 * geometry from ActionOriginelle for a modification. It then derives the working mode and force
 * limits from the traction and compression flags and checks that a referenced ActionCible is still
 * active. InitFromDataLineDescriptor fills a strut from an imported data line, GetStringToPrint
 * produces the report lines, and Transpose shifts the application level.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing;
using MessagePack;
using KReaBusinessLibraryV6.Assistants;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Follows the same activation, modification and deactivation workflow as the surface support.
    /// Unlike that action, its traction flag is kept from input, and the elastoplastic option is
    /// gated by Configuration.
    /// </summary>
    public class ActionButon : ActionDesactivable
    {
        //Obsolete mais pour la 6.2 le maintient du format n'est plus au programme
        public Guid GuidActionFluage { get; set; }

        //Obsolete mais pour la 6.2 le maintient du format n'est plus au programme
        [Obsolete("Utiliser desormais ActionDesactivable.ActionCible")]
        [XmlIgnore]
        public ActionButon ButonFluage { get; set; } = null;

        //Obsolete mais pour la 6.2 le maintient du format n'est plus au programme
        public Data RaideurFluage { get; set; } = null;

        /// <summary>
        /// Level at which the strut is applied; it is the only member moved by Transpose.
        /// </summary>
        public Data NiveauApplication { get; set; }
        public Data Raideur { get; set; }
        /// <summary>
        /// Defaults to Activer; its possible values are listed in EnumTypeButon below.
        /// </summary>
        public EnumTypeButon TypeButonAction { get; set; } = EnumTypeButon.Activer;

        [Obsolete]
        public AssistantButon AssistantButon { get; set; }
        /// <summary>
        /// Set to null by InitInfos when a new strut is created from a phase.
        /// </summary>
        public AssistantButonv2 AssistantButonv2 { get; set; }

        /// <summary>
        /// Rajoutée en version 4.14 présence d’une case à cocher intitulée  « diagramme effort déplacement »
        /// </summary>
        public Data EffortMinimal { get; set; }
        /// <summary>
        /// Upper force bound, applied while compression is active and otherwise forced to zero,
        /// just as EffortMinimal applies only while traction is active.
        /// </summary>
        public Data EffortMaximal { get; set; }
        public Data Precontrainte { get; set; }
        public Data Angle { get; set; }
        public bool TravailEnTraction { get; set; }
        public bool TravailEnCompression { get; set; }
        /// <summary>
        /// Rajoutée en version 4.14 présence (obligatoire) d’une case à cocher intitulée  
        /// « Modifier la précontrainte » pour les actions buton.
        /// </summary>
        public bool ChangePrecontrainte { get; set; } = false;
        /// <summary>
        /// Rajoutée en version 4.15 présence d’une case à cocher intitulée  « diagramme effort déplacement »
        /// </summary>
        public bool OptionElastoplastique { get; set; } = false;
        /// <summary>
        /// Derived in CheckIntegrity: Bilateral when TravailEnTraction is set, Unilateral
        /// otherwise. InitFromDataLineDescriptor sets it directly from the imported line.
        /// </summary>
        public EnumModeTravail ModeTravail { get; set; }

        /// <summary>
        /// Constructeur par défaut, nécessaire à la (dé)sérialisation
        /// </summary>
        public ActionButon()
        {
        }

        /// <summary>
        /// Constructeur avec phase parente
        /// </summary>
        /// <param name="parentPhase">La phase parente</param>
        public ActionButon(Phase parentPhase)
        {
            // InitInfos runs before the side is read from the phase, so GetCoteFouille decides
            // CoteApplication.
            this.ParentPhase = parentPhase;
            InitInfos();
            this.CoteApplication = parentPhase.GetCoteFouille();
        }

        #region Overrides

        /// <summary>
        /// Returns true when no error was recorded. Activer validates the user's level and angle,
        /// Modifier restores them from ActionOriginelle, and both then validate stiffness,
        /// pretension and force bounds before the target check for non-Activer types.
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Prepares members left unset by the deserialization constructor before they are
            // parsed. Clearing ErrorMessages keeps only this call's errors.
            InitDataMembers();
            ErrorMessages.Clear();
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    Data oZa = NiveauApplication.CheckDataFormat(ErrorMessages);
                    // The angle is copied when it parses but, unlike the level, has no range
                    // check.
                    Data oAngle = Angle.CheckDataFormat(ErrorMessages);

                    if (!DataHelper.IsNullOrVoid(oZa))
                    {
                        NiveauApplication.CopyFrom(oZa);
                        // An off-screen level is reported as an error but is still stored.
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(oZa, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauApplication, "ButonPanel.ZaHorsEcran");
                    }

                    if (!DataHelper.IsNullOrVoid(oAngle))
                        Angle.CopyFrom(oAngle);
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // For a modification, the level, angle, modes and side come from
                    // ActionOriginelle, which must be an ActionButon for these casts to succeed.
                    ActionDesactivable oDefaultValues = (ActionOriginelle);

                    this.NiveauApplication.CopyFrom(((ActionButon)oDefaultValues).NiveauApplication);
                    this.Angle.CopyFrom(((ActionButon)oDefaultValues).Angle);


                    this.TravailEnTraction = ((ActionButon)oDefaultValues).TravailEnTraction;
                    this.TravailEnCompression = ((ActionButon)oDefaultValues).TravailEnCompression;
                    this.ModeTravail = ((ActionButon)oDefaultValues).ModeTravail;
                    this.CoteApplication = oDefaultValues.CoteApplication;
                    // Pretension comes from the original unless the user ticked the change box.
                    if (!ChangePrecontrainte)
                    {
                        Precontrainte.CopyFrom(((ActionButon)oDefaultValues).Precontrainte);
                    }
                    // With the elastoplastic box unticked, the option and both force bounds revert
                    // to those of the original strut.
                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = ((ActionButon)oDefaultValues).OptionElastoplastique;
                        EffortMaximal.CopyFrom(((ActionButon)oDefaultValues).EffortMaximal);
                        EffortMinimal.CopyFrom(((ActionButon)oDefaultValues).EffortMinimal);
                    }
                }

                Data oK = Raideur.CheckDataFormat(ErrorMessages);
                Data oP0 = Precontrainte.CheckDataFormat(ErrorMessages);
                Data oFMIN = EffortMinimal.CheckDataFormat(ErrorMessages);
                Data oFMAX = EffortMaximal.CheckDataFormat(ErrorMessages);


                if (!DataHelper.IsNullOrVoid(oK))
                {
                    Raideur.CopyFrom(oK);
                    // A stiffness of 0 or below, for example K = -1, is stored but flagged as
                    // KInfZero.
                    if (oK.Value <= 0)
                        AddError(Raideur, "ButonPanel.KInfZero");
                }

                //Precontrainte
                if (!DataHelper.IsNullOrVoid(oP0))
                {
                    //Si la valeur de précontrainte est différente de 0, on modifie toujours la précontrainte
                    if (oP0.Value != 0 || (ActionCible != null && oP0.Value != ((ActionButon)ActionCible).Precontrainte.Value))
                    {
                        // Non-zero pretension, or a value differing from the target's, is taken
                        // and marks ChangePrecontrainte. For instance, 0 against a target
                        // pretension of 100 is taken, while 0 with no target is ignored.
                        ChangePrecontrainte = true;
                        Precontrainte.CopyFrom(oP0);
                    }
                }
                else if (!ChangePrecontrainte)
                {
                    // An empty or invalid pretension resets to 0 unless a change was requested.
                    Precontrainte.Value = 0;
                }


                //Traitement spécifique Traction Compression
                if (TravailEnTraction)
                {
                    ModeTravail = EnumModeTravail.Bilateral;
                }
                else
                {
                    // A strut that does not take traction is unilateral and is set to take
                    // compression, so at least one direction stays active.
                    ModeTravail = EnumModeTravail.Unilateral;
                    TravailEnCompression = true;
                }

                //Comportement élastolastique -------------------------------------------------------------------------------
                if (!Configuration.ActivateElastoplasticParameters)
                {
                    // The elastoplastic diagram is available only when
                    // Configuration.ActivateElastoplasticParameters is on; otherwise the elastic
                    // bounds below apply.
                    this.OptionElastoplastique = false;
                }

                if (!OptionElastoplastique)
                {
                    // Elastic bounds example: the default strut, with traction off and compression
                    // on, gets EffortMaximal = COMPORTEMENT_ELASTIQUE_MAX_VALUE and EffortMinimal
                    // = 0. With traction on, both bounds take the elastic constants.
                    if (TravailEnCompression)
                        EffortMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                    else
                        EffortMaximal.Value = 0;

                    if (TravailEnTraction)
                        EffortMinimal.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                    else
                        EffortMinimal.Value = 0;
                }
                else
                {
                    // Elastoplastic bounds: a parsed value replaces a bound only for an active
                    // direction, and an unparsed one keeps the previous value. Inactive directions
                    // are set to zero.
                    if (TravailEnCompression)
                    {
                        if (!DataHelper.IsNullOrVoid(oFMAX))
                            EffortMaximal.CopyFrom(oFMAX);
                    }
                    else
                        EffortMaximal.Value = 0;

                    if (TravailEnTraction)
                    {
                        if (!DataHelper.IsNullOrVoid(oFMIN))
                            EffortMinimal.CopyFrom(oFMIN);
                    }
                    else
                        EffortMinimal.Value = 0;
                }
            }
            // Modifier and Desactiver must still point to an active strut of this phase. A target
            // that has vanished is cleared and the missing selection is reported.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                //Test si la cible existe encore pour les actions nécessitant une selection dans la liste
                IList<KReaAction> lstDesactivables = ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, ParentPhase, true, this);
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(lstDesactivables, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                    AddError(null, "ButonPanel.AucuneSelection");
            }
            return !HasError;
        }

        /// <summary>
        /// Formats the report lines: a header with the localized action, side and number, then
        /// tab-indented values. Force bounds appear only when the elastoplastic option is on.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> lstResult = new List<string>();

            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    lstResult.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name.ToString()), LocalizedGroup.Controls], NiveauApplication.DisplayUnitAndValue));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Angle", GetType().Name.ToString()), LocalizedGroup.Controls], Angle.DisplayUnitAndValue));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                    // In activation, each bound is printed only for the direction it governs.
                    if (OptionElastoplastique)
                    {
                        if (TravailEnCompression)
                            lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                        if (TravailEnTraction)
                            lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMinimal.DisplayUnitAndValue));
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // Deactivation prints the number of the targeted strut rather than this
                    // action's own, so ActionCible must be set and be an ActionButon when this
                    // runs.
                    int iNumNonDesactive = ((ActionButon)ActionCible).NumeroAction;
                    lstResult.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], iNumNonDesactive));
                    break;
                case EnumActiverDesactiver.Modifier:
                    lstResult.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}",GetType().Name.ToString(), CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                    // In modification, pretension appears only when it was changed, and both
                    // bounds appear whenever the elastoplastic option is on.
                    if (ChangePrecontrainte)
                        lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                    if (OptionElastoplastique)
                    {
                        lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                        lstResult.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMinimal.DisplayUnitAndValue));
                    }
                    break;
            }


            return lstResult;
        }

        /// <summary>
        /// Rebuilds the strut from an imported line. InitInfos resets the defaults first; then
        /// parameter 2 is the level, parameter 3 the stiffness, and parameters 4 and 5 give the
        /// mode and side.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            InitInfos();
            NiveauApplication.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            Raideur.Value = oLine.ParametreValueConverted(3, EnumDataType.Raideur);
            // "UNI" marks a unilateral strut whose side is in parameter 5: 1 gives Droite and any
            // other number gives Gauche, so "UNI","0" yields a left unilateral strut.
            if (oLine.Parametres(4) == "UNI")
            {
                if (Convert.ToInt32(oLine.Parametres(5)) == 1)
                    CoteApplication = EnumCoteParoi.Droite;
                else
                    CoteApplication = EnumCoteParoi.Gauche;
                ModeTravail = EnumModeTravail.Unilateral;
            }
            else
            {
                // Otherwise parameter 4 itself is the side (-1 for Gauche, any other number for
                // Droite) and the strut is bilateral. Convert.ToInt32 throws FormatException on a
                // non-numeric value.
                if (Convert.ToInt32(oLine.Parametres(4)) == -1)
                    CoteApplication = EnumCoteParoi.Gauche;
                else
                    CoteApplication = EnumCoteParoi.Droite;
                ModeTravail = EnumModeTravail.Bilateral;
            }
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }


        #endregion
        /// <summary>
        /// Kinds of strut action held in TypeButonAction, with a Fluage value alongside activation
        /// and deactivation.
        /// </summary>
        public enum EnumTypeButon
        {
            Activer = 0,
            Desactiver = 1,
            Fluage = 2,
        }
        #region inits
        /// <summary>
        /// Defaults for a new strut: compression only, elastoplastic option off, no assistant. The
        /// side is set afterwards by the constructor or by the import.
        /// </summary>
        private void InitInfos()
        {
            TypeAction = EnumActions.Buton;
            TypeActivation = EnumActiverDesactiver.Activer;
            OptionElastoplastique = false;
            TravailEnCompression = true;
            TravailEnTraction = false;
            AssistantButonv2 = null;
            InitDataMembers();
        }

        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "za", EnumDataType.DistanceCote, false);
            Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Raideur, true);
            // Unlike in the surface support, pretension and the force bounds use the Effort type,
            // while stiffness uses Raideur.
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, true);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, false);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort, true);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort, true);

        }
        #endregion

        #region Implementation de ITransposable

        public override void Transpose(double refValue)
        {
            // Only the application level depends on the level reference.
            NiveauApplication.Transpose(refValue);
        }
        #endregion
    }
}
