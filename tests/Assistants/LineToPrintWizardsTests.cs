/*
 * Checks the print lines the assistants produce. By reflection, it checks that every concrete line
 * type declares only columns it really has as properties. End to end, it gives a soil, a wall
 * section and an anchor action their assistants, saves and reopens the project through the
 * provider, and expects one line per coefficient with worked values. The chart reader used for
 * soils is a fake that throws, so any soil line that consulted the chart would fail the test.
 */
using System;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Printing;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using KreaV6Provider.Tests.Helpers;
using Xunit;

namespace KreaV6Provider.Tests.Assistants
{
    public class LineToPrintWizardsTests : KeyLocalizedTests
    {
        private sealed class NoChart : IKeriselAbsiReader
        {
            /// <summary>
            /// Throws on any call, since none of the soil assistants set up here reads the chart.
            /// </summary>
            public EnumTypeResultatKerisel GetData(AssistantKeriselAbsi.EnumTypeMilieu m, double a, double b, double c, double d, out Data result) => throw new InvalidOperationException();
        }

        [Fact]
        public void EveryLineType_ListsOnlyColumnsItHas()
        {
            // Every non-abstract subclass in the library's assembly; the lower bound catches a
            // search that finds too few types.
            var types = typeof(LineToPrintWizard).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(LineToPrintWizard)) && !t.IsAbstract).ToList();
            Assert.True(types.Count >= 14);
            foreach (var type in types)
            {
                // The single generic method definition on LineToPrintWizard, built for each type
                // and invoked as static with no arguments, returns that type's column list. Each
                // column's Property must name a public property of the type.
                var columns = (System.Collections.Generic.List<KReaBusinessLibraryV6.Printing.PropertiesToDisplay.IPropertiesToDisplay>)typeof(LineToPrintWizard)
                    .GetMethods().Single(m => m.IsGenericMethodDefinition).MakeGenericMethod(type).Invoke(null, null);
                Assert.All(columns, c => Assert.True(type.GetProperty(c.Property) != null, type.Name + "." + c.Property));
            }
        }

        [Fact]
        public void Project_GathersTheLinesOfItsSoilWallAndAnchorAssistants()
        {
            Project project = ProjectBuilder.NewProject();
            DonneesProjet data = project.DonneesProjet1;
            Soil remblai = data.CouchesSol.Single(s => s.Nom == "Remblai");
            remblai.AssistantCoefficientPousseeTerreRepos = new AssistantCoefficientPousseeTerresRepos(new Data("φ", 30, EnumDataType.Angle));
            remblai.AssistantKayKpy.AssistantRankine.AngleFrottement.Value = 30;
            remblai.AssistantKayKpy.AssistantRankine.InclinaisonTalus.Value = 0;
            remblai.AssistantKayKpy.SelectedAssistantKa = AssistantKayKpy.EnumAssistantKayKpy.Rankine;
            remblai.AssistantKacKpc = new AssistantKacKpc(new Data("φ'", 30, EnumDataType.Angle), new Data("δa/φ", 0, EnumDataType.SansUnite), new Data("δp/φ", 0, EnumDataType.SansUnite));
            // Chadeisson is built from the soil, so it starts from Remblai's φ and c.
            remblai.AssistantCoefficientReaction = new AssistantCoefficientReaction(remblai) { AssistantSelectionne = AssistantCoefficientReaction.EnumAssistantCoefficientReaction.Chadeisson };

            var continue_ = new AssistantParoiContinue();
            continue_.ModuleYoung.Value = 3e7;
            continue_.EpaisseurEcran.Value = 0.6;
            // The continuous wall gives EI = 3e7 · 0.6³ / 12 = 540000, the value expected on the
            // wall line.
            data.ProprietesEcran.Sections[0].AssistantParoi.UpdateFromAssistant(continue_);
            Phase phase = project.AddNewPhase();
            var ancrage = new AssistantAncrageLiaison();
            ancrage.ModuleYoung.Value = 2.1e8;
            ancrage.AireSection.Value = 0.01;
            ancrage.LongueurUtile.Value = 10;
            ancrage.EspacementPieux.Value = 3;
            // The action's number is kept to match the anchor line's Numero cell; K = 2.1e8 · 0.01
            // / (10 · 3) = 70000.
            int numero = ProjectBuilder.AddAction<ActionAncrageLiaison>(phase, EnumActions.AncrageLiaison, a => a.AssistantAncrageLiaison = ancrage).NumeroAction;

            // Saved and opened again, as the provider opens a project: the assistants come back.
            string dir = ProjectBuilder.TempFolder();
            try
            {
                project = KreaV6Provider.Krea.KreaProjectProvider.LoadsKreaProject(ProjectBuilder.Save(project, System.IO.Path.Combine(dir, "Assistants.K6P")));
            }
            finally
            {
                System.IO.Directory.Delete(dir, true);
                // In finally, so the temporary folder is removed and the shared Project.Localizer
                // is set back to the key localizer even if loading throws; later assertions
                // compare message keys.
                Project.Localizer = new KeyLocalizer();
            }
            data = project.DonneesProjet1;
            var soilLines = data.GetAllLinesToPrintWizard(LineToPrintType.Sols, new NoChart()).Select(PrintedLine.Cells).ToList();
            Assert.Equal(5, soilLines.Count); // k0, ka (Rankine), kac, kpc, kh (Chadeisson, φ = 30°, c = 0); Argile has none
            Assert.All(soilLines, c => Assert.Equal(("KReaPrintAssistantsTab.SolInitial", "Remblai"), ((string)c["Action"], (string)c["NomCouche"])));
            // Each line keeps its value in a different column: K0 for at-rest, Kh for subgrade
            // reaction, Valeur otherwise. 0.5 is 1 − sin 30°, 1/3 is tan²30°, and the cohesion
            // pair is 2√(1/3) and 2√3 with zero obliquity.
            Assert.Equal(new[] { 0.5, 1 / 3.0, 2 / Math.Sqrt(3), 2 * Math.Sqrt(3), 27143 }.Select(v => Math.Round(v, 6)),
                soilLines.Select(c => Math.Round(c.Value(c.ContainsKey("K0") ? "K0" : c.ContainsKey("Kh") ? "Kh" : "Valeur"), 6)));

            // Wall and anchor lines need no chart, so null is passed as the reader.
            var wallLine = PrintedLine.Cells(data.GetAllLinesToPrintWizard(LineToPrintType.Ecran, null).Single());
            Assert.Equal(("KReaPrintAssistantsTab.EcranInitial", 540000.0), ((string)wallLine["Action"], Math.Round(wallLine.Value("EI"), 6)));

            var anchorLine = PrintedLine.Cells(data.GetAllLinesToPrintWizard(LineToPrintType.Ancrages, null).Single());
            Assert.Equal((numero.ToString(), 70000.0), ((string)anchorLine["Numero"], Math.Round(anchorLine.Value("K"), 6)));
        }
    }
}
