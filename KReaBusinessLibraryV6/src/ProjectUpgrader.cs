/*
 * Converts a project's data to the current model in place. UpgradeProject runs
 * UpgradeDonneesProjet on each screen's data, then the double-screen distance, ELU and
 * partial-coefficient steps, which read only the first screen or the project options. Each
 * per-screen step fetches the actions of one type through ActionHelper and then does one of three
 * things: it sets new fields to defaults, turns obsolete actions into their replacements inside
 * the same phase, or removes them. Most steps call CheckIntegrity on an action before writing to
 * it, and the whole phasage is checked once all edits are done.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Obsoletes;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using EnumModeGradient = KReaBusinessLibraryV6.Actions.Obsoletes.ActionGradientHydraulique.EnumModeGradient;

namespace KReaBusinessLibraryV6
{
    public static class ProjectUpgrader
    {
        public static void UpgradeProject(Project project)
        {
            UpgradeDonneesProjet(project.DonneesProjet1);

            // The second screen's data is optional and is upgraded only when present.
            if (project.DonneesProjet2 != null)
            {
                UpgradeDonneesProjet(project.DonneesProjet2);
            }

            if (project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Only the first screen's phasage is read here, and only for double-screen
                // projects, whose options the method casts to ProjectOptionsDoubleEcran.
                UpgradeDistanceEcran(project.DonneesProjet1);
            }

            // vérification ELU
            if (project.ProjectOptions.EffectuerVerificationsELU)
            {
                UpgradeOptionsElu(project.DonneesProjet1);
            }

            // mise a jour coef partiels
            if (project.ProjectOptions.PartialCoefs.CoefficientsPartielsName == ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
            {
                project.ProjectOptions.PartialCoefs.CoefficientsPartielsName = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7;
            }
            // Whatever the name, the values are reloaded from the program's set for that norm, so
            // values stored in the project are overwritten; a Personnalises project thus ends up
            // with the NF94_282_Eurocode7 values.
            project.ProjectOptions.PartialCoefs.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(project.ProjectOptions.PartialCoefs.CoefficientsPartielsName));
        }

        /// <summary>
        /// Copies the project-level CalculMEL flag onto every CoefficientMEL action; only called
        /// for the first screen and when ELU checks are enabled.
        /// </summary>
        private static void UpgradeOptionsElu(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.CoefficientMEL))
            {
                ActionCoefficientMEL act = (ActionCoefficientMEL)item;
                act.CheckIntegrity();
                act.CalculMEL = ((ProjectOptionsSimpleEcran)donneesProjet.ParentProject.ProjectOptions).CalculMEL;
            }
        }

        /// <summary>
        /// Steps run in a fixed order, and Phasage.CheckIntegrity comes last so it sees the phasage
        /// after every action has been reset, added, replaced or removed.
        /// </summary>
        private static void UpgradeDonneesProjet(DonneesProjet donneesProjet)
        {
            UpgradeSection(donneesProjet);

            UpgradeRehausses(donneesProjet);

            UpgradeGradientToGradient2(donneesProjet);

            UpgradeCaquotInitial(donneesProjet);

            UpgradeButons(donneesProjet);

            UpgradePressionMax(donneesProjet);

            UpgradeSoilAndSoilAction(donneesProjet);

            UpgradeEauCaquotExcavRemb(donneesProjet);

            UpgradeBoussinesq(donneesProjet);

            UpgradeEncastrements(donneesProjet);

            UpgradeChargesTrapez(donneesProjet);

            UpgradeRisbermes(donneesProjet);

            UpgradeModificationRaideur(donneesProjet);

            donneesProjet.Phasage.CheckIntegrity();
        }

        /// <summary>
        /// Drops every Risberme action from its phase with no replacement, walking the helper's
        /// list while removing from each phase's own Actions collection.
        /// </summary>
        private static void UpgradeRisbermes(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Risberme))
            {
                item.ParentPhase.Actions.Remove(item);
            }
        }

        /// <summary>
        /// Maps the raise fields onto the section fields: new head level, inertia product and
        /// cylindrical rigidity are copied, self-weight becomes 0 and radius 1.
        /// </summary>
        private static void UpgradeRehausses(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.RehausseEcran))
            {
                ActionRehausseEcran act = (ActionRehausseEcran)item;
                act.CheckIntegrity();

                act.TypeAction = EnumActions.RehausseEcran;
                act.NiveauTeteSection.Value = act.NouveauNiveauTeteEcran.Value;
                act.ProduitInertieSection.Value = act.ProduitInertieRehausse.Value;
                act.RigiditeCylindriqueSection.Value = act.RigiditeCylindriqueRehausse.Value;
                act.PoidsPropreSection.Value = 0;
                act.Rayon.Value = 1;
            }
        }

        /// <summary>
        /// Fills the new self-weight and cylindrical rigidity with 0 only when they are null or
        /// void, keeping any value already set.
        /// </summary>
        private static void UpgradeModificationRaideur(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.ModificationRaideurEcran))
            {
                ActionModificationRaideurEcran act = (ActionModificationRaideurEcran)item;
                act.CheckIntegrity();

                if (act.NouveauPoidsPropre.IsNullOrVoid())
                {
                    act.NouveauPoidsPropre.Value = 0;
                }

                if (act.NouvelleRigiditeCylindrique.IsNullOrVoid())
                {
                    act.NouvelleRigiditeCylindrique.Value = 0;
                }
            }
        }

        /// <summary>
        /// Creates a fresh DistanceEntreEcrans and seeds it from the first AncrageLiaison's
        /// LongueurUtile, or 10 when that length is null; with no AncrageLiaison action the new
        /// Data keeps whatever value its constructor gives it.
        /// </summary>
        private static void UpgradeDistanceEcran(DonneesProjet donneesProjet)
        {
            var project = donneesProjet.ParentProject;

            var projectOptionsDoubleEcran = (ProjectOptionsDoubleEcran)project.ProjectOptions;
            
            projectOptionsDoubleEcran.DistanceEntreEcrans = new Data("Lu", EnumDataType.DistanceCote);

            var anchorLiaisons = ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.AncrageLiaison);

            if (anchorLiaisons.Count > 0)
            {
                var anchorLiaison = (ActionAncrageLiaison)anchorLiaisons[0];
                if (anchorLiaison.LongueurUtile != null)
                {
                    projectOptionsDoubleEcran.DistanceEntreEcrans.Value = anchorLiaison.LongueurUtile.Value;
                }
                else
                {
                    projectOptionsDoubleEcran.DistanceEntreEcrans.Value = 10;
                }
            }
        }

        /// <summary>
        /// Sets the angle of every trapezoidal load to 0.
        /// </summary>
        private static void UpgradeChargesTrapez(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.ChargesTrapezoidales))
            {
                ActionChargeTrapezoidale act = (ActionChargeTrapezoidale)item;
                act.CheckIntegrity();

                act.Angle.Value = 0;
            }
        }

        /// <summary>
        /// Sets the initial moment of every Encastrement action to 0.
        /// </summary>
        private static void UpgradeEncastrements(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Encastrement))
            {
                ActionEncastrement act = (ActionEncastrement)item;
                act.CheckIntegrity();

                act.MomentInitial.Value = 0;
            }
        }

        /// <summary>
        /// After zeroing prestress and angle, maps TypeButonAction onto TypeActivation: Activer and
        /// Desactiver map one to one, Fluage becomes Modifier, and any other value leaves
        /// TypeActivation untouched.
        /// </summary>
        private static void UpgradeButons(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Buton))
            {
                ActionButon act = (ActionButon)item;
                act.CheckIntegrity();

                act.Precontrainte.Value = 0;
                act.Angle.Value = 0;

                switch (act.TypeButonAction)
                {
                    case ActionButon.EnumTypeButon.Activer:
                        act.TypeActivation = EnumActiverDesactiver.Activer;
                        break;

                    case ActionButon.EnumTypeButon.Desactiver:
                        act.TypeActivation = EnumActiverDesactiver.Desactiver;
                        break;

                    // A creep step becomes a modification that targets the strut it used to creep
                    // and takes the creep stiffness; below, it is relinked to the latest earlier
                    // modification of that same target, if any.
                    case ActionButon.EnumTypeButon.Fluage:
                        act.TypeActivation = EnumActiverDesactiver.Modifier;
                        act.GuidActionDesactive = act.GuidActionFluage;
                        act.Raideur.Value = act.RaideurFluage.Value;

                        var allButons = ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Buton);

                        // Keeps only struts from strictly earlier phases that are already
                        // modifications of the same target. Example: struts in phases 1 and 3 both
                        // modify guid G, and this one in phase 4 creeps G; both remain, and after
                        // Reverse the one the helper listed last becomes the new target.
                        allButons.RemoveAll(n => n.ParentPhase.IndexInOrderedPhaseList >= act.ParentPhase.IndexInOrderedPhaseList);
                        allButons.RemoveAll(n => ((ActionDesactivable)n).TypeActivation != EnumActiverDesactiver.Modifier);
                        allButons.RemoveAll(n => ((ActionDesactivable)n).GuidActionDesactive != act.GuidActionDesactive);

                        if (allButons.Count > 0)
                        {
                            allButons.Reverse();
                            act.GuidActionDesactive = ((ActionDesactivable)(allButons[0])).Identifiant;
                        }
                        break;
                }

                // Checked again once type and links have been rewritten.
                act.CheckIntegrity();
            }
        }

        private static void UpgradeBoussinesq(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.SurchargeBoussinesq))
            {
                ActionSurchargeBoussinesq act = (ActionSurchargeBoussinesq)item;
                act.CheckIntegrity();

                act.ParametreCorrecteur.Value = 1;
            }
        }

        /// <summary>
        /// Moves the surcharge and water level carried by excavation-with-water and backfill
        /// actions into separate actions added to the same phase; the original actions stay. A
        /// surcharge is moved only when non-null and non-zero, keeping its side and its permanent
        /// or variable nature.
        /// </summary>
        private static void UpgradeEauCaquotExcavRemb(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.ExcavationEau))
            {
                ActionExcavationEau act = (ActionExcavationEau)item;

                Phase ph = act.ParentPhase;

                if (act.ValeurSurcharge != null && act.ValeurSurcharge.Value != 0)
                {
                    ActionSurchargeCaquotPhasage actNew = new ActionSurchargeCaquotPhasage(ph);

                    actNew.CoteApplication = act.CoteApplication;
                    actNew.ValeurSurcharge.Value = act.ValeurSurcharge.Value;
                    actNew.NatureSurchargePermanenteVariable = act.NatureSurchargePermanenteVariable;

                    ph.Actions.Add(actNew);
                }

                // A water level becomes an ActionHydraulique only when it differs from the level
                // on the same side after the previous phase (index minus 1). Example: previous
                // level −2 and action level −3 add one action; equal levels add nothing.
                if (act.NiveauNappe != null)
                {
                    Data niv = ph.ParentPhasage.ParentDonneesProjet.GetNiveauNappe2D(ph.IndexInOrderedPhaseList - 1, act.CoteApplication);

                    if (act.NiveauNappe.Value != niv.Value)
                    {
                        ActionHydraulique actHyd = new ActionHydraulique(ph);

                        actHyd.CoteApplication = act.CoteApplication;
                        actHyd.NiveauNappe = act.NiveauNappe;

                        ph.Actions.Add(actHyd);
                    }
                }
            }

            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Remblaiement))
            {
                ActionRemblaiement act = (ActionRemblaiement)item;

                Phase ph = act.ParentPhase;

                if (act.ValeurSurcharge != null && act.ValeurSurcharge.Value != 0)
                {
                    ActionSurchargeCaquotPhasage actNew = new ActionSurchargeCaquotPhasage(ph);

                    actNew.CoteApplication = act.CoteApplication;
                    actNew.ValeurSurcharge.Value = act.ValeurSurcharge.Value;
                    actNew.NatureSurchargePermanenteVariable = act.NatureSurchargePermanenteVariable;

                    ph.Actions.Add(actNew);
                }

                // Same rule as for excavations: an action is added only when the level changes
                // from the previous phase.
                if (act.NiveauNappe != null)
                {
                    Data niv = ph.ParentPhasage.ParentDonneesProjet.GetNiveauNappe2D(ph.IndexInOrderedPhaseList - 1, act.CoteApplication);

                    if (act.NiveauNappe.Value != niv.Value)
                    {
                        ActionHydraulique actHyd = new ActionHydraulique(ph);

                        actHyd.CoteApplication = act.CoteApplication;
                        actHyd.NiveauNappe = act.NiveauNappe;

                        ph.Actions.Add(actHyd);
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the minimum thrust coefficient on every soil layer, every redefined soil and
        /// every backfill soil; redefined soils also get a zero cohesion increment.
        /// </summary>
        private static void UpgradeSoilAndSoilAction(DonneesProjet donneesProjet)
        {
            foreach (Soil sol in donneesProjet.CouchesSol)
            {
                sol.CoefficientPousseeMinimale.Value = 0;
            }

            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.RedefinitionCouchesSols))
            {
                ActionRedefinitionCouchesSols act = (ActionRedefinitionCouchesSols)item;
                act.CheckIntegrity();

                act.SolApresModifications.CoefficientPousseeMinimale.Value = 0;
                act.SolApresModifications.IncrementCohesion.Value = 0;
            }

            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.Remblaiement))
            {
                ActionRemblaiement act = (ActionRemblaiement)item;
                act.CheckIntegrity();

                act.SolRemblai.CoefficientPousseeMinimale.Value = 0;
            }
        }

        /// <summary>
        /// Runs only while the foot level is set. It shifts section levels by one place in visiting
        /// order: the first section takes the foot level, each next one takes the previous
        /// section's old level, and the last old level becomes the head level. Example: foot −20
        /// and sections visited at −10, −5, 0 become −20, −10, −5, with head level 0. Clearing
        /// CotePiedEcran makes a second run skip the shift. A missing RayonSection gets 0.
        /// </summary>
        private static void UpgradeSection(DonneesProjet donneesProjet)
        {
            if (donneesProjet.ProprietesEcran.CotePiedEcran != null && !donneesProjet.ProprietesEcran.CotePiedEcran.IsVoid)
            {
                var allSections = donneesProjet.ProprietesEcran.Sections;
                allSections.Reverse();

                double precNiv = donneesProjet.ProprietesEcran.CotePiedEcran.Value;

                foreach (SectionEcran sec in allSections)
                {
                    double prevValue = sec.CoteSection.Value;
                    sec.CoteSection.Value = precNiv;
                    precNiv = prevValue;

                    if (sec.RayonSection == null)
                    {
                        sec.RayonSection = new Data("rS", 0, EnumDataType.DistanceCote);
                    }
                }

                donneesProjet.ProprietesEcran.CoteTeteEcran = new Data("zt", precNiv, EnumDataType.DistanceCote);
                donneesProjet.ProprietesEcran.CotePiedEcran = null;

                // A head level above the initial foot level selects head-level input; otherwise
                // foot-level input.
                donneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs = donneesProjet.ProprietesEcran.CoteTeteEcran.Value > donneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial().Value
                        ? EnumTypeProjetCotesProfondeurs.TeteEcranEntree
                        : EnumTypeProjetCotesProfondeurs.PiedEcranEntree;
            }
        }

        /// <summary>
        /// Any GradientHydraulique action switches the gradient mode to pressures and is replaced,
        /// at the same position, by an ActionHydraulique built from it; with none, the mode is left
        /// unchanged.
        /// </summary>
        private static void UpgradeGradientToGradient2(DonneesProjet donneesProjet)
        {
            var allottedActions2 = ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.GradientHydraulique);
            allottedActions2.Reverse();
            if (allottedActions2.Count > 0)
            {
                donneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient = EnumModeGradient.Pressions;

                foreach (ActionGradientHydraulique action in allottedActions2)
                {
                    ReplaceAction(action, new ActionHydraulique(action));
                }
            }
        }

        /// <summary>
        /// Each SurchargeCaquot is removed and split into two ActionSurchargeCaquotPhasage with the
        /// same value, left and right side, appended at the end of the phase's actions rather than
        /// at the old position.
        /// </summary>
        private static void UpgradeCaquotInitial(DonneesProjet donneesProjet)
        {
            var listActionSurchargeCaquot = ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.SurchargeCaquot);

            foreach (var actionSurchargeCaquot in listActionSurchargeCaquot)
            {
                ActionSurchargeCaquot oldAction = (ActionSurchargeCaquot)actionSurchargeCaquot;

                Phase ph = oldAction.ParentPhase;

                ph.Actions.Remove(oldAction);

                ActionSurchargeCaquotPhasage act1 = new ActionSurchargeCaquotPhasage(ph);
                act1.CoteApplication = EnumCoteParoi.Gauche;
                act1.ValeurSurcharge.Value = oldAction.ValeurSurcharge.Value;
                ph.Actions.Add(act1);

                ActionSurchargeCaquotPhasage act2 = new ActionSurchargeCaquotPhasage(ph);
                act2.CoteApplication = EnumCoteParoi.Droite;
                act2.ValeurSurcharge.Value = oldAction.ValeurSurcharge.Value;
                ph.Actions.Add(act2);
            }
        }

        /// <summary>
        /// Removes each PressionMaximale action and writes its value into the PressionLimite of
        /// every soil layer; with several such actions, the one processed last sets the value for
        /// all layers.
        /// </summary>
        private static void UpgradePressionMax(DonneesProjet donneesProjet)
        {
            foreach (var item in ActionHelper.GetAllActionsOfType(donneesProjet.Phasage, EnumActions.PressionMaximale))
            {
                ActionPressionMaximale oldAction = (ActionPressionMaximale)item;
                Phase ph = oldAction.ParentPhase;

                ph.Actions.Remove(oldAction);

                // Pour chaque sol, affectation de la pression max
                foreach (Soil sol in donneesProjet.CouchesSol)
                {
                    sol.PressionLimite.Value = oldAction.PressionMax.Value;
                }
            }
        }

        /// <summary>
        /// Inserts the new action at the old one's index so the order of actions within the phase
        /// is kept.
        /// </summary>
        private static void ReplaceAction(KReaAction oldAction, KReaAction newAction)
        {
            Phase ph = oldAction.ParentPhase;

            int index = ph.Actions.IndexOf(oldAction);
            ph.Actions.Remove(oldAction);
            ph.Actions.Insert(index, newAction);
        }
    }
}
