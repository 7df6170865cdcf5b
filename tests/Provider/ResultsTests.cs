using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using KreaV6Provider.Krea;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using static KreaV6Provider.Tests.Helpers.SampleResults;

namespace KreaV6Provider.Tests.Provider
{
    public class ResultsTests : IDisposable
    {
        private readonly string _dir = ProjectBuilder.TempFolder();

        public void Dispose() => Directory.Delete(_dir, true);

        private Project Load(K6RArchive archive, bool binary, Project project = null)
        {
            return KreaProjectProvider.LoadsKreaProject(Save(project ?? Full(), archive, Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".K6P"), binary));
        }

        private static List<Phase> Wall(DonneesProjet d) => d.Phasage.GetPhasesOrderedByBranchHierarchy();

        /// <summary>Anchor results as (action type, force, moment, formatter).</summary>
        private static IEnumerable<(EnumActions, double?, double, string)> Anchors<T>(Resultats<T> r) where T : LigneResultatsELS, new()
        {
            return r.ResultatsEffortsAncrages.Select(a => (a.Key.TypeAction, a.Value.Effort?.Value, a.Value.Moment.Value, a.Value.Formater.GetType().Name));
        }

        [Fact]
        public void Decoder_LoadsABinaryArchive_LinesAnchorsByTypeConvergenceAndEnvelopes()
        {
            K6RArchive archive = FullArchive();
            archive.At(1).MelD[3] = 4.5;        // minimal embedment of P1 (MEL, method D succeeded: flags 0)
            archive.At(2).MissSynthesis[0] = 80; // passive resultant mobilised on the left, P2's passive side
            archive.At(2).Kranz.Add(Enumerable.Range(1, 20).Select(v => (double)v).ToArray());
            archive.Infos[2] = new[] { 1, 2, 100 }; // P2 reaches NbIterationParPhase (100)
            Project p = Load(archive, true);
            List<Phase> w1 = Wall(p.DonneesProjet1), w2 = Wall(p.DonneesProjet2);

            // P1 (MEL) takes its MISS values from ok062 by level; P2 (MISS) its characteristic values from ok021.
            var mel = Assert.IsType<ResultatsELUMEL>(w1[1].ResultatsELU);
            Assert.Equal((true, 4.5), (mel.VerifDefButMEL.MethodeDReussie, mel.VerifDefButMEL.FicheMinimale.Value));
            Assert.Equal(Levels.Select((z, i) => (z, UlsM(1, 1, i), MissM(1, 1, i))), mel.LignesResultats.Select(l => (l.Niveau.Value, l.ValeurCalculMomentFlechissant.Value, l.MMiss.Value)));
            var miss = Assert.IsType<ResultatsELUMISS>(w1[2].ResultatsELU);
            Assert.Equal(Levels.Select((z, i) => (UlsM(2, 1, i), SlsM(2, 1, i))), miss.LignesResultats.Select(l => (l.ValeurCalculMomentFlechissant.Value, l.ValeurCaracteristiqueMomentFlechissant.Value)));
            Assert.Equal(80, miss.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value);
            Assert.Equal(20, miss.VerifBilanKranz.LignesVerifBilanKranz.Single().ValeurCalculEffortAncrageReference.Value);
            Assert.Equal(Levels.Select((z, i) => SlsM(3, 2, i)), w2[3].ResultatsELS.LignesResultats.Select(l => l.ValeurCaracteristiqueMomentFlechissant.Value));

            // Anchor k of the archive carries force 100 k + p (SLS) or 1000 k + p (ULS) and moment 10 k + p;
            // a fixity has no force, links and slabs go to both walls, wall 2's strut to wall 2 only.
            Assert.Equal(new (EnumActions, double?, double, string)[]
            {
                (EnumActions.Tirant, 3, 3, "ForceAnchorFormater"), (EnumActions.Buton, 103, 13, "ForceAnchorFormater"),
                (EnumActions.Lierne, 303, 33, "OrthoradialAnchorFormater"), (EnumActions.AncrageLiaison, 403, 43, "ForceAndMomentAnchorFormater"),
                (EnumActions.Encastrement, null, 53, "MomentAnchorFormater"), (EnumActions.AppuiSurfacique, 603, 63, "ForceAnchorFormater"),
                (EnumActions.Dalle, 703, 73, "ForceAndMomentAnchorFormater"),
            }, Anchors(w1[3].ResultatsELS));
            Assert.Equal(new (EnumActions, double?, double)[] { (EnumActions.Buton, 2003, 23), (EnumActions.AncrageLiaison, 4003, 43), (EnumActions.Dalle, 7003, 73) },
                Anchors(w2[3].ResultatsELU).Select(a => (a.Item1, a.Item2, a.Item3)));

            // Convergence: P2's count reaches the limit, so P2 and every later phase failed, on both walls.
            Assert.False(p.Converge);
            Assert.Equal(new[] { true, false, false, false, false }, w1.Skip(1).Select(ph => ph.ResultatsELS.AConverge));
            Assert.Equal((100, false, false), (w2[2].ResultatsELS.NbIterations, w2[2].ResultatsELS.AConverge, w1[2].ResultatsELU.AConverge));

            // Envelopes, one per branch from P1 to its leaf: B ends at P4 (ordered 5), A at P5 (ordered 4).
            Assert.Equal(new[] { (1, 5), (1, 4) }, p.DonneesProjet1.Phasage.ResultatsEnveloppesELS.Select(e => (e.PhaseDebut.IndexInOrderedPhaseList, e.PhaseFin.IndexInOrderedPhaseList)));
            Assert.Equal(SlsM(5, 1, 4), p.DonneesProjet1.Phasage.ResultatsEnveloppesELS[0].GlobalValeurCaracteristiqueMomentFlechissantMin.Value);
            Assert.Equal(UlsM(5, 2, 4), p.DonneesProjet2.Phasage.ResultatsEnveloppesELU[0].GlobalValeurCalculMomentFlechissantMax.Value);
        }

        [Fact]
        public void Decoder_LoadsATextArchive_AndSkipsRowsTooShortForAKranzSituation()
        {
            K6RArchive archive = FullArchive();
            archive.At(1).MelD[3] = 4.5;
            archive.At(2).MissSynthesis[0] = 80;
            // A Kranz situation of P2 (23 values), then a row one value short of one.
            archive.RawText["file.okz01"] = new[] { "2 1 1 " + string.Join(" ", Enumerable.Range(1, 20)), "2 1 1 " + string.Join(" ", Enumerable.Range(1, 19)) };
            Project p = Load(archive, false);
            List<Phase> w1 = Wall(p.DonneesProjet1), w2 = Wall(p.DonneesProjet2);

            Assert.True(p.HasEluResults);
            Assert.Equal(Levels.Select((z, i) => (z, SlsM(4, 2, i))), w2[4].ResultatsELS.LignesResultats.Select(l => (l.Niveau.Value, l.ValeurCaracteristiqueMomentFlechissant.Value)));
            Assert.Equal(4.5, ((ResultatsELUMEL)w1[1].ResultatsELU).VerifDefButMEL.FicheMinimale.Value);
            // ULS lines: P1 (MEL, method D succeeded) from ok082, not ok062's MISS rows; P2 (MISS) from ok062, characteristic values from ok021.
            Assert.Equal(Levels.Select((z, i) => (z, UlsM(1, 1, i))), w1[1].ResultatsELU.LignesResultats.Select(l => (l.Niveau.Value, l.ValeurCalculMomentFlechissant.Value)));
            Assert.Equal(Levels.Select((z, i) => (UlsM(2, 2, i), SlsM(2, 2, i))), w2[2].ResultatsELU.LignesResultats.Select(l => (l.ValeurCalculMomentFlechissant.Value, l.ValeurCaracteristiqueMomentFlechissant.Value)));
            var miss = (ResultatsELUMISS)w1[2].ResultatsELU;
            Assert.Equal(80, miss.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value);
            Assert.Equal((1, 20d), (miss.VerifBilanKranz.LignesVerifBilanKranz.Single().Situation, miss.VerifBilanKranz.LignesVerifBilanKranz.Single().ValeurCalculEffortAncrageReference.Value));
            // Text anchor rows: links and slabs reach wall 2 in both limit states.
            Assert.Equal(7, w1[3].ResultatsELU.ResultatsEffortsAncrages.Count);
            Assert.Equal(new[] { EnumActions.Buton, EnumActions.AncrageLiaison, EnumActions.Dalle }, Anchors(w2[3].ResultatsELS).Select(a => a.Item1).ToArray());
            Assert.Equal(new (EnumActions, double?)[] { (EnumActions.Buton, 2003), (EnumActions.AncrageLiaison, 4003), (EnumActions.Dalle, 7003) }, Anchors(w2[3].ResultatsELU).Select(a => (a.Item1, a.Item2)));
        }

        [Fact]
        public void Decoder_ClearsTheResults_WhenTheArchiveIsFromAnotherCalculation()
        {
            Project p = Load(Archive(3, 1), true, Prepare(ProjectBuilder.Sample()));
            Assert.All(Wall(p.DonneesProjet1).Skip(1), ph => Assert.Equal(5, ph.ResultatsELS.LignesResultats.Count));

            // The project was calculated again since the archive was written.
            p.LastCalculation = "2024-05-15 09:00:00";
            Assert.False(new K0Decoder().ChargeResultatsProjet(p));
            Assert.All(Wall(p.DonneesProjet1), ph => Assert.Null(ph.ResultatsELS));
            Assert.Equal("None", p.LastCalculation);
        }
    }
}
