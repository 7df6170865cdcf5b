/*
 * Creates Snapshot instances for the active project. Each public method first calls
 * CreateBaseSnapshot to get a new Id and the phase identifier. It then sets TypeSnapshot and fills
 * only the parameter object for that type, leaving the others null. The snapshot is returned
 * without being added to PrintSnapshots, so the next Id only changes once the caller adds it
 * there. Two calls made before adding give the same Id.
 */
using System.Linq;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Enums;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Resultats;
using static KReaBusinessLibraryV6.Resultats.LigneResultatsELS;
using KReaBusinessLibraryV6.Resultats.Services;

namespace KReaBusinessLibraryV6.Snapshots
{
    public static class SnapshotFactory
    {
        private static Snapshot CreateBaseSnapshot(Phase phase)
        {
            var snapshot = new Snapshot();
            // The Id starts at 1 for an empty list; otherwise it is the highest existing Id plus
            // one. For example, Ids 1, 2 and 5 give 6, and gaps are not reused.
            var val = 1;

            if (Project.ActiveProject.PrintSnapshots.Count > 0)
            {
                val = Project.ActiveProject.PrintSnapshots.Max(i => i.Id) + 1;
            }

            snapshot.Id = val;
            // Only the phase identifier is stored; Snapshot.ToString resolves it back to the
            // phase.
            snapshot.PhaseId = phase.Identifiant;

            return snapshot;
        }

        /// <summary>
        /// enumNumeroEcran becomes ScreenNumber. CurrentAction is not assigned here.
        /// </summary>
        public static Snapshot CreateIsoValuesSnapshot(Phase phase, int enumNumeroEcran, EnumTypeResultIso enumTypeResultIso)
        {
            var snapshot = CreateBaseSnapshot(phase);

            snapshot.TypeSnapshot = EnumSnapshotType.IsoValue;
            snapshot.IsoValuesSnapParameters = new IsoValuesSnapParameters();
            snapshot.IsoValuesSnapParameters.ScreenNumber = enumNumeroEcran;
            snapshot.IsoValuesSnapParameters.ResultType = enumTypeResultIso;

            return snapshot;
        }

        public static Snapshot CreatePlanViewSnapshot(Phase phase, double niveau, EnumSubResults3D typeGrandeur,
            Data facteurEchelle, 
            KReaAction action)
        {
            var snapshot = CreateBaseSnapshot(phase);

            snapshot.TypeSnapshot = EnumSnapshotType.PlanView;

            snapshot.PlanViewSnapParameters = new PlanViewSnapParameters();
            snapshot.PlanViewSnapParameters.TypeGrandeur = typeGrandeur;
            snapshot.PlanViewSnapParameters.FacteurEchelle = facteurEchelle;
            // The raw level is wrapped into a DistanceCote Data named "z", so the summary can
            // print it with DisplayValueAndUnit.
            snapshot.PlanViewSnapParameters.Z = DataHelper.GetInitializedData(null, "z", niveau, EnumDataType.DistanceCote);
            // action may be null, in which case the summary leaves out the action part.
            snapshot.PlanViewSnapParameters.LierneAction = action;

            return snapshot;
        }
        /// <summary>
        /// coordinates is split into X and Y. Both the action and the screen number are stored, and
        /// the summary shows the action whenever it is non-null.
        /// </summary>
        public static Snapshot CreateSectionalResultsSnapshot(Phase phase, CoordinatesKey coordinates,
            EnumWallStrutResultsType enumWallStrutResultsType,
            KReaAction action,
            int ecran, EnumMomentEffortDeVoute enumMomentEffortDeVoute, EnumEffortTranchantEffortNormal effortNormal,
            EnumPressionTerreEau pression, bool pressionLimite)
        {
            var snapshot = CreateBaseSnapshot(phase);

            snapshot.TypeSnapshot = EnumSnapshotType.SectionalResults;

            snapshot.SectionalResultsSnapParameters = new SectionalResultsSnapParameters();
            snapshot.SectionalResultsSnapParameters.X = coordinates.X;
            snapshot.SectionalResultsSnapParameters.Y = coordinates.Y;
            snapshot.SectionalResultsSnapParameters.WallStrutResultsType = enumWallStrutResultsType;
            snapshot.SectionalResultsSnapParameters.CurrentAction = action;
            snapshot.SectionalResultsSnapParameters.CurrentScreen = ecran;
            snapshot.SectionalResultsSnapParameters.Moment = enumMomentEffortDeVoute;
            snapshot.SectionalResultsSnapParameters.Effort = effortNormal;
            snapshot.SectionalResultsSnapParameters.PressionTerreEau = pression;
            snapshot.SectionalResultsSnapParameters.PressionsLimitesSols = pressionLimite;

            return snapshot;
        }
    }
}
