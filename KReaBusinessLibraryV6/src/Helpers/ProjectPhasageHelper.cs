/*
 * Splits each leaf phase's ancestor list from GetAllParentPhases into Enveloppe ranges at flagged
 * phases, and recovers the phases a range covers from its end phase's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6;

namespace KReaBusinessLibraryV6.Helpers;

public static class ProjectPhasageHelper
{
    public static List<Phase> GetEnveloppePhases(Enveloppe selectedEnv)
    {
        var workingPhases = selectedEnv.End.GetAllParentPhases(true);
        // Drops entries before Start from the front; if Start is absent, IndexOf returns -1, the
        // loop never runs and the full list comes back.
        var indexfirstPhase = workingPhases.IndexOf(selectedEnv.Start);
        for (var i = 0; i < indexfirstPhase; i++)
            workingPhases.RemoveAt(0);

        return workingPhases;
    }

    public static List<Enveloppe> GetProjectEnveloppes(Project project)
    {
        List<Enveloppe> enveloppes = new List<Enveloppe>();

        var final = project.DonneesProjet1.Phasage.Phases.
            Where(p => p.GetChildren(true).Count == 0).ToList();
        foreach (var phase in final)
        {
            var parents = phase.GetAllParentPhases(true);
            if (parents.Count <= 2) continue;
            Phase start = parents[1];
            // Flags are read only at indices 2 to Count−3: six entries p0..p5 with p3 flagged give
            // (p1, p3), then (p4, leaf).
            for (var i = 2; i < parents.Count - 2; i++)
            {
                if (!parents[i].Enveloppe) continue;
                enveloppes.Add(new Enveloppe(start, parents[i]));
                start = parents[i + 1];
            }
            enveloppes.Add(new Enveloppe(start, phase));
        }
        return enveloppes;
    }
}
