/*
 * Answers geometry questions about the retaining screen at a given phase: its sections, wall top
 * and bottom cotes, water table level, and whether a cote or abscissa lies on the screen. For
 * Ecran3D projects, values come straight from Structure3D and do not depend on the phase.
 * Otherwise, each call fills a fresh ProprietesEcran from the project data and replays the phasing
 * action effects up to the phase through ProprietesEcranHelper, then reads the result.
 * IsCoteOnEcran builds on the wall top and bottom lookups to make a range test. No state is kept,
 * so every call repeats the replay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6
{
    public static class ProjectHelper
    {

        /// <summary>
        /// Returns the drawable sections at the phase. In 3D these are all Structure3D sections
        /// sorted from the highest BaseSection value down, whatever the phase. In 2D they are the
        /// sections left after the phasing effects are replayed, optionally leaving out
        /// excludeCurrentAction.
        /// </summary>
        public static List<IDrawableSection> GetDrawableSectionAtPhase(Phase phase, KReaAction excludeCurrentAction = null)
        {
            if (phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                return phase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.Sections.OrderByDescending(s => s.BaseSection.Value).ToList<IDrawableSection>();
            }

            // The phasing effects are applied to this new instance filled by CopyFrom, not handed
            // the project's ProprietesEcran directly.
            ProprietesEcran proprietesEcran = new ProprietesEcran();
            proprietesEcran.CopyFrom(phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            ProprietesEcranHelper.AppliqueEffetsActionPhasage(proprietesEcran, phase, excludeCurrentAction);

            return proprietesEcran.Sections.ToList<IDrawableSection>();
        }



        /// <summary>
        /// Same replay as GetDrawableSectionAtPhase, but typed as ISectionEcran.
        /// </summary>
        public static List<ISectionEcran> GetListeSectionAtPhase(Phase phase, KReaAction excludeCurrentAction = null)
        {
            if (phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                // 3D projects have no 2D screen sections, so callers get an empty list rather than
                // null.
                return new List<ISectionEcran>();
            }

            ProprietesEcran proprietesEcran = new ProprietesEcran();
            proprietesEcran.CopyFrom(phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            ProprietesEcranHelper.AppliqueEffetsActionPhasage(proprietesEcran, phase, excludeCurrentAction);

            return proprietesEcran.Sections.ToList<ISectionEcran>();
        }


        /// <summary>
        /// Récupère la valeur de la cote au faîte du mur à une phase donnée
        /// </summary>
        /// <param name="atPhase">Phase à laquelle la cote est évaluée</param>
        /// <param name="ignoreAction">Action de rehausse dont l'effet n'est pas pris en compte</param>
        public static Data GetWallTopAtPhase(Phase atPhase, ActionRehausseEcran ignoreAction = null)
        {
            // Built non-void so callers can read Value directly. In 3D it is the structure's
            // CoteTete; in 2D it is the screen top after replay, so a raising action passed as
            // ignoreAction does not count.
            var returnData = new Data("z", EnumDataType.DistanceCote, isVoid: false);
            if (atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                returnData.Value = atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete.Value;
                return returnData;
            }

            ProprietesEcran ecran = new ProprietesEcran();
            ecran.CopyFrom(atPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            ProprietesEcranHelper.AppliqueEffetsActionPhasage(ecran, atPhase, ignoreAction);

            returnData.Value = ecran.CoteTeteEcran.Value;
            return returnData;
        }

        public static Data GetNiveauNappeForScreen(Project project, Phase phase, EnumCoteParoi coteParoi, int numeroEcran)
        {
            // Keeps only the hydraulic 3D actions that apply up to this phase on the requested
            // wall side, in the order the helper returns them.
            var actions = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionHydraulique3D, phase, false).Where(ah => ah.CoteApplication == coteParoi).Cast<ActionHydraulique3D>();

            // The last matching action wins, whether it targets this screen number or all screens.
            ActionHydraulique3D actionActuelle = actions.LastOrDefault(a => a.NumeroEcran == numeroEcran || a.NumeroEcran == TousLesEcrans);
            if (actionActuelle == null)
            {
                actionActuelle = actions.LastOrDefault(a => a.NumeroEcran == TousLesEcrans);
            }

            if (actionActuelle != null)
            {
                return new Data(actionActuelle.NiveauNappe);
            }

            // With no matching action, the fallback is the project-wide water table from
            // DonneesProjet1.
            return new Data(project.DonneesProjet1.NiveauPhreatique);
        }
        /// <summary>
        /// In 3D the bottom is the lowest section base, with no phase dependence. In 2D it is the
        /// CoteSection of the last section after replay.
        /// </summary>
        public static Data GetWallBottomAtPhase(Phase phase, ActionRehausseEcran ignoreAction = null)
        {
            if (phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                return Get3DWallBottomValue(phase.ParentPhasage.ParentDonneesProjet.ParentProject);
            }

            var returnData = new Data("z", EnumDataType.DistanceCote, isVoid: false);

            ProprietesEcran proprietesEcran = new ProprietesEcran();
            proprietesEcran.CopyFrom(phase.ParentPhasage.ParentDonneesProjet.ProprietesEcran);
            ProprietesEcranHelper.AppliqueEffetsActionPhasage(proprietesEcran, phase, ignoreAction);

            // With no sections after replay, the non-void Data is returned with its Value never
            // set.
            if (proprietesEcran.Sections.Count > 0)
            {
                returnData.Value = proprietesEcran.Sections[proprietesEcran.Sections.Count - 1].CoteSection.Value;
            }

            return returnData;
        }

        public static Data Get3DWallBottomValue(Project project)
        {
            var returnData = new Data("z", EnumDataType.DistanceCote, isVoid: false);
            bool isFirstSection = true;

            foreach (var section in project.Structure3D.Sections)
            {
                // Keeps the lowest base over all 3D sections; the first section always seeds the
                // value. With no sections the result stays as first built.
                if (isFirstSection || returnData.IsVoid || returnData.Value > section.BaseSection.Value)
                {
                    isFirstSection = false;
                    returnData.Value = section.BaseSection.Value;
                }
            }

            return returnData;
        }


        public static bool IsCoteOnEcran(Data coteZ, Phase atPhase,
                                         bool includingTopCote = true, bool includingBottomCote = true)
        {
            // Both bounds are evaluated at the same phase with no ignored action.
            Data wallBottomValue = ProjectHelper.GetWallBottomAtPhase(atPhase);

            Data wallTopValue = ProjectHelper.GetWallTopAtPhase(atPhase);

            // Any missing or void cote means the test cannot be made, so the result is false
            // rather than an exception.
            if (DataHelper.IsNullOrVoid(coteZ) || DataHelper.IsNullOrVoid(wallTopValue) || DataHelper.IsNullOrVoid(wallBottomValue))
            {
                return false;
            }

            // The flags choose inclusive or strict comparison at each end. The project's
            // TypeProjetCotesProfondeurs is passed along so the helper can compare under the
            // project's cote convention.
            if (includingTopCote)
            {
                if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(coteZ, wallTopValue, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }
            else
            {
                if (!SoilHelper.Point1EstEnDessousDePoint2(coteZ, wallTopValue, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }

            if (includingBottomCote)
            {
                if (!SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(coteZ, wallBottomValue, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }
            else
            {
                if (!SoilHelper.Point1EstAuDessusDePoint2(coteZ, wallBottomValue, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }

            return true;
        }

        internal static IEnumerable<T> GetInitialActivations<T>(this Phasage phasage) where T : ActionDesactivable
        {
            // A null phasage or a phasage with no initial phase yields an empty sequence instead
            // of throwing.
            if (phasage?.InitialPhase == null)
            {
                return Enumerable.Empty<T>();
            }

            // Only actions of type T in the initial phase whose TypeActivation is Activer are
            // kept. Deactivations and later phases are ignored.
            return phasage.InitialPhase.Actions.OfType<T>().Where(a => a.TypeActivation == EnumActiverDesactiver.Activer);
        }

        internal static bool IsAbscisseOnEcran(Data value, int numeroEcran, Project project)
        {
            if (value.IsVoid)
            {
                return false;
            }

            // Screen number 0 is rejected with an ArgumentException, because a single screen is
            // needed to pick a length.
            if (numeroEcran == 0)
            {
                throw new System.ArgumentException("Le numéro d'écran ne peut pas être 'Tous' pour vérifier l'abscisse sur l'écran.");
            }

            // Screens 1 and 3 are checked against XLength and all other numbers against YLength.
            // Without a Structure3D or the needed length, the answer is false.
            if (numeroEcran == 1 || numeroEcran == 3)
            {
                if (project.Structure3D?.RectangularStructure.XLength?.Value == null)
                {
                    return false;
                }
                // Both ends are inclusive. With XLength 12, the value 12 gives true, while 12.5 or
                // -0.1 give false.
                return value.Value >= 0d && value.Value <= project.Structure3D.RectangularStructure.XLength.Value;
            }

            if (project.Structure3D?.RectangularStructure.YLength?.Value == null)
            {
                return false;
            }
            return value.Value >= 0d && value.Value <= project.Structure3D.RectangularStructure.YLength.Value;
        }
    }
}
