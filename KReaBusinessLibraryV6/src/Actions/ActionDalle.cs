/*
 * Models a slab in one construction phase: its base level, thickness, surface stiffness, surface
 * prestress and pressure bounds. The constructor sets defaults and prepares the data members, and
 * CheckIntegrity is the main entry point. For an activating slab, CheckIntegrity validates the
 * slab's own levels against the wall or walls. For a modifying slab, it copies geometry from the
 * activating action that the target chain leads back to. For any non-activating slab, it checks
 * that the chosen target is still active at this phase. NiveauSuperieur derives the top level from
 * the base level, the thickness and the project's level convention, and both validation and
 * printing read it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionDalle : ActionDesactivable
    {
        #region Proprietes

        public Data NiveauBaseDalle { get; set; }

        public Data Epaisseur { get; set; }

        public Data RaideurSurfacique { get; set; }

        public Data PrecontrainteSurfacique { get; set; }

        public Data PressionMinimale { get; set; }

        public Data PressionMaximale { get; set; }

        /// <summary>
        /// On souhaite ici simplement uniformiser les demandes en passant par une Data.
        /// Mais elle ne pourra pas servir pour les tests
        /// </summary>
        [XmlIgnore]
        public Data LongueurUtile
        {
            // Reads the distance between the two screens from the project options, which are cast
            // to ProjectOptionsDoubleEcran, so the cast throws InvalidCastException on any other
            // options type. A new Data is built on every read.
            get 
            { 
                return new Data(((ProjectOptionsDoubleEcran)ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions).DistanceEntreEcrans); 
            }
        }

        public EnumModeTravail ModeTravailUnilateral { get; set; }

        public bool TravailEnTraction { get; set; }

        public bool TravailEnCompression { get; set; }

        public bool ChangePrecontrainte { get; set; }

        public bool OptionElastoplastique { get; set; }

        [XmlIgnore]
        public Data NiveauSuperieur
        {
            get
            {
                // The top level is the base value shifted by the thickness: upward for Excavation
                // projects, downward otherwise. For example, base 10 and thickness 0.5 give 10.5
                // in an Excavation project and 9.5 otherwise.
                Data retour = new Data(NiveauBaseDalle);
                retour.Value += (Epaisseur.Value) * (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Excavation ? 1 : -1);
                return retour;
            }
        }
        #endregion
        /// <summary>
        /// Constructeur de RIDM_DALLE
        /// </summary>
        public ActionDalle()
        {
        }
        /// <summary>
        /// Constructeur de RIDM_DALLE
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionDalle(Phase parentPhase)
        {
            // Both traction and compression default to true, and the working mode defaults to
            // bilateral. InitDataMembers must run last because it works on the properties set
            // here.
            this.ParentPhase = parentPhase;
            this.TypeAction = EnumActions.Dalle;
            this.ModeTravailUnilateral = EnumModeTravail.Bilateral;
            this.TravailEnTraction = true;
            this.TravailEnCompression = true;
            this.InitDataMembers();
        }
        /// <summary>
        /// Méthode qui permet d'instancier les data avec les bonnes unités
        /// </summary>
        private void InitDataMembers()
        {
            // Each member is passed in with its current value, a short symbol and a data type that
            // fixes its unit. The two levels pass an extra false flag that the other members do
            // not pass.
            NiveauBaseDalle = DataHelper.GetInitializedData(NiveauBaseDalle, "zaa", EnumDataType.DistanceCote, false);
            PrecontrainteSurfacique = DataHelper.GetInitializedData(PrecontrainteSurfacique, "ps", EnumDataType.Raideur);
            PressionMaximale = DataHelper.GetInitializedData(PressionMaximale, "Pmax", EnumDataType.Raideur);
            PressionMinimale = DataHelper.GetInitializedData(PressionMinimale, "Pmin", EnumDataType.Raideur);
            Epaisseur = DataHelper.GetInitializedData(Epaisseur, "zab", EnumDataType.DistanceCote, false);
            RaideurSurfacique = DataHelper.GetInitializedData(RaideurSurfacique, "ks", EnumDataType.Rigidite);
        }
        public override void Transpose(double refValue)
        {
            // Only the base level receives refValue. The thickness is left unchanged, so
            // NiveauSuperieur moves with the base level.
            NiveauBaseDalle.Transpose(refValue);
        }
        /// <summary>
        /// Vérifie la cohérence interne de la phase
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            // The members are re-initialised and the error list is cleared, so the result reflects
            // only the errors found in this run.
            InitDataMembers();
            ErrorMessages.Clear();
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // CheckDataFormat records any format error in ErrorMessages. The stored member
                    // is only overwritten when the checked value is neither null nor void.
                    Data TmpNiveauBaseData = DataHelper.CheckDataFormat(NiveauBaseDalle, ErrorMessages);
                    Data TmpEpaisseur = DataHelper.CheckDataFormat(Epaisseur, ErrorMessages);
                    if (!DataHelper.IsNullOrVoid(TmpNiveauBaseData))
                    {
                        NiveauBaseDalle.CopyFrom(TmpNiveauBaseData);
                        // The base level must lie on the first wall at this phase's ordered index,
                        // and also on the second wall in a DoubleEcran project.
                        if (!this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(TmpNiveauBaseData, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                        if (this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && 
                            !this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(TmpNiveauBaseData, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                    }
                    if (!DataHelper.IsNullOrVoid(TmpEpaisseur))
                    {
                        Epaisseur.CopyFrom(TmpEpaisseur);
                        if (TmpEpaisseur.Value <= 0.0)
                            AddError(Epaisseur, "AppuiSurfaciquePanel.KsInfZero");
                        // NiveauSuperieur is computed from the base level and the thickness
                        // already copied above, so the top of the slab is checked against the wall
                        // or walls the same way as the base.
                        if (!this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(this.NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
                            AddError(Epaisseur, "CommonErrors.HorsEcran");
                        if (this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran &&
                            !this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(this.NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
                            AddError(Epaisseur, "CommonErrors.HorsEcran");
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // ActionOriginelle follows the ActionCible chain to the first activating
                    // action. The cast to ActionDalle assumes that action is a slab. Geometry,
                    // working flags and side always come from it.
                    ActionDesactivable parentOriginal = ActionOriginelle;
                    this.NiveauBaseDalle.CopyFrom(((ActionDalle)parentOriginal).NiveauBaseDalle);
                    this.Epaisseur.CopyFrom(((ActionDalle)parentOriginal).Epaisseur);
                    this.TravailEnTraction = ((ActionDalle)parentOriginal).TravailEnTraction;
                    this.TravailEnCompression = ((ActionDalle)parentOriginal).TravailEnCompression;
                    this.ModeTravailUnilateral = ((ActionDalle)parentOriginal).ModeTravailUnilateral;
                    this.CoteApplication = parentOriginal.CoteApplication;
                    // The prestress is inherited only while no local change has been flagged. The
                    // pressure bounds and the elastoplastic option are inherited only while the
                    // local option is off.
                    if (!this.ChangePrecontrainte)
                        this.PrecontrainteSurfacique.CopyFrom(((ActionDalle)parentOriginal).PrecontrainteSurfacique);
                    if (!this.OptionElastoplastique)
                    {
                        this.OptionElastoplastique = ((ActionDalle)parentOriginal).OptionElastoplastique;
                        this.PressionMinimale.CopyFrom(((ActionDalle)parentOriginal).PressionMinimale);
                        this.PressionMaximale.CopyFrom(((ActionDalle)parentOriginal).PressionMaximale);
                    }
                }
                // These four values are checked for every non-deactivating slab, whether it
                // activates or modifies.
                Data TmPRaideurSurfacique = DataHelper.CheckDataFormat(RaideurSurfacique, ErrorMessages);
                Data TmpPressionMinimale = DataHelper.CheckDataFormat(PressionMinimale, ErrorMessages);
                Data TmpPressionMaximale = DataHelper.CheckDataFormat(PressionMaximale, ErrorMessages);
                Data TmpPrecontrainte = DataHelper.CheckDataFormat(PrecontrainteSurfacique, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(TmpPrecontrainte))
                {
                    double precontrainte = TmpPrecontrainte.Value;
                    // The prestress is kept when it is non-zero, or when there is a target whose
                    // prestress differs from it. For example, a value of 0 with a target at 50 is
                    // kept and flags the change, while 0 with no target is not copied.
                    if (precontrainte != 0.0 || this.ActionCible != null && precontrainte != ((ActionDalle)this.ActionCible).PrecontrainteSurfacique.Value)
                    {
                        this.ChangePrecontrainte = true;
                        this.PrecontrainteSurfacique.CopyFrom(TmpPrecontrainte);
                    }
                }
                else if (!this.ChangePrecontrainte)
                    this.PrecontrainteSurfacique.Value = 0.0;
                if (!DataHelper.IsNullOrVoid(TmPRaideurSurfacique))
                {
                    // The stiffness is stored before the sign test, so a non-positive value stays
                    // on the member alongside its error.
                    this.RaideurSurfacique.CopyFrom(TmPRaideurSurfacique);
                    if (TmPRaideurSurfacique.Value <= 0.0)
                        this.AddError(RaideurSurfacique, "AncrageLiaisonPanel.KInfZero");
                }
                this.TravailEnCompression = true;
                this.TravailEnTraction = true;
                this.OptionElastoplastique = false;
                if (!this.OptionElastoplastique)
                {
                    // With both working flags true, the maximum and minimum pressures are set to
                    // the elastic behaviour constants.
                    this.PressionMaximale.Value = this.TravailEnCompression ? COMPORTEMENT_ELASTIQUE_MAX_VALUE : 0.0;
                    this.PressionMinimale.Value = this.TravailEnTraction ? COMPORTEMENT_ELASTIQUE_MIN_VALUE : 0.0;
                }
                else
                {
                    if (this.TravailEnCompression)
                    {
                        if (!DataHelper.IsNullOrVoid(TmpPressionMaximale))
                        {
                            this.PressionMaximale.CopyFrom(TmpPressionMaximale);
                        }
                    }
                    else
                        this.PressionMaximale.Value = 0.0;
                    if (this.TravailEnTraction)
                    {
                        if (!DataHelper.IsNullOrVoid(TmpPressionMinimale))
                        {
                            this.PressionMinimale.CopyFrom(TmpPressionMinimale);
                        }
                    }
                    else
                        this.PressionMinimale.Value = 0.0;
                }
            }
            if (this.TypeActivation != EnumActiverDesactiver.Activer)
            {
                // The target must be among the slab actions active at this phase. Otherwise it is
                // cleared, which resets GuidActionDesactive to Guid.Empty, and the no-selection
                // error is raised.
                List<KReaAction> actsActivesAtPhase = ActionHelper.GetActionsActivesAtPhase(EnumActions.Dalle, this.ParentPhase, true, this);
                if (this.ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(actsActivesAtPhase, this.ActionCible.Identifiant))
                    this.ActionCible = (ActionDesactivable)null;
                if (this.ActionCible == null)
                    this.AddError((Data)null, "AncrageLiaisonPanel.AucuneSelection");
            }
            // Returns true only when no error was added during this check or earlier in it.
            return !this.HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> retour = new List<string>();
            // Each localisation key is built from the class name and the activation type. For
            // non-activating actions, NumeroAction resolves to the target's number, or to 0 when
            // there is no target.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // An activation prints its number, then its top level, base level and surface
                    // stiffness, each on its own indented line.
                    retour.Add(String.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], this.NumeroAction));
                    retour.Add(String.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauSuperieur", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.NiveauSuperieur.DisplayUnitAndValue));
                    retour.Add(String.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauInferieur", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.NiveauBaseDalle.DisplayUnitAndValue));
                    retour.Add(String.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RaideurSurfacique", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.RaideurSurfacique.DisplayUnitAndValue));
                    break;
                case EnumActiverDesactiver.Desactiver:
                    retour.Add(String.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], this.NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    // A modification prints its number and the surface stiffness, which is the
                    // only value it reports.
                    retour.Add(String.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], this.NumeroAction));
                    retour.Add(String.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RaideurSurfacique", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.RaideurSurfacique.DisplayUnitAndValue));

                    break;
            }

            return retour;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Every call throws NotSupportedException, so this type cannot be built from a data
            // line descriptor.
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
