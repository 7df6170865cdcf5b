// The host's part: registers the host's phases and envelopes with the service locator, makes a
// phase source for the project file given on the command line, creates the provider and prints
// each phase's flat and circular load sections, or the error it gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonServiceLocator;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KreaV6Provider.Example
{
    public static class Program
    {
        /// <summary>
        /// Usage: KreaV6Provider.Example.exe project.K6P [Wall1|Wall2] [envelopes]
        /// </summary>
        public static int Main(string[] args)
        {
            // With no project path, the usage line goes to standard error and the exit code is 2.
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: KreaV6Provider.Example.exe <project.K6P> [Wall1|Wall2] [envelopes]");
                return 2;
            }
            // Invariant culture makes every number printed below use a point as its decimal
            // separator.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Set before any provider call, so a ServiceLocator request for IPhase or IEnvelope
            // gets a new host Phase or Envelope.
            ServiceLocator.SetLocatorProvider(() => new HostServiceLocator());

            // The wall name is parsed ignoring case, so wall2 gives Wall2, and an unknown name
            // throws. Envelopes are imported only when the third argument is envelopes, in any
            // case.
            var source = new PhaseSource
            {
                Number = 1,
                KreaPhaseSourceFile = args[0],
                KreaWallChoice = args.Length > 1 ? (EnumWallChoice)Enum.Parse(typeof(EnumWallChoice), args[1], true) : EnumWallChoice.Wall1,
                ImportEnvelopesFromKrea = args.Length > 2 && args[2].Equals("envelopes", StringComparison.OrdinalIgnoreCase)
            };
            IPhasagesInfosProvider provider = new KreaPhasageProvider(source);
            var phasage = new Phasage();
            IList<IPhase> phases = provider.ExtractPhases(phasage, out _);
            // Because of the short-circuit, IsDoubleWall is not read when there are no phases, and
            // false is printed.
            Console.WriteLine($"{phases.Count} phase(s), {phasage.Envelopes.Count} envelope(s), double wall: {(phases.Count > 0 && provider.IsDoubleWall)}");

            foreach (IPhase phase in phases)
            {
                // A phase with no envelope prints empty quotes.
                Console.WriteLine($"Phase {phase.Number} '{phase.Name}' combination {phase.CombinaisonNumber} MISS {phase.IsUlsMiss} {phase.InitialUlsSituation} envelope '{phase.RefEnvelope?.Name}'");
                IList<ILoadsSection> sections = provider.GetResults(phase, Length.FromMeters(1), out string error, out EnumLimitState state);
                Console.WriteLine($"  flat: {state} {error}");
                foreach (ILoadsSection section in sections)
                {
                    // The level is right-aligned in eight characters with up to three decimals, so
                    // 2.5 prints as five spaces then 2.5. Moments are in kN·m and forces in kN,
                    // with up to two decimals.
                    Console.WriteLine($"    {section.Level.Meters,8:0.###} m  ULS M+ {section.UlsTorsor.MPos.KilonewtonMeters:0.##} M- {section.UlsTorsor.MNeg.KilonewtonMeters:0.##} V {section.UlsTorsor.V.Kilonewtons:0.##} N {section.UlsTorsor.N.Kilonewtons:0.##}"
                        + $"  SLS M+ {section.SlsTorsor.MPos.KilonewtonMeters:0.##} M- {section.SlsTorsor.MNeg.KilonewtonMeters:0.##} V {section.SlsTorsor.V.Kilonewtons:0.##} N {section.SlsTorsor.N.Kilonewtons:0.##}");
                }
                // Reuses error and state from the flat call, here with a 1 m multiplicator and a
                // 0.5 m maximum step.
                IList<ICircularLoadsSection> circular = provider.GetCircularResults(phase, Length.FromMeters(1), Length.FromMeters(0.5), out error, out state);
                Console.WriteLine($"  circular: {state} {error}");
                foreach (ICircularLoadsSection section in circular)
                {
                    // Only My and Vx are printed from each circular torsor; Mx and Vy are left
                    // out.
                    Console.WriteLine($"    {section.Level.Meters,8:0.###} m  ULS My+ {section.UlsTorsor.MyPos.KilonewtonMeters:0.##} My- {section.UlsTorsor.MyNeg.KilonewtonMeters:0.##} Vx {section.UlsTorsor.Vx.Kilonewtons:0.##} N {section.UlsTorsor.N.Kilonewtons:0.##}"
                        + $"  SLS My+ {section.SlsTorsor.MyPos.KilonewtonMeters:0.##} My- {section.SlsTorsor.MyNeg.KilonewtonMeters:0.##} Vx {section.SlsTorsor.Vx.Kilonewtons:0.##} N {section.SlsTorsor.N.Kilonewtons:0.##}");
                }
            }
            // Exit code 0 is returned even when a phase reported an error.
            return 0;
        }
    }
}
