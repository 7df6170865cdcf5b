/*
 * Describes a saved print view: an Id, its type, the phase it belongs to, and one parameter object
 * per snapshot type. SnapshotFactory fills only the object that matches TypeSnapshot. ToString
 * resolves the phase from the active project's phasage, then appends localized labels and the
 * values of the matching parameters. Copy duplicates the snapshot, copying whichever parameter
 * objects are non-null.
 */
using System;
using System.Linq;
using System.Text;
using KReaBusinessLibraryV6.Actions.Enums;

namespace KReaBusinessLibraryV6.Snapshots
{
    public class Snapshot
    {
        /// <summary>
        /// SnapshotFactory sets this to one more than the highest Id already in the project's
        /// PrintSnapshots.
        /// </summary>
        public int Id { get; set; }
        public EnumSnapshotType TypeSnapshot { get; set; }
        public Guid PhaseId { get; set; }
        public IsoValuesSnapParameters IsoValuesSnapParameters { get; set; }
        public PlanViewSnapParameters PlanViewSnapParameters { get; set; }
        public SectionalResultsSnapParameters SectionalResultsSnapParameters { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // The phase is looked up from PhaseId on each call and its names are read without a
            // null check, so PhaseId must match a phase of the active project.
            var phase = ActionHelper.GetPhaseInPhasageByGUID(Project.ActiveProject.DonneesProjet1.Phasage, PhaseId);

            // The common prefix reads like "    3 - <type> - <tab name> - <phase name> : ", and
            // each case below appends to it.
            sb.Append("    ");
            sb.Append(Id);
            sb.Append(" - ");
            sb.Append(TypeSnapshot.LocalizedString());
            sb.Append(" - ");
            sb.Append(phase.NomPhasePourOnglet);
            sb.Append(" - ");
            sb.Append(phase.NomPhase);
            sb.Append(" : ");

            // Only the parameter object matching TypeSnapshot is read, so the other two may be
            // null.
            switch (TypeSnapshot)
            {
                case EnumSnapshotType.IsoValue:
                    // The ?? supplies a built-in label whenever the localizer returns null for the
                    // key.
                    sb.Append(Project.Localizer["SnapshotForm.Control.Resultats", Localization.LocalizedGroup.Controls] ?? "Résultats");
                    sb.Append(" : ");

                    // With no action set, the text becomes the localized Screen word plus
                    // ScreenNumber, e.g. "<Screen> 2".
                    if (IsoValuesSnapParameters.CurrentAction == null)
                    {
                        sb.Append($"{EnumScreenAction.Screen.LocalizedString()} {IsoValuesSnapParameters.ScreenNumber}");
                    }
                    else
                    {
                        sb.Append(IsoValuesSnapParameters.CurrentAction.GetLocalizedActionName());
                    }

                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");
                    // The result type is shown as name plus bracketed unit through
                    // ResultEnumExtensions.
                    sb.Append(IsoValuesSnapParameters.ResultType.GetLocalizedStringWithUnit());
                    break;
                    
                case EnumSnapshotType.PlanView:
                    sb.Append(Project.Localizer["SnapshotForm.Control.Coordonnee", Localization.LocalizedGroup.Controls] ?? "Coordonnée");
                    sb.Append(" : ");
                    // Z holds the level the factory wrapped as a DistanceCote value, so it prints
                    // with its unit.
                    sb.Append(PlanViewSnapParameters.Z.DisplayValueAndUnit);

                    // The action part, with its name and NumeroAction, appears only when an action
                    // was stored.
                    if (PlanViewSnapParameters.LierneAction != null)
                    {
                        sb.Append(" - ");
                        sb.Append(Project.Localizer["SnapshotForm.Control.Action", Localization.LocalizedGroup.Controls] ?? "Action");
                        sb.Append(" : ");
                        sb.Append(PlanViewSnapParameters.LierneAction.GetLocalizedActionName());
                        sb.Append(" ");
                        sb.Append(PlanViewSnapParameters.LierneAction.NumeroAction);
                    }

                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.FacteurEchelle", Localization.LocalizedGroup.Controls] ?? "Facteur d'échelle");
                    sb.Append(" : ");
                    sb.Append(PlanViewSnapParameters.FacteurEchelle.DisplayValueAndUnit);
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");
                    sb.Append(PlanViewSnapParameters.TypeGrandeur.GetLocalizedStringWithUnit());
                    break;
                    
                case EnumSnapshotType.SectionalResults:
                    sb.Append(Project.Localizer["SnapshotForm.Control.Coordonnee", Localization.LocalizedGroup.Controls] ?? "Coordonnée");
                    sb.Append(" : ");
                    // X and Y use plain double.ToString, so they follow the current culture's
                    // formatting and carry no unit, unlike Z in the PlanView case.
                    sb.Append(SectionalResultsSnapParameters.X.ToString());
                    sb.Append(" - ");
                    sb.Append(SectionalResultsSnapParameters.Y.ToString());
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Resultats", Localization.LocalizedGroup.Controls] ?? "Résultats");
                    sb.Append(" : ");
                    sb.Append(SectionalResultsSnapParameters.WallStrutResultsType.LocalizedString());
                    sb.Append(" - ");
                    sb.Append(Project.Localizer["SnapshotForm.Control.Grandeur", Localization.LocalizedGroup.Controls] ?? "Grandeur");
                    sb.Append(" : ");

                    // This is the same action-or-screen choice as the IsoValue case, reading
                    // CurrentScreen instead of ScreenNumber.
                    if (SectionalResultsSnapParameters.CurrentAction != null)
                    {
                        sb.Append(SectionalResultsSnapParameters.CurrentAction.GetLocalizedActionName());
                    }
                    else
                    {
                        sb.Append($"{EnumScreenAction.Screen.LocalizedString()} {SectionalResultsSnapParameters.CurrentScreen}");
                    }
                    break;
                    
                // A View3D snapshot adds nothing after the prefix, so its text ends with " : ".
                case EnumSnapshotType.View3D:
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// The null-conditional calls keep absent parameter objects null instead of creating empty
        /// ones.
        /// </summary>
        public Snapshot Copy()
        {
            return new Snapshot
            {
                Id = Id,
                PhaseId = PhaseId,
                TypeSnapshot = TypeSnapshot,
                IsoValuesSnapParameters = IsoValuesSnapParameters?.Copy(),
                PlanViewSnapParameters = PlanViewSnapParameters?.Copy(),
                SectionalResultsSnapParameters = SectionalResultsSnapParameters?.Copy()
            };
        }
    }
}
