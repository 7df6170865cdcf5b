/*
 * Represents a raft as a 3D slab action that turns on tensile working when created in a phase, and
 * extends the slab checks. The extra check requires the slab underside to sit at or below the
 * left-side soil top at every structure wall, and reports an error when those soil levels differ
 * between walls.
 */
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ActionRadier3D : ActionDalle3D, IPlateAction
    {
        public int SolBase => 1;

        public ActionRadier3D()
        {
            this.TypeAction = EnumActions.ActionRadier3D;
        }

        public ActionRadier3D(Phase parentPhase)
            : base(parentPhase)
        {
            this.TypeAction = EnumActions.ActionRadier3D;
            TravailTraction = true;
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Runs the slab checks first and ignores their return value, because any errors they add
        /// are still reflected by HasError at the end.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            if (TypeActivation == EnumActiverDesactiver.Activer && !DataHelper.IsNullOrVoid(NiveauBaseDalle) && !DataHelper.IsNullOrVoid(Epaisseur))
            {
                // The underside is the base level minus half the thickness; for example base 10
                // and thickness 0.6 give 9.7. The Data is built from NiveauBaseDalle and only its
                // Value is then replaced.
                Data niveauInfDalle = new Data(NiveauBaseDalle) { Value = NiveauBaseDalle.Value - Epaisseur.Value / 2 };
                EnumTypeProjetCotesProfondeurs typeProjetCotesProfondeurs = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs;
                List<WallStructure> structureWalls = ActionHelper.GetStructureWalls(this);
                List<double> solToits = structureWalls.Select(w => ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase, true, true, false, w.Number).Value).Distinct().ToList();
                // Differing soil-top levels across walls are reported as non-uniform soil, but the
                // per-wall level check below still runs.
                if (solToits.Count > 1)
                    AddError(null, "DallePanel3D.SolNonUniforme");

                foreach (WallStructure wall in structureWalls)
                {
                    bool niveauRadierSol = SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase, true, true, false, wall.Number), niveauInfDalle, typeProjetCotesProfondeurs);
                    if (!niveauRadierSol)
                    {
                        AddError(NiveauBaseDalle, "ActionRadier.HorsSol");
                        // One HorsSol error is enough, so the loop stops at the first wall whose
                        // soil top fails the comparison.
                        break;
                    }
                }
            }
            return !HasError;
        }

    }
}
