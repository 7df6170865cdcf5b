using System;
using System.IO;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using KreaV6Provider.Krea;
using Xunit;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Builds retaining-wall projects in code through the library's own API, as the program does,
    /// with <see cref="XmlProjectCodec"/> as their codec. Levels are elevations in
    /// metres: wall head 0, foot -12; soils "Remblai" from 0 and "Argile" from -5; water table -3.
    /// </summary>
    public static class ProjectBuilder
    {
        /// <summary>
        /// A new project with its soils, wall (one section), water table and initial phase. A
        /// double wall is made as the program does: wall 1 first, then the double-wall options,
        /// wall 2's data (same soils and wall) and its phasing copied from wall 1.
        /// </summary>
        public static Project NewProject(bool doubleWall = false)
        {
            var project = new Project(new ProjectOptionsSimpleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.English) { TitreProjet = "Sample" }, new XmlProjectCodec());
            FillWall(project.DonneesProjet1);
            project.InitSource();
            if (doubleWall)
            {
                var options = new ProjectOptionsDoubleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.English) { TitreProjet = "Sample" };
                options.DistanceEntreEcrans.Value = 10;
                project.ProjectOptions = options;
                project.DonneesProjet2 = new DonneesProjet(project);
                FillWall(project.DonneesProjet2);
                project.InitPhasageEcran2FromEcran1();
                project.UpdateBranchInfos();
            }

            return project;
        }

        /// <summary>Creates an action through <see cref="ActionFactory"/> in <paramref name="phase"/>, lets <paramref name="set"/> fill it and adds it to the phase.</summary>
        public static T AddAction<T>(Phase phase, EnumActions type, Action<T> set = null) where T : KReaAction
        {
            var action = (T)ActionFactory.CreateAction(type, phase);
            set?.Invoke(action);
            phase.Actions.Add(action);
            return action;
        }

        /// <summary>
        /// The sample project: P1 excavation to -3 on the left and a 10 kPa surcharge on the right at 0;
        /// P2 strut at -1, water lowered to -6 on the left, excavation to -6; P3 tie-back at -4, excavation to -9.
        /// With <paramref name="branches"/>, P4 is a second child of P2 (excavation to -8) and P5 a child of P3,
        /// so the branch order (P0 P1 P2 P3 P5 P4) differs from the list order. Only wall 1 gets actions.
        /// </summary>
        public static Project Sample(bool doubleWall = false, bool branches = false)
        {
            Project project = NewProject(doubleWall);
            Phase p1 = project.AddNewPhase();
            AddAction<ActionExcavationEau>(p1, EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -3; });
            AddAction<ActionSurchargeCaquotPhasage>(p1, EnumActions.SurchargeCaquotPhasage, a => { a.CoteApplication = EnumCoteParoi.Droite; a.NiveauApplication.Value = 0; a.ValeurSurcharge.Value = 10; });

            Phase p2 = project.AddNewPhase(p1);
            AddAction<ActionButon>(p2, EnumActions.Buton, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauApplication.Value = -1; a.Raideur.Value = 50000; a.Angle.Value = 0; a.Precontrainte.Value = 0; });
            AddAction<ActionHydraulique>(p2, EnumActions.ActionHydraulique, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauNappe.Value = -6; });
            AddAction<ActionExcavationEau>(p2, EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -6; });

            Phase p3 = project.AddNewPhase(p2);
            AddAction<ActionTirant>(p3, EnumActions.Tirant, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauApplication.Value = -4; a.Precontrainte.Value = 150; a.Angle.Value = 20; a.Raideur.Value = 20000; });
            AddAction<ActionExcavationEau>(p3, EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -9; });

            if (branches)
            {
                Phase p4 = project.AddNewPhase(p2);
                AddAction<ActionExcavationEau>(p4, EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -8; });
                project.AddNewPhase(p3);
            }

            return project;
        }

        /// <summary>Saves the project to <paramref name="path"/>, which becomes its ProjectFilePath, and returns the path.</summary>
        public static string Save(Project project, string path)
        {
            project.ProjectFilePath = path;
            Assert.True(project.Save());
            return path;
        }

        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "krea-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void FillWall(DonneesProjet data)
        {
            // zt, γ, γd, φ, c, dc, δp/φ, δa/φ, k0, kd, kr, kaγ, kpγ, kac, kpc, kh, dkh, ka,min, pmax
            data.AddSoil(new Soil(0, 18, 10, 30, 0, 0, -0.66, 0.66, 0.5, 0.5, 1, 0.3, 5, 0, 0, 20000, 0, 0.1, 10000) { Nom = "Remblai" });
            data.AddSoil(new Soil(-5, 20, 10, 25, 10, 0, -0.66, 0.66, 0.58, 0.58, 1, 0.36, 3.5, 1.2, 3.7, 30000, 0, 0.1, 10000) { Nom = "Argile" });
            data.ProprietesEcran.CoteTeteEcran.Value = 0;
            data.ProprietesEcran.CotePiedEcran.Value = -12;
            var section = new SectionEcran();
            section.CoteSection.Value = -12; // a section's level is its bottom: the wall foot
            section.ProduitInertieSection.Value = 150000;
            section.PoidsSurfaciqueSection.Value = 15;
            data.ProprietesEcran.Sections.Add(section);
            data.NiveauPhreatique.Value = -3;
        }
    }
}
