/*
 * Rebuilds a wall's section list at a given phase by replaying the raising and stiffness-change
 * actions of that phase and its parent phases onto a ProprietesEcran. Each section's CoteSection
 * is used as its lower boundary. New top sections go in at index 0 and deeper ones at the end, and
 * CoteTeteEcran is the upper boundary of the first section. Raising actions go through
 * AjouteEffetActionModificationStructure, which adds a section above or below or, for a
 * deactivation, splits the list at both limits with DiviseSectionsAlaCote before dropping what
 * lies between. Stiffness changes go through AjouteEffetActionModificationRaideur, which splices
 * each new section in with DefinisNouvelleSection. Every step edits the same list in place, so the
 * replay order decides the result.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using MessagePack;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    internal static class ProprietesEcranHelper
    {
        /// <summary>
        /// Applies error-free actions of the two handled types, phase by phase in the order
        /// GetAllParentPhases returns and then in each phase's action order. excludeCurrentAction
        /// lets a caller rebuild the state without the action whose Identifiant matches. Other
        /// action types are ignored.
        /// </summary>
        internal static void AppliqueEffetsActionPhasage(ProprietesEcran proprietes, Phase aLaPhase, KReaAction excludeCurrentAction = null)
        {
            // These lists limit which actions count. A handled action met in the walk but absent
            // from its list stops that phase's action loop.
            List<KReaAction> actionsModifRaideur = ActionHelper.GetActionsFromInitialPhaseToPhase(EnumActions.ModificationRaideurEcran, aLaPhase, true, false, true, null, false, 0);
            List<KReaAction> actionsRehausse = ActionHelper.GetActionsFromInitialPhaseToPhase(EnumActions.RehausseEcran, aLaPhase, true, false, true, null, false, 0);

            foreach (Phase phase in aLaPhase.GetAllParentPhases(true))
            {
                foreach (KReaAction currentAction in phase.Actions)
                {
                    if (excludeCurrentAction == null || excludeCurrentAction.Identifiant != currentAction.Identifiant)
                    {

                        if (!currentAction.HasError)
                        {

                            if (currentAction.TypeAction == EnumActions.RehausseEcran)
                            {
                                if (!actionsRehausse.Contains(currentAction))
                                {
                                    // break leaves only the inner loop: the rest of this phase's
                                    // actions is skipped, and the walk goes on with the next
                                    // phase.
                                    break;
                                }
                                AjouteEffetActionModificationStructure(proprietes, (ActionRehausseEcran)currentAction);
                            }
                            else if (currentAction.TypeAction == EnumActions.ModificationRaideurEcran)
                            {
                                if (!actionsModifRaideur.Contains(currentAction))
                                {
                                    break;
                                }
                                AjouteEffetActionModificationRaideur(proprietes, (ActionModificationRaideurEcran)currentAction);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one raising action according to TypeModif. Values the switch does not handle
        /// leave the sections unchanged.
        /// </summary>
        private static void AjouteEffetActionModificationStructure(ProprietesEcran proprietes, ActionRehausseEcran actionRehausseEcran)
        {
            switch (actionRehausseEcran.TypeModif)
            {
                case ActionRehausseEcran.EnumTypeModifGeometrieEcran.Rehausse:
                    // Raising: the new first section spans from the new head level down to the
                    // previous head level. Example with elevations: raising a head at 0 to 2 gives
                    // a first section with CoteSection 0 and a CoteTeteEcran of 2.
                    SectionEcran sectionToInsert = new SectionEcran();
                    sectionToInsert.RigiditeCylindriqueSection = new Data(actionRehausseEcran.RigiditeCylindriqueSection);
                    sectionToInsert.ProduitInertieSection = new Data(actionRehausseEcran.ProduitInertieSection);
                    sectionToInsert.PoidsSurfaciqueSection = new Data(actionRehausseEcran.PoidsPropreSection);
                    sectionToInsert.RayonSection = new Data(actionRehausseEcran.Rayon);
                    sectionToInsert.CoteSection = new Data(proprietes.CoteTeteEcran);
                    proprietes.CoteTeteEcran.Value = actionRehausseEcran.NiveauTeteSection.Value;
                    proprietes._Sections.Insert(0, sectionToInsert);
                    break;

                case ActionRehausseEcran.EnumTypeModifGeometrieEcran.Desactivation:
                    // Splitting at both limits first makes each limit an exact boundary, so the
                    // removal only drops whole sections strictly inside the range. Example with
                    // elevations: sections ending at -5 and -10 under head 0, deactivated from -3
                    // to -7, become -3, -5, -7, -10. Then -5 is removed, leaving -3, -7, -10, and
                    // the section ending at -7 is the one found next.
                    DiviseSectionsAlaCote(proprietes, actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, actionRehausseEcran.NiveauTeteSection);
                    DiviseSectionsAlaCote(proprietes, actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, actionRehausseEcran.NiveauBaseSection);
                    proprietes._Sections.RemoveAll(n => SoilHelper.Point1EstEnDessousDePoint2(n.CoteSection, actionRehausseEcran.NiveauTeteSection, actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs) && SoilHelper.Point1EstAuDessusDePoint2(n.CoteSection, actionRehausseEcran.NiveauBaseSection, actionRehausseEcran.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs));

                    // Matching by exact value relies on the boundary made by
                    // DiviseSectionsAlaCote. If no section ends at the base level, nothing more
                    // changes.
                    SectionEcran sectionEcranjusteSousNiveauBase = proprietes.Sections.Find(n => n.CoteSection.Value == actionRehausseEcran.NiveauBaseSection.Value);
                    if (sectionEcranjusteSousNiveauBase != null)
                    {
                        // If the remaining boundary section is the first or last one, it is
                        // dropped, and if it is the first the head level takes its level; otherwise
                        // it stays with zeroed properties to leave a gap inside the wall.
                        if (sectionEcranjusteSousNiveauBase.Numero == 1 || sectionEcranjusteSousNiveauBase.Numero == proprietes._Sections.Count)
                        {
                            if (sectionEcranjusteSousNiveauBase.Numero == 1)
                            {
                                proprietes.CoteTeteEcran.Value = sectionEcranjusteSousNiveauBase.CoteSection.Value;
                            }
                            proprietes._Sections.Remove(sectionEcranjusteSousNiveauBase);
                        }
                        else
                        {
                            // Middle case: in the -3 to -7 example, the section ending at -7 stays
                            // in place with zero properties.
                            sectionEcranjusteSousNiveauBase.RayonSection.Value = 0;
                            sectionEcranjusteSousNiveauBase.ProduitInertieSection.Value = 0;
                            sectionEcranjusteSousNiveauBase.PoidsSurfaciqueSection.Value = 0;
                            sectionEcranjusteSousNiveauBase.RigiditeCylindriqueSection.Value = 0;
                            sectionEcranjusteSousNiveauBase.PoidsSurfaciqueSection.Value = 0;
                        }
                    }
                    break;

                case ActionRehausseEcran.EnumTypeModifGeometrieEcran.Approfondissement:
                    // Deepening: appended after the last section, the new section spans from the
                    // current foot down to NiveauBaseSection, and the head level is unchanged.
                    SectionEcran newSection = new SectionEcran();
                    newSection.RigiditeCylindriqueSection = new Data(actionRehausseEcran.RigiditeCylindriqueSection);
                    newSection.ProduitInertieSection = new Data(actionRehausseEcran.ProduitInertieSection);
                    newSection.PoidsSurfaciqueSection = new Data(actionRehausseEcran.PoidsPropreSection);
                    newSection.RayonSection = new Data(actionRehausseEcran.Rayon);
                    newSection.CoteSection = new Data(actionRehausseEcran.NiveauBaseSection);
                    proprietes._Sections.Add(newSection);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Splices newSection between niveauSuperieur and niveauInferieur. The first section at or
        /// below the upper level is cut to end there and newSection follows it. Later sections
        /// ending at or above the lower level are removed. The first one ending below it stays, and
        /// newSection ends at the lower level. Example with elevations: sections ending at -5 and
        /// -10 with a new range of -3 to -7 leave the first ending at -3, then newSection ending at
        /// -7, then the -10 section, which now starts at -7.
        /// </summary>
        private static void DefinisNouvelleSection(ProprietesEcran proprietes, SectionEcran newSection, Data niveauSuperieur, Data niveauInferieur)
        {
            if (!DataHelper.IsNullOrVoid(niveauInferieur) || !DataHelper.IsNullOrVoid(niveauSuperieur))
            {
                Data deviationRaideurWizardNiveauInfereieur = niveauInferieur;
                Data deviationRaideurWizardNiveauSuperieur = niveauSuperieur;

                bool wasInsertingNewSection = false;
                int k = 0;
                // When the range starts at the head, newSection becomes the first section and the
                // scan starts after it, so only the removal and trimming branches run.
                if (deviationRaideurWizardNiveauSuperieur.Value == proprietes.CoteTeteEcran.Value)
                {
                    proprietes._Sections.Insert(0, newSection);
                    k = 1;
                    wasInsertingNewSection = true;
                }

                Project project = proprietes.ParentDonneesProjet.ParentProject;

                for (int j = k; j < proprietes._Sections.Count - 0; j++)
                {
                    SectionEcran currentSection = proprietes._Sections[j];
                    // Sections ending above the upper level lie wholly above the new range and are
                    // passed over.
                    if (SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(currentSection.CoteSection, deviationRaideurWizardNiveauSuperieur, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        if (wasInsertingNewSection)
                        {
                            // After insertion, a section ending at or above the lower level lies
                            // inside the new range and is removed. j-- makes the next pass read
                            // the element that moved into its slot.
                            if (SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(currentSection.CoteSection, deviationRaideurWizardNiveauInfereieur, project.ProjectOptions.TypeProjetCotesProfondeurs))
                            {
                                if (currentSection.CoteSection.Value == deviationRaideurWizardNiveauInfereieur.Value)
                                {
                                    newSection.CoteSection.Value = currentSection.CoteSection.Value;
                                }
                                proprietes._Sections.Remove(currentSection);
                                j--;
                                continue;
                            }
                            else
                            {
                                // The first section ending below the lower level survives and now
                                // starts at that level. Setting j to Count ends the loop.
                                newSection.CoteSection.Value = deviationRaideurWizardNiveauInfereieur.Value;
                                j = proprietes._Sections.Count;
                                continue;
                            }
                        }
                        else
                        {
                            SectionEcran keepInitialSectionEndGoingBelow = null;
                            // The section holding the upper level also reaches past the lower
                            // level, so a copy keeps its part below the new range.
                            if (SoilHelper.Point1EstEnDessousDePoint2(currentSection.CoteSection, deviationRaideurWizardNiveauInfereieur, project.ProjectOptions.TypeProjetCotesProfondeurs))
                            {
                                keepInitialSectionEndGoingBelow = new SectionEcran(currentSection);
                            }
                            // Not the last section: the order becomes this section (cut to the
                            // upper level), then newSection, then the copy if there is one. The
                            // next pass reaches the copy or the next section, which ends
                            // newSection at the lower level.
                            if (j < proprietes._Sections.Count - 1)
                            {
                                if (keepInitialSectionEndGoingBelow != null)
                                {
                                    proprietes._Sections.Insert(j + 1, keepInitialSectionEndGoingBelow);
                                }
                                currentSection.CoteSection.Value = deviationRaideurWizardNiveauSuperieur.Value;
                                j++;
                                proprietes._Sections.Insert(j, newSection);
                            }
                            else
                            {
                                // Last section: nothing follows to end the scan, so newSection
                                // gets the lower level here and the copy, if any, goes after it.
                                currentSection.CoteSection.Value = deviationRaideurWizardNiveauSuperieur.Value;
                                newSection.CoteSection.Value = deviationRaideurWizardNiveauInfereieur.Value;
                                proprietes._Sections.Add(newSection);
                                if (keepInitialSectionEndGoingBelow != null)
                                {
                                    proprietes._Sections.Add(keepInitialSectionEndGoingBelow);
                                }
                                j = proprietes._Sections.Count;
                            }
                            wasInsertingNewSection = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With the deviation option on, each sub-section from CalculSousSectionsDeviation is
        /// spliced in turn, so later lines act on the list already changed by earlier ones. Every
        /// one of them takes the action's inertia product.
        /// </summary>
        private static void AjouteEffetActionModificationRaideur(ProprietesEcran proprietes, ActionModificationRaideurEcran actionModificationRaideurEcran)
        {
            if (actionModificationRaideurEcran.IsDeviationWizardActivated)
            {
                var res = actionModificationRaideurEcran.AssistantParoi.AssistantParoiContinue.CalculSousSectionsDeviation(proprietes.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs);

                foreach (var line in res)
                {
                    SectionEcran newSection = new SectionEcran();
                    newSection.ProduitInertieSection.Value = actionModificationRaideurEcran.NouveauProduitInertie.Value;
                    newSection.RigiditeCylindriqueSection.Value = line.Rc.Value;
                    newSection.RayonSection.Value = line.R.Value;
                    newSection.CoteSection.Value = line.Zb.Value;
                    newSection.PoidsSurfaciqueSection.Value = line.W.Value;
                    DefinisNouvelleSection(proprietes, newSection, line.Zt, line.Zb);
                }
            }
            else
            {
                // Without that option, a single section carries the action's values from
                // NiveauSuperieur down to NiveauInferieur.
                SectionEcran newSection = new SectionEcran();
                newSection.RigiditeCylindriqueSection = new Data(actionModificationRaideurEcran.NouvelleRigiditeCylindrique);
                newSection.ProduitInertieSection = new Data(actionModificationRaideurEcran.NouveauProduitInertie);
                newSection.RayonSection = new Data(actionModificationRaideurEcran.NouveauRayon);
                newSection.CoteSection = new Data(actionModificationRaideurEcran.NiveauInferieur);
                newSection.PoidsSurfaciqueSection = new Data(actionModificationRaideurEcran.NouveauPoidsPropre);
                DefinisNouvelleSection(proprietes, newSection, actionModificationRaideurEcran.NiveauSuperieur, actionModificationRaideurEcran.NiveauInferieur);

            }
        }



        /// <summary>
        /// Makes coteToInsert a section boundary by splitting the section that contains it. Levels
        /// at or beyond the head or the initial foot are ignored. The scan runs top down and stops
        /// at the first section that ends at the level (no split needed) or below it. Example: with
        /// boundaries -5 and -10 and a level of -7, a copy of the -10 section set to -7 is inserted
        /// before it, so both halves keep the same properties.
        /// </summary>
        private static void DiviseSectionsAlaCote(ProprietesEcran proprietes, Project project, Data coteToInsert)
        {
            if (SoilHelper.Point1EstEnDessousDePoint2(coteToInsert, proprietes.CoteTeteEcran, project.ProjectOptions.TypeProjetCotesProfondeurs) && SoilHelper.Point1EstAuDessusDePoint2(coteToInsert, proprietes.GetNiveauPiedEcranInitial(), project.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                bool newCoteInserted = false;
                for (int i = 0; !newCoteInserted && i < proprietes.Sections.Count; i++)
                {
                    // The copy gets the new level, so the stored section keeps its own lower end.
                    var currentSection = new SectionEcran(proprietes.Sections[i]);

                    if (currentSection.CoteSection.Value == coteToInsert.Value)
                    {
                        newCoteInserted = true;
                    }

                    if (SoilHelper.Point1EstEnDessousDePoint2(currentSection.CoteSection, coteToInsert, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        newCoteInserted = true;
                        currentSection.CoteSection.Value = coteToInsert.Value;
                        proprietes.Sections.Insert(i, currentSection);
                    }
                }
            }
        }
    }
}
