/*
 * Decides which actions can be created and which ones may be offered in the current project
 * context. CreateAction maps an EnumActions value to a new action object tied to an optional
 * parent phase. FilterFromContext trims a candidate list using the active project, the running
 * program, the selected phase and the shape of the excavation. The static lists below are the data
 * FilterFromContext works from. Each list is applied by removing its entries from a copy of the
 * input, so the order in which the lists are applied changes only which rule removes a value, not
 * the final result.
 */
using System;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.Actions.Obsoletes;
using KReaBusinessLibraryV6.DonneesInitiales;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions
{
    public static class ActionFactory
    {
        /// <summary>
        /// Removed only when the project type is EnumTypeProjet.Ecran.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInSingleWall = new List<EnumActions>()
        {
            EnumActions.AncrageLiaison, EnumActions.Dalle
        };

        /// <summary>
        /// Removed whenever the program is AMRetain, in every phase; it also names many 3D actions
        /// because the AMRetain branch never applies NotAllowedInKRea2D or NotAllowedIn3D.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInAMRetain = new List<EnumActions>()
        {
            EnumActions.SurchargeGraux, EnumActions.PoseBlindage, EnumActions.PousseeButeeImposee,
            EnumActions.PousseeReduite, EnumActions.Lierne, EnumActions.AppuiSurfacique, EnumActions.Dalle,
            EnumActions.ModificationRaideurEcran, EnumActions.RehausseEcran, EnumActions.Excavation3D,
            EnumActions.Lierne3D, EnumActions.Poutre3D, EnumActions.ActionHydraulique3D, EnumActions.ActionTirantScelle3D,
            EnumActions.ActionTirantLiaison3D, EnumActions.Remblaiement3D, EnumActions.ActionSurchargeCaquot3D,
            EnumActions.ActionSurchargeBoussinesq3D, EnumActions.ActionModificationEcran3D, EnumActions.Bracon,
            EnumActions.ForcePonctuelle3D, EnumActions.PousseeButeeImposee3D,
            EnumActions.ChargeSurfacique3D, EnumActions.RedefinitionCouchesSols3D, EnumActions.Dalle3D,
            EnumActions.ActionRadier3D, EnumActions.ActionButon3D, EnumActions.Poutre3DMultiple
        };

        /// <summary>
        /// Removed only in AMRetain, and only when the selected phase index is 0, in addition to
        /// NotAllowedInInitialPhase.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInAMRetainInInitialPhase = new List<EnumActions>()
        {
            EnumActions.SurchargeBoussinesq, EnumActions.AssistantCorrosion, EnumActions.ModificationFacteurBetaD
        };

        /// <summary>
        /// Removed in any program whenever the selected phase index is 0.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInInitialPhase = new List<EnumActions>()
        {
            EnumActions.PoseBlindage, EnumActions.RedefinitionCouchesSols, EnumActions.PousseeButeeImposee,
            EnumActions.ChargesTrapezoidales, EnumActions.ForceLineaire, EnumActions.Moment, EnumActions.SurchargeGraux,
            EnumActions.PousseeButeeImposee3D, EnumActions.Lierne3D, EnumActions.Poutre3D, EnumActions.ActionTirantScelle3D,
            EnumActions.ActionTirantLiaison3D, EnumActions.Remblaiement3D, EnumActions.ActionModificationEcran3D, EnumActions.Bracon,
            EnumActions.ForcePonctuelle3D, EnumActions.PousseeButeeImposee3D,
            EnumActions.ChargeSurfacique3D, EnumActions.RedefinitionCouchesSols3D, EnumActions.Dalle3D,
            EnumActions.ActionRadier3D, EnumActions.ActionButon3D, EnumActions.Poutre3DMultiple, EnumActions.Excavation3D, EnumActions.ForcePonctuelle3DMultiple
        };

        /// <summary>
        /// Removed from every phase after index 0, so outside AMRetain PousseeReduite is offered
        /// only in the initial phase.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedDuringPhasage = new List<EnumActions>()
        {
            EnumActions.PousseeReduite
        };
        /// <summary>
        /// Applied only in AMRetain, when neither wall applies the beta-D modification factor.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedIfBetaDNotActivated = new List<EnumActions>()
        {
            EnumActions.ModificationFacteurBetaD
        };

        /// <summary>
        /// Removed outside AMRetain for every project type except Ecran3D.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInKRea2D = new List<EnumActions>()
        {
            EnumActions.AssistantCorrosion, EnumActions.ModificationFacteurBetaD, EnumActions.Excavation3D,
            EnumActions.Lierne3D, EnumActions.Poutre3D, EnumActions.ActionHydraulique3D, EnumActions.ActionTirantScelle3D,
            EnumActions.ActionTirantLiaison3D, EnumActions.Remblaiement3D, EnumActions.ActionSurchargeCaquot3D,
            EnumActions.ActionSurchargeBoussinesq3D, EnumActions.ActionModificationEcran3D, EnumActions.Bracon,
            EnumActions.ForcePonctuelle3D, EnumActions.PousseeButeeImposee3D,
            EnumActions.ChargeSurfacique3D, EnumActions.RedefinitionCouchesSols3D, EnumActions.Dalle3D,
            EnumActions.ActionRadier3D, EnumActions.ActionButon3D, EnumActions.Poutre3DMultiple,
            EnumActions.TirantScelle3DMultiple, EnumActions.ForcePonctuelle3DMultiple, EnumActions.Buton3DMultiple
        };

        /// <summary>
        /// Removed only when the selected phase is dynamic and CanSetDynamique allows it to be.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedInSeismicPhase = new List<EnumActions>()
        {
            EnumActions.PousseeButeeImposee, EnumActions.RehausseEcran
        };

        /// <summary>
        /// Removed in every context once a project is active, even though CreateAction can still
        /// build ActionBracon3D for this value.
        /// </summary>
        private static readonly List<EnumActions> CurrentlyDisabledActions = new List<EnumActions>()
        {
            EnumActions.Bracon
        };

        /// <summary>
        /// Removed only in Ecran3D projects whose excavation is free-form and known to be unclosed.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedWhenOpenExcavation = new List<EnumActions>()
        {
            EnumActions.Dalle3D, EnumActions.ActionRadier3D
        };

        /// <summary>
        /// Built once at type initialization from FilterEnumActions3D, so it holds every enum value
        /// that is not a 3D action; applying it in an Ecran3D project leaves only 3D actions.
        /// </summary>
        private static readonly List<EnumActions> NotAllowedIn3D = FilterEnumActions3D().ToList();

        /// <summary>
        /// Returns a new action of the concrete class matching typeAction and passes parentPhase
        /// (null by default) to its constructor; the object keeps the defaults its constructor
        /// gives it.
        /// </summary>
        public static KReaAction CreateAction(EnumActions typeAction, Phase parentPhase = null)
        {
            switch (typeAction) {
                case EnumActions.PousseeReduite:
                    return new ActionPousseeReduite(parentPhase);
                case EnumActions.PressionMaximale:
                    return new ActionPressionMaximale(parentPhase);
                case EnumActions.SurchargeCaquotPhasage:
                    return new ActionSurchargeCaquotPhasage(parentPhase);
                case EnumActions.SurchargeBoussinesq:
                    return new ActionSurchargeBoussinesq(parentPhase);
                case EnumActions.SurchargeGraux:
                    return new ActionSurchargeGraux(parentPhase);
                case EnumActions.Moment:
                    return new ActionMoment(parentPhase);
                case EnumActions.ChargesTrapezoidales:
                    return new ActionChargeTrapezoidale(parentPhase);
                case EnumActions.ForceLineaire:
                    return new ActionForceLineaire(parentPhase);
                case EnumActions.ExcavationEau:
                    return new ActionExcavationEau(parentPhase);
                case EnumActions.Remblaiement:
                    return new ActionRemblaiement(parentPhase);
                case EnumActions.Risberme:
                    return new ActionRisberme(parentPhase);
                case EnumActions.PoseBlindage:
                    return new ActionPoseBlindage(parentPhase);
                case EnumActions.Buton:
                    return new ActionButon(parentPhase);
                case EnumActions.Tirant:
                    return new ActionTirant(parentPhase);
                case EnumActions.Encastrement:
                    return new ActionEncastrement(parentPhase);
                case EnumActions.AppuiSurfacique:
                    return new ActionAppuiSurfacique(parentPhase);
                case EnumActions.Lierne:
                    return new ActionLierne(parentPhase);
                case EnumActions.ModificationRaideurEcran:
                    return new ActionModificationRaideurEcran(parentPhase);
                case EnumActions.AssistantCorrosion:
                    return new ActionModificationRaideurEcran(parentPhase);
                case EnumActions.RehausseEcran:
                    return new ActionRehausseEcran(parentPhase);
                case EnumActions.AncrageLiaison:
                    return new ActionAncrageLiaison(parentPhase);
                case EnumActions.Dalle:
                    return new ActionDalle(parentPhase);
                case EnumActions.RedefinitionCouchesSols:
                    return new ActionRedefinitionCouchesSols(parentPhase);
                case EnumActions.PousseeButeeImposee:
                    return new ActionPousseeButeeImposee(parentPhase);
                case EnumActions.ActionHydraulique:
                    return new ActionHydraulique(parentPhase);
                case EnumActions.GradientHydraulique:
                    // GradientHydraulique and Deplacement leave the switch without building an
                    // object, so they reach the NotSupportedException just as enum values with no
                    // case do.
                    break;
                case EnumActions.CoefficientMEL:
                    return new ActionCoefficientMEL(parentPhase);
                case EnumActions.Deplacement:
                    break;
                case EnumActions.ModificationFacteurBetaD:
                    return new ActionModificationFacteurBetaD(parentPhase);
                case EnumActions.OptionsKranz:
                    return new ActionOptionKranz(parentPhase);
                case EnumActions.Seisme:
                    return new ActionSeisme(parentPhase);
                case EnumActions.CoefficientPartiels:
                    return new ActionCoefficientPartiels(parentPhase);

                //3D actions
                case EnumActions.Excavation3D:
                    return new ActionExcavation3D(parentPhase);
                case EnumActions.Lierne3D:
                    return new ActionLierne3D(parentPhase);
                case EnumActions.Poutre3D:
                    return new ActionPoutre3D(parentPhase);
                case EnumActions.ActionHydraulique3D:
                    return new ActionHydraulique3D(parentPhase);
                case EnumActions.ActionTirantScelle3D:
                    return new ActionTirantScelle3D(parentPhase);
                case EnumActions.ActionTirantLiaison3D:
                    return new ActionTirantLiaison3D(parentPhase);
                case EnumActions.Remblaiement3D:
                    return new ActionRemblaiement3D(parentPhase);
                case EnumActions.Dalle3D:
                    return new ActionDalle3D(parentPhase);
                case EnumActions.ActionSurchargeCaquot3D:
                    return new ActionSurchargeCaquot3D(parentPhase);
                case EnumActions.ActionSurchargeBoussinesq3D:
                    return new ActionSurchargeBoussinesq3D(parentPhase);
                case EnumActions.ActionModificationEcran3D:
                    return new ActionModificationEcran3D(parentPhase);
                case EnumActions.Bracon:
                    return new ActionBracon3D(parentPhase);
                case EnumActions.ActionRadier3D:
                    return new ActionRadier3D(parentPhase);
                case EnumActions.ActionButon3D:
                    return new ActionButon3D(parentPhase);
                case EnumActions.RedefinitionCouchesSols3D:
                    return new ActionRedefinitionCouchesSols3D(parentPhase);
                case EnumActions.ForcePonctuelle3D:
                    return new ActionForcePonctuelle3D(parentPhase);
                case EnumActions.PousseeButeeImposee3D:
                    return new ActionPousseeButeeImposee3d(parentPhase);
                case EnumActions.ChargeSurfacique3D:
                    return new ChargeSurfacique3D(parentPhase);
                case EnumActions.Buton3DMultiple:
                    return new Buton3DMultiple(parentPhase);
                case EnumActions.TirantScelle3DMultiple:
                    return new TirantScelle3DMultiple(parentPhase);
                case EnumActions.ForcePonctuelle3DMultiple:
                    return new ForcePonctuelle3DMultiple(parentPhase);
                case EnumActions.Poutre3DMultiple:
                    return new Poutre3DMultiple(parentPhase);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Walks every defined EnumActions value lazily and yields those for which IsAction3D is
        /// false, so the result is the non-3D set despite the method's name.
        /// </summary>
        private static IEnumerable<EnumActions> FilterEnumActions3D()
        {
            foreach (var x in Enum.GetValues(typeof(EnumActions))) {
                if (!EnumActionsExtensions.IsAction3D((EnumActions)x)) yield return (EnumActions)x;
            }
        }

        public static List<EnumActions> FilterFromContext(List<EnumActions> typeActionList)
        {
            // With no active project there is no context to filter by, and the caller's own list
            // instance is returned rather than a copy.
            if (Project.ActiveProject == null) return typeActionList;
            // Works on a copy so the caller's list is left unchanged; List.Remove deletes only the
            // first match, so a value present twice in the input loses one copy for each list that
            // names it.
            List<EnumActions> result = new List<EnumActions>(typeActionList);
            CurrentlyDisabledActions.ForEach(x => result.Remove(x));
            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
            {
                NotAllowedInAMRetain.ForEach(x => result.Remove(x));
                // Beta-D counts as used if wall 1 applies it, or if the project is DoubleEcran and
                // wall 2 applies it; wall 2 data is read only in the double-wall case.
                bool useBetaD = Project.ActiveProject.DonneesProjet1.ProprietesEcran.AppliquerModificationFacteurBetaD || (
                    Project.ActiveProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran &&
                    Project.ActiveProject.DonneesProjet2.ProprietesEcran.AppliquerModificationFacteurBetaD);
                if (!useBetaD)
                {
                    NotAllowedIfBetaDNotActivated.ForEach(x => result.Remove(x));
                }

                if (Project.ActiveProject.SelectedPhaseIndex == 0)
                    NotAllowedInAMRetainInInitialPhase.ForEach(x => result.Remove(x));
            }
            else
            {
                // Outside AMRetain the project type selects one of two lists: any type other than
                // Ecran3D drops the 3D actions, and Ecran3D drops everything that is not 3D.
                if (Project.ActiveProject.ProjectOptions.TypeProjet != EnumTypeProjet.Ecran3D) {
                    NotAllowedInKRea2D.ForEach(x => result.Remove(x));
                } else {
                    NotAllowedIn3D.ForEach(x => result.Remove(x));
                }
            }

            // Example: outside AMRetain, an Ecran project at phase 0 given [Dalle, Moment, Buton]
            // keeps only [Buton]. Moment is removed here as an initial-phase exclusion, and Dalle
            // is removed later by the single-wall list.
            if (Project.ActiveProject.SelectedPhaseIndex == 0)
            {
                NotAllowedInInitialPhase.ForEach(x => result.Remove(x));
            }
            else
            {
                NotAllowedDuringPhasage.ForEach(x => result.Remove(x));
                var phases = Project.ActiveProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                // SelectedPhaseIndex is used as a position in the phases ordered by branch
                // hierarchy; when it is past the end of that list, the seismic rule is skipped
                // instead of indexing out of range.
                if(Project.ActiveProject.SelectedPhaseIndex < phases.Count)
                {
                    bool canBeSeismic = phases[Project.ActiveProject.SelectedPhaseIndex].CanSetDynamique;
                    if(phases[Project.ActiveProject.SelectedPhaseIndex].EstDynamique && canBeSeismic)
                    {
                        NotAllowedInSeismicPhase.ForEach(x => result.Remove(x));
                    }
                }
            }

            if (Project.ActiveProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran)
            {
                NotAllowedInSingleWall.ForEach(x => result.Remove(x));
            }

            if (Project.ActiveProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D) {
                // The null-conditional chain makes a missing Structure3D or QuelconqueStructure
                // compare unequal, so the restriction applies only when the shape is free-form and
                // IsClosed is actually false.
                if (Project.ActiveProject.Structure3D?.FormeFouille == Structure3D.EnumFormeFouille.FormeQuelconque
                    && Project.ActiveProject.Structure3D?.QuelconqueStructure?.IsClosed == false) {
                    NotAllowedWhenOpenExcavation.ForEach(x => result.Remove(x));
                }
            }
            
            return result;
        }
    }
}
