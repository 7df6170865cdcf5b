using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KreaV6Provider.Tests.Helpers;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using Xunit;
using HostPhasage = ScageBusinessLibrary.Phasage.Phasage;

namespace KreaV6Provider.Tests.Provider
{
    public class PhasesTests : IDisposable
    {
        private readonly string _dir = ProjectBuilder.TempFolder();

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>Number, combination, MISS flag, situation and last word of the name of each phase.</summary>
        private static IEnumerable<(int, int, bool, EnumUlsSituation, string)> Describe(IEnumerable<IPhase> phases)
        {
            return phases.Select(p => (p.Number, p.CombinaisonNumber, p.IsUlsMiss, p.InitialUlsSituation, p.Name.Substring(p.Name.LastIndexOf(' ') + 1)));
        }

        [Fact]
        public void ExtractPhases_WithoutEnvelopes_ListsMissTwinCombinationsAndSituations()
        {
            KreaPhasageProvider provider = Host.Open(SampleResults.SaveFull(_dir));
            // A project opened since, without combinations, must not stand in for the provider's own.
            Host.Open(ProjectBuilder.Save(ProjectBuilder.Sample(), Path.Combine(_dir, "Other.K6P")));

            IList<IPhase> phases = provider.ExtractPhases(new HostPhasage(), out _);

            Assert.Same(provider.PhaseSource.PhasesRef, phases);
            // Ordered list P1 P2 A-P1 A-P2 B-P1 (indices 1..5): P1 is accidental, MEL with SSIM results
            // (a MISS twin follows it), A-P2 seismic; each phase is followed by its combinations.
            Assert.Equal(new[]
            {
                (1, -1, false, EnumUlsSituation.Accidental, "MEL"), (1, -1, true, EnumUlsSituation.Accidental, "MISS"), (1, 1, false, EnumUlsSituation.Accidental, "C1"),
                (2, -1, false, EnumUlsSituation.Fundamental, "P2"), (2, 2, false, EnumUlsSituation.Fundamental, "C2"),
                (3, -1, false, EnumUlsSituation.Fundamental, "A-P1"), (3, 1, false, EnumUlsSituation.Fundamental, "C1"), (3, 2, false, EnumUlsSituation.Fundamental, "C2"),
                (4, -1, false, EnumUlsSituation.Seismic, "A-P2"), (4, 2, false, EnumUlsSituation.Seismic, "C2"),
                (5, -1, false, EnumUlsSituation.Fundamental, "B-P1"), (5, 1, false, EnumUlsSituation.Fundamental, "C1"),
            }, Describe(phases));

            // Wall 2's P1 shows no SSIM results and nothing is accidental or seismic there.
            Assert.Equal(new[] { (1, -1), (1, 1), (2, -1), (2, 2) }, Host.Open(SampleResults.SaveFull(_dir), EnumWallChoice.Wall2).ExtractPhases(new HostPhasage(), out _).Take(4).Select(p => (p.Number, p.CombinaisonNumber)));

            // Wall 2's P1 made MEL with SSIM results too: its MISS twin takes wall 2's situation, not wall 1's.
            KReaBusinessLibraryV6.Project project = SampleResults.Full();
            KReaBusinessLibraryV6.ActionHelper.GetActionMEL(project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[1]).ShowSSIMResults = true;
            K6RArchive archive = SampleResults.FullArchive();
            archive.At(1, 2).Miss = archive.At(1).Miss;
            phases = Host.Open(SampleResults.Save(project, archive, Path.Combine(_dir, "Twin.K6P")), EnumWallChoice.Wall2).ExtractPhases(new HostPhasage(), out _);
            Assert.Equal(new[] { (1, -1, false, EnumUlsSituation.Fundamental, "MEL"), (1, -1, true, EnumUlsSituation.Fundamental, "MISS") }, Describe(phases).Take(2));
        }

        [Fact]
        public void ExtractPhases_WithEnvelopes_GivesEachBranchItsEnvelope()
        {
            var phasage = new HostPhasage();
            phasage.AddEnvelope(new Envelope { Number = 1, Name = "left over" });
            IList<IPhase> phases = Host.Open(SampleResults.SaveFull(_dir), envelopes: true).ExtractPhases(phasage, out _);

            // One envelope per leaf, named after its first and last phases (the provider's localizer
            // leaves the word "Phase" of the automatic names blank); the unused one is cleared first.
            Assert.Equal(new[] { (1, "P1  P1 - A-P2  A-P2"), (2, "P1  P1 - B-P1  B-P1") }, phasage.Envelopes.Select(e => (e.Number, e.Name)));
            // A shared parent is listed in each branch; combinations keep their phase's ordered index
            // (B-P1 is 5, third in its parent chain).
            Assert.Equal(new[]
            {
                (1, 1, -1, false, EnumUlsSituation.Accidental), (1, 1, -1, true, EnumUlsSituation.Accidental), (1, 1, 1, false, EnumUlsSituation.Accidental),
                (1, 2, -1, false, EnumUlsSituation.Fundamental), (1, 2, 2, false, EnumUlsSituation.Fundamental),
                (1, 3, -1, false, EnumUlsSituation.Fundamental), (1, 3, 1, false, EnumUlsSituation.Fundamental), (1, 3, 2, false, EnumUlsSituation.Fundamental),
                (1, 4, -1, false, EnumUlsSituation.Seismic), (1, 4, 2, false, EnumUlsSituation.Seismic),
                (2, 1, -1, false, EnumUlsSituation.Accidental), (2, 1, -1, true, EnumUlsSituation.Accidental), (2, 1, 1, false, EnumUlsSituation.Accidental),
                (2, 2, -1, false, EnumUlsSituation.Fundamental), (2, 2, 2, false, EnumUlsSituation.Fundamental),
                (2, 5, -1, false, EnumUlsSituation.Fundamental), (2, 5, 1, false, EnumUlsSituation.Fundamental),
            }, phases.Select(p => (p.RefEnvelope.Number, p.Number, p.CombinaisonNumber, p.IsUlsMiss, p.InitialUlsSituation)));
            Assert.Equal(new[] { "P1  P1 MEL", "P1  P1 MISS", " P1 - C1" }, phases.Take(3).Select(p => p.Name));
        }
    }
}
