/*
 * Builds a phase-by-action table of anchor forces from each phase's 3D results, for one action
 * type. GetAnchorResultsDataTable makes one column per action of that type and one row per phase.
 * For each cell it first asks IsActionDeactivatedAtPhase, and only otherwise reads a force through
 * GetEffortAncrage. GetEffortAncrage dispatches on the action's type to one of two lookups. Each
 * lookup turns the action into a 1-based kernel reference via the project's mesh results and
 * indexes the matching Resultats3D list with it. Any missing result becomes null, which the table
 * shows as "0".
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Meshers;
using System;
using System.Data;
using System.Linq;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public static class Resultat3DHelpers
    {
        /// <summary>
        /// Returns null, not an empty table, when the phasing has no action of typeAction. Every
        /// cell holds a string: "-", a formatted force, or "0".
        /// </summary>
        public static DataTable GetAnchorResultsDataTable(Project activeProject, EnumActions typeAction)
        {
            var allPhases = activeProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            // The first phase of the ordered list is dropped, so it never gets a row.
            allPhases.RemoveAt(0);

            var typeActionActions = ActionHelper.GetAllActionsOfType(activeProject.DonneesProjet1.Phasage, typeAction, true);
            if (!typeActionActions.Any())
            {
                return null;
            }

            var forceUnitLabel = activeProject.GetUnitLabel(EnumDataType.Effort, false);

            DataTable dTable = new DataTable();
            dTable.Columns.Add("Phase", typeof(string));
            foreach (var action in typeActionActions)
            {
                // The column name joins the localized type name and the action number, for example
                // "<type>_3". A second action with the same NumeroAction would make Columns.Add
                // throw DuplicateNameException. The caption shows the display name with the force
                // unit on a second line.
                dTable.Columns.Add($"{typeAction.LocalizedString()}_{action.NumeroAction}", typeof(string)).Caption = action.DisplayName + "\r\n[" + forceUnitLabel + "]";
            }

            foreach (var currentPhase in allPhases)
            {
                var newRow = dTable.NewRow();

                newRow["Phase"] = currentPhase.NomPhasePourOnglet;
                foreach (var action in typeActionActions)
                {
                    // This must build exactly the name used when the columns were added, or the
                    // indexer will not find the column.
                    var colName = $"{typeAction.LocalizedString()}_{action.NumeroAction}";
                    if (IsActionDeactivatedAtPhase(action, currentPhase))
                    {
                        newRow[colName] = "-";
                        continue;
                    }

                    var effort = GetEffortAncrage(currentPhase, action);
                    // A force that cannot be found (no results, no mesh, reference out of range,
                    // or an exception) is shown as "0", the same as a real zero.
                    newRow[colName] = effort ?? "0";
                }

                dTable.Rows.Add(newRow);
            }

            return dTable;
        }

        /// <summary>
        /// Scans the actions active at the phase. A match on Identifiant marks the action active. A
        /// deactivable entry with TypeActivation other than None that points back to the action
        /// marks it active unless its type is Desactiver. The scan stops at the first entry that
        /// sets active to true. For example, if a Desactiver entry comes first, the result stays
        /// false and scanning goes on.
        /// </summary>
        private static bool IsActionDeactivatedAtPhase(KReaAction action, Phase currentPhase)
        {
            var activeActionsAtPhasePere = ActionHelper.GetActionsActivesAtPhase(action.TypeAction, currentPhase, true, null);
            bool isActiveAtPhase = false;
            int indexCurAction = 0;
            while (!isActiveAtPhase && indexCurAction < activeActionsAtPhasePere.Count)
            {
                var curAction = activeActionsAtPhasePere[indexCurAction];
                indexCurAction++;
                if (action.Identifiant == curAction.Identifiant)
                {
                    isActiveAtPhase = true;
                    continue;
                }

                if (curAction is ActionDesactivable actionDesactivable && actionDesactivable.TypeActivation != EnumActiverDesactiver.None)
                {
                    if (actionDesactivable.ActionOriginelle.Identifiant == action.Identifiant)
                    {
                        isActiveAtPhase = actionDesactivable.TypeActivation != EnumActiverDesactiver.Desactiver;
                    }
                }
            }
            return !isActiveAtPhase;
        }

        /// <summary>
        /// Each action passed in from the table has typeAction, so the table only works for these
        /// three types; any other type throws NotImplementedException.
        /// </summary>
        private static string? GetEffortAncrage(Phase phase, KReaAction action)
        {
            switch (action.TypeAction)
            {
                case EnumActions.ActionTirantScelle3D:
                    return GetTirantEffortInPhase(action, phase);
                case EnumActions.ActionButon3D:
                    // Only the strut case asks for the sign of ForceX to be reversed.
                    return GetLaisonEffortInPhase(action, phase, true);
                case EnumActions.ActionTirantLiaison3D:
                    return GetLaisonEffortInPhase(action, phase);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads the X force of the link at the action's kernel reference. Any exception in the
        /// lookup is swallowed, and the method returns null.
        /// </summary>
        private static string? GetLaisonEffortInPhase(KReaAction butonAction, Phase phase, bool needInversion = false)
        {
            if (phase.Resultats3D?.LiaisonsEfforts == null)
            {
                return null;
            }

            var project = phase.ParentPhasage.ParentDonneesProjet.ParentProject;
            try
            {
                MesherResults? currentMesherResult = project.Structure3D.MeshResults;
                ActionGeometries? actionGeometries = currentMesherResult?.ActionGeometries;
                if (currentMesherResult != null)
                {
                    var actionKernelRef = actionGeometries.GetActionKernelRef(butonAction);
                    // Kernel references are 1-based. For example, a reference of 2 with three
                    // entries reads index 1, while a reference of 0 or 4 gives null.
                    if (actionKernelRef > 0 && actionKernelRef <= phase.Resultats3D.LiaisonsEfforts.Count)
                    {
                        var curEfforts = phase.Resultats3D.LiaisonsEfforts[actionKernelRef - 1];
                        var forceXData = curEfforts.ForceX;
                        // The value is rebuilt as an Effort Data so that DisplayValue is formatted
                        // in the project's force unit. The negation only runs when a value is
                        // present.
                        Data data = DataHelper.GetInitializedData(null, forceXData.Name, forceXData.ValueForChartControl, EnumDataType.Effort, forceXData.IsPerLinearUnitData);
                        if (needInversion && data.Value != null)
                        {
                            data.Value *= -1;
                        }
                        return data.DisplayValue;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetLaisonEffortInPhase but on TirantsForces. It returns ForceKn's
        /// DisplayValue directly, with no rebuild and no sign change.
        /// </summary>
        private static string? GetTirantEffortInPhase(KReaAction tirantAction, Phase phase)
        {
            if (phase.Resultats3D?.TirantsForces == null)
            {
                return null;
            }

            var project = phase.ParentPhasage.ParentDonneesProjet.ParentProject;
            try
            {
                MesherResults? currentMesherResult = project.Structure3D.MeshResults;
                ActionGeometries? actionGeometries = currentMesherResult?.ActionGeometries;
                if (currentMesherResult != null)
                {
                    var actionKernelRef = actionGeometries.GetActionKernelRef(tirantAction);
                    if (actionKernelRef > 0 && actionKernelRef <= phase.Resultats3D.TirantsForces.Count)
                    {
                        var curTirantForce = phase.Resultats3D.TirantsForces[actionKernelRef - 1];
                        var forcekN = curTirantForce.ForceKn;
                        return forcekN.DisplayValue;
                    }
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
