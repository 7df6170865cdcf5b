/*
 * Builds height envelopes of plate results for one screen: for each distinct Z, it keeps the
 * smallest and largest value of one quantity. Each public Get...EnvelopesList calls a private
 * builder. That builder filters points by Ecran, rounds Z to six decimals so near-equal heights
 * share a group, and takes Min and Max per group. The public method then sorts the entries by Z
 * from top to bottom and turns each one into an EnvelopLine. CombineEnvelopes merges several such
 * lists into one.
 */
using KReaBusinessLibraryV6.Resultats.Resultats3D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Immutable envelope row: a height Z and the smallest and largest value found there, taken
    /// exactly as passed to the constructor.
    /// </summary>
    public class EnvelopLine
    {
        public EnvelopLine(double z,double min, double max)
        {
            Z = z;
            Min = min;
            Max = max;
        }

        public double Z { get; }
        public double Min { get; }
        public double Max { get; }
    }

    public static class Envelops3DHelpers
    {
        /// <summary>
        /// The quantity enveloped here is Un, not Ux, Uy or Uz. Example: on the chosen screen,
        /// nodes at Z 0.9999996 and 1.0000004 both round to 1.0; with Un values -0.002 and 0.001,
        /// key 1.0 maps to (-0.002, 0.001).
        /// </summary>
        private static Dictionary<double, (double min, double max)> GetdUEnvelopesForScreen(
            List<DeplacementsNoeudPlaque> dispPts,
            int screen,
            double eps = 1e-6)
        {
            // An empty list returns an empty dictionary at once; a null list is not handled here
            // and makes Any throw ArgumentNullException.
            if (!dispPts.Any())
                return new Dictionary<double, (double, double)>();

            // On filtre les points pour l'écran voulu
            var screenPoints = dispPts
                .Where(p => p.Ecran == screen)
                .Select(p => new
                {
                    Z = Math.Round(p.Z.ValueForChartControl, 6), // arrondi pour regrouper
                    dU = p.Un.ValueForChartControl
                })
                .ToList();

            // When no point lies on the requested screen, the result is also an empty dictionary,
            // so the public method returns an empty list.
            if (!screenPoints.Any())
                return new Dictionary<double, (double, double)>();

            // Groupée par Z arrondi
            var grouped = screenPoints
                .GroupBy(p => Math.Round(p.Z, 6))
                .ToDictionary(
                    g => g.Key,
                    g => (
                        min: g.Min(x => x.dU),
                        max: g.Max(x => x.dU)
                    )
                );

            return grouped;
        }


        /// <summary>
        /// Sorting by descending key puts the highest Z first.
        /// </summary>
        public static List<EnvelopLine> GetUEnvelopesList(List<DeplacementsNoeudPlaque> dispPts, int screen, double eps = 1e-6)
        {
            var envelopDict = GetdUEnvelopesForScreen(dispPts, screen, eps);

            return envelopDict
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key, kvp.Value.min, kvp.Value.max))
                .ToList();
        }

        public static List<EnvelopLine> GetMyyEnvelopesList(List<EffortsPointPlaque> effPts, int screen, double eps = 1e-6)
        {
            var envelopDict = GetdMyyEnvelopesForScreen(effPts, screen, eps);

            return envelopDict
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key, kvp.Value.min, kvp.Value.max))
                .ToList();
        }

        /// <summary>
        /// Same filter, rounding and grouping as the Un builder, applied to Myy; when no point
        /// matches the screen, ToDictionary on an empty sequence still returns an empty dictionary.
        /// </summary>
        private static Dictionary<double, (double min, double max)> GetdMyyEnvelopesForScreen(
        List<EffortsPointPlaque> effPts,
        int screen,
        double eps)
        {
            if (!effPts.Any())
                return new Dictionary<double, (double, double)>();

            var screenPoints = effPts
                .Where(p => p.Ecran == screen)
                .Select(p => new
                {
                    Z = Math.Round(p.Z.ValueForChartControl, 6),
                    Myy = p.Myy.ValueForChartControl
                })
                .ToList();

            // Group keys are distinct, so ToDictionary never meets a duplicate key.
            return screenPoints
                .GroupBy(p => p.Z)
                .ToDictionary(
                    g => g.Key,
                    g => (
                        min: g.Min(x => x.Myy),
                        max: g.Max(x => x.Myy)
                    )
                );
        }

        public static List<EnvelopLine> GetSyEnvelopesList(List<EffortsPointPlaque> effPts, int screen, double eps = 1e-6)
        {

            var envelopDict = GetSyEnvelopesForScreen(effPts, screen, eps);

            return envelopDict
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key, kvp.Value.min, kvp.Value.max))
                .ToList();

        }

        /// <summary>
        /// Same shape as the Myy builder, but reads Sy.
        /// </summary>
        private static Dictionary<double, (double min, double max)> GetSyEnvelopesForScreen(
            List<EffortsPointPlaque> effPts,
            int screen,
            double eps)
        {
            if (!effPts.Any())
                return new Dictionary<double, (double, double)>();

            var screenPoints = effPts
                .Where(p => p.Ecran == screen)
                .Select(p => new
                {
                    Z = Math.Round(p.Z.ValueForChartControl, 6),
                    Sy = p.Sy.ValueForChartControl
                })
                .ToList();

            return screenPoints
                .GroupBy(p => p.Z)
                .ToDictionary(
                    g => g.Key,
                    g => (
                        min: g.Min(x => x.Sy),
                        max: g.Max(x => x.Sy)
                    )
                );
        }



        /// <summary>
        /// Combine plusieurs enveloppes en prenant le min/max cumulé par Z.
        /// </summary>
        public static List<EnvelopLine> CombineEnvelopes(
            List<List<EnvelopLine>> envelopesList)
        {
            // Inner lists are flattened and regrouped by Z rounded to six decimals, keeping the
            // lowest Min and highest Max. Example: lines (Z 2.5, min -1, max 3) and (Z 2.5, min 0,
            // max 4) merge into (2.5, -1, 4), and a height found in only one list is kept
            // unchanged. A null or empty outer list returns an empty list.
            if (envelopesList == null || !envelopesList.Any())
                return new List<EnvelopLine>();

            // 1) Aplatis tous les EnvelopLine dans une grande liste
            var all = envelopesList
                .SelectMany(list => list)
                .ToList();

            // S'il n'y a vraiment rien à regrouper
            if (!all.Any())
                return new List<EnvelopLine>();

            // 2) Groupe par Z arrondi
            return all
                .GroupBy(env => Math.Round(env.Z, 6))
                .Select(group => new EnvelopLine(
                    group.Key,                        // Z commun
                    min: group.Min(env => env.Min),   // plus petit Min à cette hauteur
                    max: group.Max(env => env.Max)    // plus grand Max à cette hauteur
                ))
                .OrderByDescending(env => env.Z)
                .ToList();
        }
    }
}
