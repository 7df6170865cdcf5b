/*
 * Sample projects are written to disk in several formats, then opened through Host.Open,
 * KreaProjectProvider and XmlProjectCodec to check what comes back. One group of tests covers what
 * the provider lists and refuses: phases, missing results, 3D projects and missing or KRP files.
 * Another covers how files are handled: GZip content, the K3P upgrade written beside the old file,
 * XML round trips, enum aliases and branch ordering. Each test saves its files into its own
 * temporary folder and reads them back from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.DonneesInitiales;
using KreaV6Provider.Krea;
using KreaV6Provider.Tests.Helpers;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Xunit;
using HostPhasage = ScageBusinessLibrary.Phasage.Phasage;
using Phase = KReaBusinessLibraryV6.Phase;

namespace KreaV6Provider.Tests.Provider
{
    public class OpenProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder, and
        /// Dispose deletes it recursively with every project saved in it.
        /// </summary>
        private readonly string _dir = ProjectBuilder.TempFolder();

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void Provider_OpensAK6PAsTheHostDoes_AndListsItsPhases()
        {
            string path = ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "Sample.K6P"));

            KreaPhasageProvider provider = Host.Open(path);
            IList<IPhase> phases = provider.ExtractPhases(new HostPhasage(), out bool isDepth);

            Assert.False(isDepth);
            Assert.Equal(new[] { 1, 2, 3 }, phases.Select(p => p.Number));
            // Only the first word of each name is compared, so any words the provider adds after
            // the phase name are not checked here.
            Assert.Equal(new[] { "P1", "P2", "P3" }, phases.Select(p => p.Name.Split(' ')[0]));
            Assert.All(phases, p => Assert.Equal("KR1", p.PhaseSourceId));
            // No .K6R beside it: a phase has no results to read.
            Assert.Empty(provider.GetResults(phases[0], Length.FromMeters(1), out string error, out EnumLimitState state));
            Assert.Equal(EnumLimitState.Undefined, state);
            // The message is only required to contain the phase name, so its exact wording is left
            // unchecked in this test.
            Assert.Contains(phases[0].Name, error);

            // Combination rows that name a combination the table lacks are dropped on opening.
            Project broken = ProjectBuilder.Sample();
            // Combinations are switched on so that the row is read at all; it asks phase 1 for
            // combination 3.
            broken.ProjectOptions.CombinaisonsDeCharges.IsEnabled = true;
            broken.ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Add(new TableauPhasageRow { NumPhase = 1, CombinaisonsDemandees = { new Combinaison { Numero = 3, Nom = "C3" } } });
            phases = Host.Open(ProjectBuilder.Save(broken, Path.Combine(_dir, "Broken.K6P"))).ExtractPhases(new HostPhasage(), out _);
            // Every entry has combination -1, so the bad row adds no combination phase and leaves
            // the plain phases untouched.
            Assert.Equal(new[] { (1, -1), (2, -1), (3, -1) }, phases.Select(p => (p.Number, p.CombinaisonNumber)));
        }

        [Fact]
        public void Open_ReadsGZipAsXml_AndUpgradesAK3PIntoAK6PBesideIt()
        {
            // GZip: the file's stored path is its own, so the open does not rewrite it.
            string zipped = ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "Zipped.K6P"));
            // The plain XML is read first so the same file can be overwritten with its compressed
            // form.
            byte[] xml = File.ReadAllBytes(zipped);
            // The using block closes the GZip stream before loading, which writes the end of the
            // compressed data to the file.
            using (var gz = new GZipStream(File.Create(zipped), CompressionMode.Compress))
            {
                gz.Write(xml, 0, xml.Length);
            }

            Project fromZip = KreaProjectProvider.LoadsKreaProject(zipped);
            // Four phases are counted while the provider lists numbers 1 to 3, so this count
            // includes the initial phase.
            Assert.Equal(4, fromZip.PhasesCount);
            Assert.Equal(new[] { "Remblai", "Argile" }, fromZip.DonneesProjet1.CouchesSol.Select(s => s.Nom));
            // 0x1f is the first byte of every GZip stream, so the file is still compressed after
            // loading.
            Assert.Equal(0x1f, File.ReadAllBytes(zipped)[0]);

            // K3P: old surcharge and maximum pressure actions; a V3 section is given by its top level.
            Project old = ProjectBuilder.Sample();
            // Setting the only section's level to 0 puts it at the wall head, which K3P files read
            // as the section's top.
            old.DonneesProjet1.ProprietesEcran.Sections.Single().CoteSection.Value = 0;
            Phase p1 = old.DonneesProjet1.Phasage.Phases[1];
            // The old surcharge of 5 is added beside the 10 kPa phasing surcharge that the sample
            // already holds in phase 1.
            var caquot = new ActionSurchargeCaquot(p1);
            caquot.ValeurSurcharge.Value = 5;
            p1.Actions.Add(caquot);
            ProjectBuilder.AddAction<KReaBusinessLibraryV6.Actions.Obsoletes.ActionPressionMaximale>(p1, EnumActions.PressionMaximale, a => a.PressionMax.Value = 500);
            string k3p = ProjectBuilder.Save(old, Path.Combine(_dir, "Old.K3P"));

            // Opening the K3P still lists its three phases, and writes the upgraded Old.K6P as a
            // side effect.
            Assert.Equal(3, Host.Open(k3p).ExtractPhases(new HostPhasage(), out _).Count);
            string k6p = Path.Combine(_dir, "Old.K6P");
            Assert.True(File.Exists(k6p));
            Project upgraded = XmlProjectCodec.LoadFromFile(k6p);
            // References are relinked after the raw codec load so that ProjectFilePath and the
            // phase links can be checked.
            upgraded.UpdateReferencesAfterProjectLoad();
            Assert.Equal(k6p, upgraded.ProjectFilePath);
            // One surcharge on each side replaces the old one; the 10 kPa phasing surcharge stays.
            Assert.Equal(new[] { 10d, 5, 5 }, upgraded.DonneesProjet1.Phasage.Phases[1].Actions.OfType<ActionSurchargeCaquotPhasage>().Select(a => a.ValeurSurcharge.Value));
            Assert.DoesNotContain(upgraded.DonneesProjet1.Phasage.Phases[1].Actions, a => a is ActionSurchargeCaquot || a.TypeAction == EnumActions.PressionMaximale);
            // The maximum pressure of 500 becomes the limit pressure of every soil layer, and each
            // minimum thrust coefficient is set to 0.
            Assert.All(upgraded.DonneesProjet1.CouchesSol, s => Assert.Equal(500, s.PressionLimite.Value));
            Assert.All(upgraded.DonneesProjet1.CouchesSol, s => Assert.Equal(0, s.CoefficientPousseeMinimale.Value));
            // The single section (top 0, foot -12) now holds its bottom, the foot; the head is its old top.
            Assert.Equal(-12, upgraded.DonneesProjet1.ProprietesEcran.Sections.Single().CoteSection.Value);
            Assert.Equal(0, upgraded.DonneesProjet1.ProprietesEcran.CoteTeteEcran.Value);
            // The depth convention is switched so that levels are entered from the wall head.
            Assert.Equal(EnumTypeProjetCotesProfondeurs.TeteEcranEntree, upgraded.ProjectOptions.TypeProjetCotesProfondeurs);
        }

        [Fact]
        public void Open_RefusesAKrp_AndAMissingFileLeavesTheProviderWithoutProject()
        {
            string krp = ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "Old.KRP"));
            // A KRP file throws instead of giving an empty provider.
            Assert.Throws<NotSupportedException>(() => Host.Open(krp));

            // A project opened before must not stand in for the missing one.
            Host.Open(ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "Loaded.K6P")));
            KreaPhasageProvider provider = Host.Open(Path.Combine(_dir, "Missing.K6P"));
            var phase = new ScageBusinessLibrary.Phasage.Phase { Name = "P1", Number = 1 };

            // A missing file lists no phases, and both result calls fail the same way with an
            // Undefined limit state.
            Assert.Empty(provider.ExtractPhases(new HostPhasage(), out _));
            Assert.Empty(provider.GetResults(phase, Length.FromMeters(1), out string error, out EnumLimitState state));
            Assert.Equal(("Problem reading the results of phase P1 in the project file", EnumLimitState.Undefined), (error, state));
            Assert.Empty(provider.GetCircularResults(phase, Length.FromMeters(1), Length.FromMeters(0.5), out error, out state));
            Assert.Equal(("Problem reading the results of phase P1 in the project file", EnumLimitState.Undefined), (error, state));
        }

        [Fact]
        public void Provider_OpensA3DProjectWithItsArchive_ListsItsPhases_AndRefusesItsSections()
        {
            Project project = SampleResults.Prepare(ProjectBuilder.Sample());
            // The archive is built for 3 phases on one wall, so the phase listing below can still
            // be compared.
            project.ProjectOptions.TypeProjet = EnumTypeProjet.Ecran3D;
            K6RArchive archive = SampleResults.Archive(3, 1);
            for (int p = 1; p <= 3; p++) // the tie-back and the strut, in every phase
            {
                archive.SlsAnchors.AddRange(new[] { new K6RArchive.Anchor(p, 1, 1, 0, 0), new K6RArchive.Anchor(p, 2, 1, 0, 0) });
                archive.UlsAnchors.AddRange(new[] { new K6RArchive.Anchor(p, 1, 1, 0, 0), new K6RArchive.Anchor(p, 2, 1, 0, 0) });
            }

            KreaPhasageProvider provider = Host.Open(SampleResults.Save(project, archive, Path.Combine(_dir, "Fouille3D.K6P")));

            IList<IPhase> phases = provider.ExtractPhases(new HostPhasage(), out _);
            // Phases are still listed for a 3D project; only reading its sections is refused.
            Assert.Equal(new[] { 1, 2, 3 }, phases.Select(p => p.Number));
            Assert.Empty(provider.GetResults(phases[0], Length.FromMeters(1), out string error, out _));
            Assert.Equal("A 3D project can't be opened", error);
        }

        [Fact]
        public void Model_RoundTripsItsValuesAndEnumAliases()
        {
            string first = ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "First.K6P"));
            Project loaded = KreaProjectProvider.LoadsKreaProject(first);
            AssertSampleValues(loaded);
            // The 3D patches a soil redefinition names are saved with it.
            Guid patch = Guid.NewGuid();
            // The patch is added to the initial phase of the loaded project, so the second save
            // must also write the soil redefinition's GUID list.
            ProjectBuilder.AddAction<ActionRedefinitionCouchesSols3D>(loaded.DonneesProjet1.Phasage.InitialPhase, EnumActions.RedefinitionCouchesSols3D, a => a.PatchGuids.Add(patch));
            string second = Path.Combine(_dir, "Second.K6P");
            new XmlProjectCodec().Save(loaded, second);
            Project reloaded = KreaProjectProvider.LoadsKreaProject(second);
            AssertSampleValues(reloaded);
            Assert.Equal(new[] { patch }, reloaded.DonneesProjet1.Phasage.InitialPhase.Actions.OfType<ActionRedefinitionCouchesSols3D>().Single().PatchGuids);

            // Alias names are read as their value and written under the first name.
            string alias = Path.Combine(_dir, "Alias.K6P");
            // The trailing "<" in each pattern makes only exact element values match, so no longer
            // value that begins with the same text is changed.
            File.WriteAllText(alias, File.ReadAllText(first).Replace("<TypeProjet>SimpleEcran<", "<TypeProjet>MonoParoi<").Replace("<TypeProjetCotesProfondeurs>Cotes<", "<TypeProjetCotesProfondeurs>CotesNGF<"));
            Project fromAlias = XmlProjectCodec.LoadFromFile(alias);
            Assert.Equal(EnumTypeProjet.SimpleEcran, fromAlias.ProjectOptions.TypeProjet);
            // The alias file is saved again so its names are rewritten.
            new XmlProjectCodec().Save(fromAlias, alias);
            // The original file goes through the same load and save, so equal texts show that both
            // aliases were written under their first names.
            new XmlProjectCodec().Save(XmlProjectCodec.LoadFromFile(first), second);
            Assert.Equal(File.ReadAllText(second), File.ReadAllText(alias));
        }

        /// <summary>
        /// The phases are taken in branch order, so index 0 is the initial phase and indices 1 to 3
        /// are P1 to P3.
        /// </summary>
        private static void AssertSampleValues(Project p)
        {
            DonneesProjet d = p.DonneesProjet1;
            Assert.Equal(EnumTypeProjet.SimpleEcran, p.ProjectOptions.TypeProjet);
            Assert.Equal("Sample", p.ProjectOptions.TitreProjet);
            Assert.Equal(new[] { (0d, 30d, 0d, 18d), (-5, 25, 10, 20) }, d.CouchesSol.Select(s => (s.NiveauToitCouche.Value, s.AngleFrottement.Value, s.Cohesion.Value, s.PoidsVolumiqueHumide.Value)));
            Assert.Equal((0d, -12d, 150000d), (d.ProprietesEcran.CoteTeteEcran.Value, d.ProprietesEcran.CotePiedEcran.Value, d.ProprietesEcran.Sections.Single().ProduitInertieSection.Value));
            Assert.Equal(-3, d.NiveauPhreatique.Value);
            List<Phase> phases = d.Phasage.GetPhasesOrderedByBranchHierarchy();
            Assert.Equal(-3, phases[1].Actions.OfType<ActionExcavationEau>().Single().NiveauExcavation.Value);
            ActionSurchargeCaquotPhasage q = phases[1].Actions.OfType<ActionSurchargeCaquotPhasage>().Single();
            Assert.Equal((EnumCoteParoi.Droite, 10d), (q.CoteApplication, q.ValeurSurcharge.Value));
            ActionButon strut = phases[2].Actions.OfType<ActionButon>().Single();
            Assert.Equal((-1d, 50000d), (strut.NiveauApplication.Value, strut.Raideur.Value));
            Assert.Equal(-6, phases[2].Actions.OfType<ActionHydraulique>().Single().NiveauNappe.Value);
            ActionTirant tie = phases[3].Actions.OfType<ActionTirant>().Single();
            Assert.Equal((-4d, 150d, 20d, EnumActiverDesactiver.Activer), (tie.NiveauApplication.Value, tie.Precontrainte.Value, tie.Angle.Value, tie.TypeActivation));
            // These identity checks require the load to relink each action to its phase and each
            // phase to its predecessor, not just copy values.
            Assert.Same(phases[3], tie.ParentPhase);
            Assert.Same(phases[2], phases[3].PreviousPhase);
        }

        [Fact]
        public void Model_OrdersBranchesAndDoubleWallPhasesAfterOpening()
        {
            string path = ProjectBuilder.Save(ProjectBuilder.Sample(doubleWall: true, branches: true), Path.Combine(_dir, "Branches.K6P"));
            // The project type is rewritten as ParoiDouble before loading, and it is read back as
            // ParoiDouble below.
            File.WriteAllText(path, File.ReadAllText(path).Replace("<TypeProjet>DoubleEcran<", "<TypeProjet>ParoiDouble<"));
            Project p = KreaProjectProvider.LoadsKreaProject(path);

            // Both walls of the double-wall project must keep the same phase tree.
            foreach (DonneesProjet d in new[] { p.DonneesProjet1, p.DonneesProjet2 })
            {
                // List order P0 P1 P2 P3 P4 P5: P2 has two children (P3 opens branch A, P4 branch B), P5 follows P3.
                List<Phase> raw = d.Phasage.Phases;
                List<Phase> ordered = d.Phasage.GetPhasesOrderedByBranchHierarchy();
                // P5 follows P3 in branch A, so the depth-first order puts raw[5] before raw[4],
                // which opens branch B.
                Assert.Equal(new[] { raw[0], raw[1], raw[2], raw[3], raw[5], raw[4] }, ordered);
                Assert.Equal(new[] { "P0", "P1", "P2", "A-P1", "A-P2", "B-P1" }, ordered.Select(x => x.NomPhasePourOnglet));
                Assert.Equal(new[] { raw[3], raw[4] }, raw[2].GetChildren());
                // Called with no argument, the list ends with the phase itself; called with false,
                // as for raw[5], the phase is left out.
                Assert.Equal(new[] { raw[0], raw[1], raw[2], raw[4] }, raw[4].GetAllParentPhases());
                Assert.Equal(new[] { raw[0], raw[1], raw[2], raw[3] }, raw[5].GetAllParentPhases(false));
            }

            Assert.Equal(EnumTypeProjet.ParoiDouble, p.ProjectOptions.TypeProjet);
            // The provider is opened on wall 2 only, yet it reports a double wall.
            KreaPhasageProvider provider = Host.Open(path, EnumWallChoice.Wall2);
            Assert.True(provider.IsDoubleWall);
            // The five ordered phases after the initial one are numbered 1 to 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, provider.ExtractPhases(new HostPhasage(), out _).Select(x => x.Number));
        }
    }
}
