using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.DonneesInitiales;
using KreaV6Provider.Tests.Helpers;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using Xunit;
using static KreaV6Provider.Tests.Helpers.SampleResults;
using HostPhasage = ScageBusinessLibrary.Phasage.Phasage;

namespace KreaV6Provider.Tests.Provider
{
    /// <summary>
    /// Load sections of <see cref="SampleResults.Full"/> over 1.5 m of wall: every per-metre value of the
    /// archive times 1.5. Ordered phases P1 P2 A-P1 A-P2 B-P1 are numbered 1..5, their combinations 6..11.
    /// </summary>
    public class LoadSectionsTests : IDisposable
    {
        private const double M = 1.5;
        private static readonly Length Width = Length.FromMeters(M);
        private readonly string _dir = ProjectBuilder.TempFolder();

        public void Dispose() => Directory.Delete(_dir, true);

        private static (KreaPhasageProvider, IList<IPhase>) Open(string path, int wall)
        {
            var provider = Host.Open(path, wall == 1 ? EnumWallChoice.Wall1 : EnumWallChoice.Wall2);
            return (provider, provider.ExtractPhases(new HostPhasage(), out _));
        }

        private static IPhase Find(IList<IPhase> phases, int number, int combinaison = -1) => phases.Single(p => p.Number == number && p.CombinaisonNumber == combinaison && !p.IsUlsMiss);

        /// <summary>Level, ULS M+, M-, V, N and SLS M+, M-, V, N of archive phase p on wall w.</summary>
        private static IEnumerable<(double, double, double, double, double, double, double, double, double)> Expected(int p, int w)
        {
            return Levels.Select((z, i) => (z, M * UlsM(p, w, i), 0d, M * (20 * p + i), -M * (2 * p + i), 0d, M * SlsM(p, w, i), M * (10 * p + i), -M * (p + i)));
        }

        private static IEnumerable<(double, double, double, double, double, double, double, double, double)> Flat(IEnumerable<ILoadsSection> sections)
        {
            return sections.Select(s => (s.Level.Meters, s.UlsTorsor.MPos.KilonewtonMeters, s.UlsTorsor.MNeg.KilonewtonMeters, s.UlsTorsor.V.Kilonewtons, s.UlsTorsor.N.Kilonewtons,
                s.SlsTorsor.MPos.KilonewtonMeters, s.SlsTorsor.MNeg.KilonewtonMeters, s.SlsTorsor.V.Kilonewtons, s.SlsTorsor.N.Kilonewtons));
        }

        [Fact]
        public void GetResults_PlainPhaseCombinationAndMissTwin_OnBothWalls()
        {
            K6RArchive archive = FullArchive();
            archive.At(2).SlsSynthesis = new double[] { 1, 2, 3, 4, 5, 2 }; // wall 1's P2: the right side has the smaller passive ratio
            string path = SaveFull(_dir, archive);
            for (int w = 1; w <= 2; w++)
            {
                (KreaPhasageProvider provider, IList<IPhase> phases) = Open(path, w);
                IPhase p2 = Find(phases, 2);
                Assert.Equal(Expected(2, w), Flat(provider.GetResults(p2, Width, out string error, out EnumLimitState state)));
                Assert.Equal(("", EnumLimitState.Both, w == 1 ? EnumSide.Right : EnumSide.Left), (error, state, p2.FrontSide));
                // P2 requests C2 only: the calculation's phase 7.
                Assert.Equal(Expected(7, w), Flat(provider.GetResults(Find(phases, 2, 2), Width, out _, out state)));
                Assert.Equal(EnumLimitState.Both, state);
            }

            // P1's MISS twin reads the MISS design values; P1 is accidental, so its SLS values are dropped.
            (KreaPhasageProvider wall1, IList<IPhase> phases1) = Open(path, 1);
            IList<ILoadsSection> twin = wall1.GetResults(phases1.Single(p => p.IsUlsMiss), Width, out _, out EnumLimitState twinState);
            Assert.Equal(EnumLimitState.Ultimate, twinState);
            Assert.Equal(Levels.Select((z, i) => (z, M * MissM(1, 1, i), M * (50 + i), -M * (5 + i))), twin.Select(s => (s.Level.Meters, s.UlsTorsor.MPos.KilonewtonMeters, s.UlsTorsor.V.Kilonewtons, s.UlsTorsor.N.Kilonewtons)));
            Assert.All(twin, s => Assert.True(s.SlsTorsor.IsEmpty));

            // The MEL file has a level above the first one of the MISS file: the levels below it still take their MISS values.
            archive = FullArchive();
            for (int p = 1; p <= 11; p++)
            {
                K6RArchive.Block b = archive.At(p);
                b.Mel = b.Uls.ToList();
                b.Uls.RemoveAt(0);
                b.Miss?.RemoveAt(0);
            }

            (wall1, phases1) = Open(SaveFull(_dir, archive), 1);
            twin = wall1.GetResults(phases1.Single(p => p.IsUlsMiss), Width, out _, out _);
            Assert.Equal(Levels.Select((z, i) => (z, M * MissM(1, 1, i))).Skip(1), twin.Skip(1).Select(s => (s.Level.Meters, s.UlsTorsor.MPos.KilonewtonMeters)));
        }

        [Fact]
        public void GetCircularResults_ReadsThePhaseAtItsBranchOrderedIndex_AndCombinations()
        {
            string path = SaveFull(_dir);

            // A-P2 (4) is the last phase of the project's list but the fourth in branch order; it is seismic, so ULS only.
            (KreaPhasageProvider wall1, IList<IPhase> phases1) = Open(path, 1);
            IList<ICircularLoadsSection> a2 = wall1.GetCircularResults(Find(phases1, 4), Width, Length.FromMeters(0.5), out string error, out EnumLimitState state);
            Assert.Equal(("", EnumLimitState.Ultimate), (error, state));
            Assert.Equal(Levels.Select((z, i) => (z, 0d, 0d, M * UlsM(4, 1, i), 0d, M * (80 + i), 0d, -M * (8 + i))),
                a2.Select(s => (s.Level.Meters, s.UlsTorsor.MxPos.KilonewtonMeters, s.UlsTorsor.MxNeg.KilonewtonMeters, s.UlsTorsor.MyPos.KilonewtonMeters, s.UlsTorsor.MyNeg.KilonewtonMeters, s.UlsTorsor.Vx.Kilonewtons, s.UlsTorsor.Vy.Kilonewtons, s.UlsTorsor.N.Kilonewtons)));

            // A-P1's (3) combination C2 on wall 2 is the calculation's phase 9.
            (KreaPhasageProvider wall2, IList<IPhase> phases2) = Open(path, 2);
            IList<ICircularLoadsSection> c2 = wall2.GetCircularResults(Find(phases2, 3, 2), Width, Length.FromMeters(0.5), out _, out state);
            Assert.Equal(EnumLimitState.Both, state);
            Assert.Equal(Expected(9, 2), c2.Select(s => (s.Level.Meters, s.UlsTorsor.MyPos.KilonewtonMeters, s.UlsTorsor.MyNeg.KilonewtonMeters, s.UlsTorsor.Vx.Kilonewtons, s.UlsTorsor.N.Kilonewtons,
                s.SlsTorsor.MyPos.KilonewtonMeters, s.SlsTorsor.MyNeg.KilonewtonMeters, s.SlsTorsor.Vx.Kilonewtons, s.SlsTorsor.N.Kilonewtons)));
        }

        [Fact]
        public void GetResults_CombinationPhase_FromATextArchive()
        {
            K6RArchive archive = FullArchive();
            // A Kranz row of phase 9 one value short of a situation.
            archive.RawText["file.okz01"] = new[] { "9 1 1 " + string.Join(" ", Enumerable.Range(1, 19)) };
            string path = SaveFull(_dir, archive, false);
            for (int w = 1; w <= 2; w++)
            {
                (KreaPhasageProvider provider, IList<IPhase> phases) = Open(path, w);
                Assert.Equal(Expected(9, w), Flat(provider.GetResults(Find(phases, 3, 2), Width, out _, out EnumLimitState state)));
                Assert.Equal(EnumLimitState.Both, state);
            }
        }

        [Fact]
        public void GetResults_RefusesUnknownPhases_PhasesWithoutResults_UnrequestedCombinations_And3DProjects()
        {
            (KreaPhasageProvider provider, _) = Open(SaveFull(_dir), 1);
            (string, EnumLimitState) Refused(int number, int combinaison = -1)
            {
                var phase = new ScageBusinessLibrary.Phasage.Phase { Name = "X", Number = number, CombinaisonNumber = combinaison };
                Assert.Empty(provider.GetCircularResults(phase, Width, Width, out string circularError, out EnumLimitState circularState));
                Assert.Empty(provider.GetResults(phase, Width, out string error, out EnumLimitState state));
                Assert.Equal((circularError, circularState), (error, state));
                return (error, state);
            }

            var noResults = ("Problem reading the results of phase X in the project file", EnumLimitState.Undefined);
            Assert.Equal(noResults, Refused(6));  // past the wall's 6 ordered phases
            Assert.Equal(noResults, Refused(0));  // the initial phase has no results
            Assert.Equal(("Problem reading the combination results of phase X in the project file", EnumLimitState.Undefined), Refused(1, 2)); // P1 requests C1 only

            // The provider's project made 3D: refused before anything is read.
            Project.ActiveProject.ProjectOptions.TypeProjet = EnumTypeProjet.Paroi3D;
            Assert.Equal(("A 3D project can't be opened", EnumLimitState.Undefined), Refused(1));
        }
    }
}
