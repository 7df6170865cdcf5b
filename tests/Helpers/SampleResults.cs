using System.Collections.Generic;
using System.IO;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Results archives that match a project built by <see cref="ProjectBuilder"/>: every phase and
    /// wall gets lines at the levels 0, -3, -6, -9 and -12 whose values tell phase, wall and level apart.
    /// </summary>
    public static class SampleResults
    {
        /// <summary>Calculation time written to file.time and to the project's LastCalculation.</summary>
        private const string Time = "2024-05-14 10:00:00";

        /// <summary>Levels of the lines of every block.</summary>
        public static readonly double[] Levels = { 0, -3, -6, -9, -12 };

        /// <summary>SLS moment of line i (all negative): -(100 w + 10 p + i).</summary>
        public static double SlsM(int p, int w, int i) => -(100 * w + 10 * p + i);

        /// <summary>ULS design moment of line i (all positive): 1000 w + 10 p + i.</summary>
        public static double UlsM(int p, int w, int i) => 1000 * w + 10 * p + i;

        /// <summary>MISS design moment of line i, for a MEL phase with SSIM results: 5000 w + 10 p + i.</summary>
        public static double MissM(int p, int w, int i) => 5000 * w + 10 * p + i;

        /// <summary>
        /// An archive with <paramref name="phases"/> phases (the project's phases after the initial
        /// one, plus any combination phases) on <paramref name="walls"/> walls. Shear is 10 p + i
        /// (SLS) and 20 p + i (ULS), normal force -(p + i) and -(2 p + i); the characteristic values of
        /// the ULS lines are the SLS ones; file.info gives 3 iterations a phase.
        /// </summary>
        public static K6RArchive Archive(int phases, int walls)
        {
            var archive = new K6RArchive { CalculationTime = Time };
            for (int p = 1; p <= phases; p++)
            {
                for (int w = 1; w <= walls; w++)
                {
                    K6RArchive.Block b = archive.At(p, w);
                    for (int i = 0; i < Levels.Length; i++)
                    {
                        var sls = new K6RArchive.SlsLine(Levels[i], SlsM(p, w, i), 10 * p + i, -(p + i));
                        b.Sls.Add(sls);
                        b.Uls.Add(new K6RArchive.UlsLine(Levels[i], UlsM(p, w, i), 20 * p + i, -(2 * p + i)) { Characteristic = sls });
                    }

                    b.SlsSynthesis = new double[] { 1, 2, 3, 4, 2, 5 };
                    b.UlsSynthesis = new double[] { 1, 2, 3, 4, 2, 5 };
                }

                archive.Infos.Add(new[] { 1, p, 3 });
                archive.Infos.Add(new[] { 2, p, 3 });
            }

            return archive;
        }

        /// <summary>
        /// Makes a built project ready for a calculation as the program leaves it: ULS checks on and
        /// each phase's automatic actions updated (a MEL action for a cantilever phase, Kranz options
        /// and no cantilever flag for an anchored one).
        /// </summary>
        public static Project Prepare(Project project)
        {
            project.ProjectOptions.EffectuerVerificationsELU = true;
            foreach (DonneesProjet d in new[] { project.DonneesProjet1, project.DonneesProjet2 }.Where(d => d != null))
            {
                d.Phasage.Phases.ForEach(p => p.UpdateActionsAutomatiques());
            }

            return project;
        }

        /// <summary>
        /// The prepared branched sample on two walls (ordered P0 P1 P2 P3 P5 P4, P5 being the last
        /// item of the list) with every kind of anchor: wall 1 has the strut (P2) and tie-back (P3) of
        /// the sample plus, in P3, a waler, a fixity, a surface support, a link and a slab; wall 2 has
        /// its own strut in P2. On wall 1, P1 is an accidental cantilever (MEL) phase showing SSIM
        /// results and P5 a seismic phase. Combinations: P1 requests C1, P2 C2, P3 C1 and C2, P5 C2
        /// and P4 C1, which the calculation numbers 6 to 11 in that order.
        /// </summary>
        public static Project Full()
        {
            Project project = Prepare(ProjectBuilder.Sample(doubleWall: true, branches: true));
            List<Phase> wall1 = project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            foreach (EnumActions type in new[] { EnumActions.Lierne, EnumActions.Encastrement, EnumActions.AppuiSurfacique, EnumActions.AncrageLiaison, EnumActions.Dalle })
            {
                ProjectBuilder.AddAction<KReaAction>(wall1[3], type);
            }

            ProjectBuilder.AddAction<ActionButon>(project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[2], EnumActions.Buton, a => a.NiveauApplication.Value = -2);
            Prepare(project);
            wall1[1].GetActionMEL().ShowSSIMResults = true;
            wall1[1].IsAccidental = true;
            wall1[4].EstDynamique = true;
            Combine(project, new[] { 1 }, new[] { 2 }, new[] { 1, 2 }, new[] { 2 }, new[] { 1 });
            return project;
        }

        /// <summary>The binary archive of <see cref="Full"/>: 11 phases on 2 walls, MISS lines for P1 of wall 1, and one record a phase for each of its 8 anchors.</summary>
        public static K6RArchive FullArchive()
        {
            K6RArchive archive = Archive(11, 2);
            archive.At(1).Miss = Levels.Select((z, i) => new K6RArchive.UlsLine(z, MissM(1, 1, i), 50 + i, -(5 + i))).ToList(); // ok062 for P1, MEL with SSIM results
            // ProjectAnchorData order: type, 1-based index in that type's list (struts: wall 1's then wall 2's).
            (int Type, int Index)[] anchors = { (1, 1), (2, 1), (2, 2), (3, 1), (4, 1), (5, 1), (6, 1), (7, 1) };
            for (int p = 1; p <= 11; p++)
            {
                for (int k = 0; k < anchors.Length; k++)
                {
                    archive.SlsAnchors.Add(new K6RArchive.Anchor(p, anchors[k].Type, anchors[k].Index, 100 * k + p, 10 * k + p));
                    archive.UlsAnchors.Add(new K6RArchive.Anchor(p, anchors[k].Type, anchors[k].Index, 1000 * k + p, 10 * k + p));
                }
            }

            return archive;
        }

        /// <summary>Turns combinations C1, C2 on; row i lists the combinations phase i + 1 requests.</summary>
        private static void Combine(Project project, params int[][] requested)
        {
            TableauCombinaisons table = project.ProjectOptions.CombinaisonsDeCharges;
            table.IsEnabled = true;
            table.Combinaisons = new List<Combinaison> { new Combinaison { Numero = 1, Nom = "C1" }, new Combinaison { Numero = 2, Nom = "C2" } };
            table.PhasageCombinaisons = requested.Select((r, i) => new TableauPhasageRow { NumPhase = i + 1, CombinaisonsDemandees = table.Combinaisons.Where(c => r.Contains(c.Numero)).ToList() }).ToList();
        }

        /// <summary>Saves <see cref="Full"/> as Full.K6P in <paramref name="dir"/>, with <paramref name="archive"/> (<see cref="FullArchive"/> when none is given) beside it.</summary>
        public static string SaveFull(string dir, K6RArchive archive = null, bool binary = true) => Save(Full(), archive ?? FullArchive(), Path.Combine(dir, "Full.K6P"), binary);

        /// <summary>Saves the project as <paramref name="path"/> with its LastCalculation set to <see cref="Time"/>, and the archive beside it.</summary>
        public static string Save(Project project, K6RArchive archive, string path, bool binary = true)
        {
            project.LastCalculation = Time;
            ProjectBuilder.Save(project, path);
            archive.Save(Path.ChangeExtension(path, ".K6R"), binary);
            return path;
        }
    }
}
