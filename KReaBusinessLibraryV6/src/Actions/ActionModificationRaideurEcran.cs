/*
 * Holds one phase action that sets new wall stiffness values (inertia product EI, self weight,
 * cylindrical rigidity, radius) over a range between an upper and a lower level. The action takes
 * its values either from the user's fields or, when the wall is a cylindrical enclosure with the
 * deviation option of the continuous-wall assistant on, from that assistant. CheckIntegrity is the
 * central step. It clears errors, re-creates any missing Data members, pulls assistant values if
 * needed, computes EI from a percentage in the AMRetain program, then validates and writes back
 * each field. The print methods and InitFromDataLineDescriptor read the same fields. The level and
 * self-weight getters depend on the running program, so the same object reads differently in
 * Fondations and in other programs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using static System.FormattableString;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Cette classe represente une Action «ModificationRaideurEcran»
    /// </summary>
    public class ActionModificationRaideurEcran : KReaAction
    {
        /// <summary>
        /// Niveau inférieur
        /// </summary>
        private Data _niveauInferieur;

        /// <summary>
        /// Niveau supérieur
        /// </summary>
        private Data _niveauSuperieur;

        /// <summary>
        /// Poids propre
        /// </summary>
        private Data _poidsPropre;

        /// <summary>
        /// Gets or sets the niveau supérieur.
        /// </summary>
        /// <value>The niveau supérieur.</value>
        public Data NiveauSuperieur
        {
            // Outside the Fondations program the stored field is ignored: every read builds a new
            // Data from the screen's top level (CoteTeteEcran), so Fondations is the only program
            // where the upper level can be edited.
            get => Configuration.ProgramName == Configuration.EnumProgram.Fondations ? _niveauSuperieur : new Data(ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.CoteTeteEcran);
            set => _niveauSuperieur = value;
        }

        /// <summary>
        /// Gets or sets the niveau inférieur.
        /// </summary>
        /// <value>The niveau inférieur.</value>
        public Data NiveauInferieur
        {
            // Outside Fondations every read returns a new Data built from the screen's initial
            // foot level, not the stored field.
            get => Configuration.ProgramName == Configuration.EnumProgram.Fondations ? _niveauInferieur : new Data(ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial());
            set => _niveauInferieur = value;
        }

        /// <summary>
        /// Gets or sets the percentage modification.
        /// </summary>
        /// <value>The percentage modification.</value>
        public Data PourcentageModification { get; set; }

        /// <summary>
        /// Nouveau produit inertie
        /// </summary>
        public Data NouveauProduitInertie { get; set; }

        /// <summary>
        /// Nouveau poids propre
        /// </summary>
        public Data NouveauPoidsPropre
        {
            // Outside Fondations every read returns a new Data holding the surface weight of the
            // first screen section (Sections[0]), so that program needs at least one section.
            get => Configuration.ProgramName == Configuration.EnumProgram.Fondations ? _poidsPropre : new Data(ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.Sections[0].PoidsSurfaciqueSection);
            set => _poidsPropre = value;
        }

        /// <summary>
        /// Nouvelle rigidité cylindrique
        /// </summary>
        public Data NouvelleRigiditeCylindrique { get; set; }

        /// <summary>
        /// Rayon de l'enceinte cylindrique
        /// </summary>
        public Data NouveauRayon { get; set; }
        /// <summary>
        /// Paroi en enceinte cylindrique
        /// </summary>
        [XmlIgnore]
        public bool EnceinteCylindrique => ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique;
        /// <summary>
        /// Assistant paroi
        /// </summary>
        public AssistantParoi AssistantParoi { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is deviation wizard activated.
        /// </summary>
        [XmlIgnore]
        public bool IsDeviationWizardActivated => EnceinteCylindrique && AssistantParoi?.AssistantParoiContinue is { OptionDeviation: true };

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionModificationRaideurEcran" /> class.
        /// </summary>
        public ActionModificationRaideurEcran()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionModificationRaideurEcran" /> class.
        /// </summary>
        /// <param name="parentPhase">The parent phase.</param>
        public ActionModificationRaideurEcran(Phase parentPhase)
        {
            // ParentPhase must be set before InitDataMembers and the property getters, because
            // outside Fondations they walk ParentPhase to reach the screen properties.
            ParentPhase = parentPhase;
            TypeAction = EnumActions.ModificationRaideurEcran;
            InitDataMembers();
            // NouveauRayon only exists after InitDataMembers, so this assignment must follow it;
            // on a non-cylindrical wall the radius defaults to 1.
            if (!parentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique)
                NouveauRayon.Value = 1;
            AssistantParoi = new AssistantParoi();
        }

        /// <summary>
        /// Initialisations des valeurs DataMember
        /// </summary>
        private void InitDataMembers()
        {
            // Called from the constructor and again from CheckIntegrity before any validation, so
            // every Data member is ready before it is read. Each call passes the current value, a
            // short symbol, a data type and a flag. Invariant($"z{0}") interpolates 0, so the
            // upper level's symbol is "z0".
            NiveauSuperieur = DataHelper.GetInitializedData(NiveauSuperieur, Invariant($"z{0}"), EnumDataType.DistanceCote, false);
            NiveauInferieur = DataHelper.GetInitializedData(NiveauInferieur, Invariant($"zf"), EnumDataType.DistanceCote, false);
            NouveauProduitInertie = DataHelper.GetInitializedData(NouveauProduitInertie, Invariant($"EI"), EnumDataType.ProduitInertie, true);
            NouvelleRigiditeCylindrique = DataHelper.GetInitializedData(NouvelleRigiditeCylindrique, Invariant($"Rc"), EnumDataType.RigiditeCylindrique, false);
            NouveauPoidsPropre = DataHelper.GetInitializedData(NouveauPoidsPropre, Invariant($"W"), EnumDataType.PoidsSurfacique, true);
            NouveauRayon = DataHelper.GetInitializedData(NouveauRayon, Invariant($"R"), EnumDataType.DistanceCote, false);
            PourcentageModification = DataHelper.GetInitializedData(PourcentageModification, Invariant($"pEI"), EnumDataType.SansUnite2Decimales, false);
        }

        /// <summary>
        /// Transpose l'action
        /// </summary>
        /// <param name="refValue">Différence entre coté terrain avant et aprés</param>
        public override void Transpose(double refValue)
        {
            //Applique la transposition
            NiveauSuperieur.Transpose(refValue);
            // Both levels move by the same refValue, so the height between them stays the same
            // after transposition.
            NiveauInferieur.Transpose(refValue);
        }

        /// <summary>
        /// Checks the integrity pp.
        /// </summary>
        private void CheckIntegrityPP()
        {
            // The self weight is mandatory: an empty value gives the required-field error. A
            // present value is copied back and only a negative one is rejected, so zero is
            // accepted.
            var tmpPP = DataHelper.CheckDataFormat(NouveauPoidsPropre, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(tmpPP))
            {
                NouveauPoidsPropre.CopyFrom(tmpPP);
                if (tmpPP.Value < 0)
                    AddError(NouveauPoidsPropre, "ModificationRaideurEcranPanel.PPInfZero");
            }
            else
            {
                AddError(NouveauPoidsPropre, "CommonErrors.ErreurChampObligatoire");
            }
        }

        /// <summary>
        /// Vérifie si l'objet a une intégrité.
        /// </summary>
        /// <returns>booléen qui indique si l'action a une intégrité valide (aucune incohérence de données)</returns>
        public override bool CheckIntegrity()
        {
            // Errors are cleared first so each call reports only the current state, and HasError
            // at the end reflects this run alone.
            ErrorMessages.Clear();

            InitDataMembers();

            // In deviation-wizard mode the assistant's values overwrite EI, both levels, Rc,
            // radius and self weight, so the checks below validate the assistant's figures, not
            // user input.
            if (IsDeviationWizardActivated)
            {
                NouveauProduitInertie.CopyFrom(AssistantParoi.AssistantParoiContinue.ProduitInertie);
                NiveauSuperieur.CopyFrom(AssistantParoi.AssistantParoiContinue.Ztoit);
                NiveauInferieur.CopyFrom(AssistantParoi.AssistantParoiContinue.Zbase);
                NouvelleRigiditeCylindrique.CopyFrom(AssistantParoi.AssistantParoiContinue.RigiditeCylindrique);
                NouveauRayon.CopyFrom(AssistantParoi.AssistantParoiContinue.RayonEnceinteCylindrique);
                NouveauPoidsPropre.CopyFrom(AssistantParoi.AssistantParoiContinue.W);
            }

            // Self weight is checked on every path, including wizard mode, because it is mandatory
            // in both.
            CheckIntegrityPP();

            // Vérification des valeurs obligatoires
            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
            {
                // In AMRetain, EI is not typed directly but derived from a percentage of the first
                // section's EI times a betaD factor. Example: betaD 1, section EI 50000,
                // percentage 80 gives 1 × 50000 × 80 / 100 = 40000. If the percentage is empty, EI
                // is left as it was.
                var tmpPourcentageModification = DataHelper.CheckDataFormat(PourcentageModification, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(tmpPourcentageModification))
                {
                    PourcentageModification.CopyFrom(tmpPourcentageModification);
                    var betaD = 1d;
                    // betaD stays 1 unless the screen applies the betaD modification. In that case
                    // it takes the screen's BetaD, and a ModificationFacteurBetaD action found for
                    // the left side at this phase's index takes precedence over it.
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.AppliquerModificationFacteurBetaD)
                    {
                        betaD = ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.BetaD.Value;
                        var action = ParentPhase.ParentPhasage.ParentDonneesProjet.GetLastActionDutype<ActionModificationFacteurBetaD>(EnumActions.ModificationFacteurBetaD, EnumCoteParoi.Gauche, ParentPhase.IndexInOrderedPhaseList);
                        if (action != null) betaD = action.CoefficientBetaD.Value;
                    }
                    var ei = betaD * ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.Sections.First().ProduitInertieSection.Value;
                    NouveauProduitInertie.Value = (ei * PourcentageModification.Value / 100);
                }
            }
            // Format checks run for EI and both levels before any value is used. Each check may
            // add its own message to ErrorMessages.
            var tmpProdInertie = DataHelper.CheckDataFormat(NouveauProduitInertie, ErrorMessages);
            var tmpNiveauSuperieur = DataHelper.CheckDataFormat(NiveauSuperieur, ErrorMessages);
            var tmpNiveauInferieur = DataHelper.CheckDataFormat(NiveauInferieur, ErrorMessages);

            // In wizard mode EI came from the assistant and is not revalidated here. Otherwise a
            // present EI must be strictly positive, unlike self weight and Rc, where zero passes.
            if (!IsDeviationWizardActivated && !DataHelper.IsNullOrVoid(tmpProdInertie))
            {
                NouveauProduitInertie.CopyFrom(tmpProdInertie);
                if (tmpProdInertie.Value <= 0)
                    AddError(NouveauProduitInertie, "ModificationRaideurEcranPanel.EiInfZero");
            }

            // A present upper level is copied back and must lie on the screen at this phase. An
            // empty upper level adds no error here beyond what the format check reported.
            if (!DataHelper.IsNullOrVoid(tmpNiveauSuperieur))
            {
                NiveauSuperieur.CopyFrom(tmpNiveauSuperieur);
                // Donnée hors écran
                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(tmpNiveauSuperieur, ParentPhase.IndexInOrderedPhaseList, true, false, this))
                    AddError(NiveauSuperieur, "ModificationRaideurEcranPanel.Z1HorsEcran");
            }
            if (!DataHelper.IsNullOrVoid(tmpNiveauInferieur))
            {
                NiveauInferieur.CopyFrom(tmpNiveauInferieur);
                // The order check runs only when both levels are present.
                // Point1EstAuDessusDePoint2 takes the project's depth-versus-elevation convention,
                // so "above" is judged correctly whichever way levels are counted.
                if (!DataHelper.IsNullOrVoid(tmpNiveauSuperieur) && SoilHelper.Point1EstAuDessusDePoint2(tmpNiveauInferieur, tmpNiveauSuperieur, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    AddError(NiveauInferieur, "ModificationRaideurEcranPanel.Z2SupZ1");
                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(tmpNiveauInferieur, ParentPhase.IndexInOrderedPhaseList, false, true, this))
                    AddError(NiveauInferieur, "ModificationRaideurEcranPanel.Z2HorsEcran");
            }
            // A non-cylindrical wall always gets Rc forced to 0 and its radius is not checked.
            if (!EnceinteCylindrique)
            {
                NouvelleRigiditeCylindrique.Value = 0;
            }
            else
            {
                // For a cylindrical wall, Rc may be zero but not negative, while a present radius
                // must be strictly positive. An empty Rc or radius adds no error beyond the format
                // check.
                var tmpRc = DataHelper.CheckDataFormat(NouvelleRigiditeCylindrique, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(tmpRc))
                {
                    NouvelleRigiditeCylindrique.CopyFrom(tmpRc);
                    if (tmpRc.Value < 0)
                        AddError(NouvelleRigiditeCylindrique, "ModificationRaideurEcranPanel.RcInfZero");
                }
                var tmpR = DataHelper.CheckDataFormat(NouveauRayon, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(tmpR))
                {
                    NouveauRayon.CopyFrom(tmpR);
                    if (tmpR.Value <= 0)
                        AddError(NouveauRayon, "ModificationRaideurEcranPanel.RInfZero");
                }
            }

            // The result is true only when no check above added an error.
            return !HasError;
        }

        /// <summary>
        /// Gets the string to print.
        /// </summary>
        /// <param name="forElu">if set to <c>true</c> [for elu].</param>
        /// <returns>Action formatté pour impression.</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            var liste = new List<string>();
            // The first line is the localized title keyed by the class name. The indented lines
            // that follow depend on whether the wizard is active.
            liste.Add(Invariant($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", Localization.LocalizedGroup.Controls]}"));
            // In wizard mode the assistant's inputs (Young's modulus, radius, levels, d, nSect, w)
            // are printed instead of the action's own fields.
            if (IsDeviationWizardActivated)
            {
                var assistant = AssistantParoi.AssistantParoiContinue;
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.DeviationWizard", Localization.LocalizedGroup.Controls]}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ModuleYoung", Localization.LocalizedGroup.Controls]} {assistant.ModuleYoung.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouveauRayon", Localization.LocalizedGroup.Controls]} {assistant.RayonEnceinteCylindrique}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.z0", Localization.LocalizedGroup.Controls]} {assistant.Z0.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ztoit", Localization.LocalizedGroup.Controls]} {assistant.Ztoit.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.zbase", Localization.LocalizedGroup.Controls]} {assistant.Zbase.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.d", Localization.LocalizedGroup.Controls]} {assistant.D.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.nSect", Localization.LocalizedGroup.Controls]} {assistant.NSect.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.w", Localization.LocalizedGroup.Controls]} {assistant.W.DisplayUnitAndValue}"));
            }
            else
            {
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ztoit", Localization.LocalizedGroup.Controls]} {NiveauSuperieur.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.zbase", Localization.LocalizedGroup.Controls]} {NiveauInferieur.DisplayUnitAndValue}"));
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouveauProduitInertie", Localization.LocalizedGroup.Controls]} {NouveauProduitInertie.DisplayUnitAndValue}"));
                // Self weight is printed only when the project runs ELU verifications, a project
                // option and not the forElu argument.
                if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
                {
                    liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouveauPoidsPropre", Localization.LocalizedGroup.Controls]} {NouveauPoidsPropre.DisplayUnitAndValue}"));
                }
                if (ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique)
                {
                    liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.EnceinteCylindrique", Localization.LocalizedGroup.Controls]} {Project.Localizer[$"CommonMessages.{(EnceinteCylindrique ? "Oui" : "Non")}", Localization.LocalizedGroup.Messages]}"));
                    if (EnceinteCylindrique)
                    {
                        liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouvelleRigiditeCylindrique", Localization.LocalizedGroup.Controls]} {NouvelleRigiditeCylindrique.DisplayUnitAndValue}"));
                    }
                    if (EnceinteCylindrique)
                    {
                        liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouveauRayon", Localization.LocalizedGroup.Controls]} {NouveauRayon.DisplayUnitAndValue}"));
                    }
                }
            }
            return liste;
        }

        /// <summary>
        /// Prépare les données au format listBox
        /// </summary>
        /// <param name="inLine">if set to <c>true</c> [in line].</param>
        /// <returns>List&lt;System.String&gt;.</returns>
        public override List<string> GetSubStringToPrint(bool inLine)
        {
            // The list stays empty unless the deviation wizard is active. In that case it holds a
            // header line, then one line per sub-section with its top level, base level and Rc.
            var liste = new List<string>();
            if (IsDeviationWizardActivated)
            {
                var assistant = AssistantParoi.AssistantParoiContinue;
                liste.Add(Invariant($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Sections", Localization.LocalizedGroup.Controls]}"));
                // The sub-sections are computed from the active project's depth convention, not
                // from ParentPhase's project.
                foreach (var sousSection in assistant.CalculSousSectionsDeviation(Project.ActiveProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    liste.Add(Invariant($"\t - {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ztoit", Localization.LocalizedGroup.Controls]} {sousSection.Zt.DisplayUnitAndValue} ; {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.zbase", Localization.LocalizedGroup.Controls]} {sousSection.Zb.DisplayUnitAndValue} ; {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NouvelleRigiditeCylindrique", Localization.LocalizedGroup.Controls]} {sousSection.Rc.DisplayUnitAndValue}"));
                }
            }
            return liste;
        }

        /// <summary>
        /// Initialise à partir d'une ligne DataLineDescriptor
        /// </summary>
        /// <param name="oLine">ligne DataLineDescriptor métier</param>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameters 1 to 4 of the line fill EI, upper level, lower level and Rc in that
            // order. Self weight, radius and percentage are not read from the line.
            NouveauProduitInertie.Value = oLine.ParametreValueConverted(1, EnumDataType.ProduitInertie);
            NiveauSuperieur.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            NiveauInferieur.Value = oLine.ParametreValueConverted(3, EnumDataType.DistanceCote);
            NouvelleRigiditeCylindrique.Value = oLine.ParametreValueConverted(4, EnumDataType.RigiditeCylindrique);
        }

        public override string GetLocalizedActionName()
        {
            string enumAction;
            // Only the localization key differs between programs. The lookup below is the same for
            // both.
            if (Configuration.ProgramName == Configuration.EnumProgram.Fondations)
            {
                enumAction = "EnumActions.ModificationRaideurEcran";
            }
            else
            {
                // the assistant is named assistant corrosion, except in fondations-specific code, where the "Raideur écran" enum is reused
                enumAction = $"EnumActions.AssistantCorrosion";
            }
            return Project.Localizer[enumAction, Localization.LocalizedGroup.Enumerations];
        }
    }
}
