// Stand-in for the host design program's load sections (ScageBusinessLibrary.Loads), which
// can't be had: the sections and torsors the provider fills, and the host's interpolation of
// the torsors a section lacks.
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Loads
{
    /// <summary>
    /// Limit states carried by a list of sections.
    /// </summary>
    public enum EnumLimitState
    {
        Undefined,
        Serviceability,
        Ultimate,
        Both
    }

    /// <summary>
    /// Internal forces of a flat wall at one level.
    /// </summary>
    public interface ILoadsSection
    {
        Length Level { get; set; }
        Torsor UlsTorsor { get; }
        Torsor SlsTorsor { get; }
    }

    /// <summary>
    /// Internal forces of a circular section at one level.
    /// </summary>
    public interface ICircularLoadsSection
    {
        Length Level { get; set; }
        CircularTorsor UlsTorsor { get; set; }
        CircularTorsor SlsTorsor { get; set; }
    }

    /// <summary>
    /// Bending moments, shear and normal force of a flat section. A torsor none of whose values
    /// was ever set is empty, which a torsor of real zeros is not.
    /// </summary>
    public class Torsor
    {
        private Torque _mPos, _mNeg;
        private Force _v, _n;

        public bool IsEmpty { get; private set; } = true;
        public Torque MPos { get => _mPos; set { _mPos = value; IsEmpty = false; } }
        public Torque MNeg { get => _mNeg; set { _mNeg = value; IsEmpty = false; } }
        public Force V { get => _v; set { _v = value; IsEmpty = false; } }
        public Force N { get => _n; set { _n = value; IsEmpty = false; } }
    }

    /// <summary>
    /// Bending moments about both axes, shears and normal force of a circular section; empty
    /// as long as none of its values was set.
    /// </summary>
    public class CircularTorsor
    {
        private Torque _mxPos, _mxNeg, _myPos, _myNeg;
        private Force _vx, _vy, _n;

        public bool IsEmpty { get; private set; } = true;
        public Torque MxPos { get => _mxPos; set { _mxPos = value; IsEmpty = false; } }
        public Torque MxNeg { get => _mxNeg; set { _mxNeg = value; IsEmpty = false; } }
        public Torque MyPos { get => _myPos; set { _myPos = value; IsEmpty = false; } }
        public Torque MyNeg { get => _myNeg; set { _myNeg = value; IsEmpty = false; } }
        public Force Vx { get => _vx; set { _vx = value; IsEmpty = false; } }
        public Force Vy { get => _vy; set { _vy = value; IsEmpty = false; } }
        public Force N { get => _n; set { _n = value; IsEmpty = false; } }
    }

    /// <summary>
    /// The host's flat section.
    /// </summary>
    public class LoadsSection : ILoadsSection
    {
        public LoadsSection(Torsor ulsTorsor, Torsor slsTorsor)
        {
            UlsTorsor = ulsTorsor;
            SlsTorsor = slsTorsor;
        }

        public Length Level { get; set; }
        public Torsor UlsTorsor { get; }
        public Torsor SlsTorsor { get; }
    }

    /// <summary>
    /// The host's circular section.
    /// </summary>
    public class CircularLoadsSection : ICircularLoadsSection
    {
        public Length Level { get; set; }
        public CircularTorsor UlsTorsor { get; set; }
        public CircularTorsor SlsTorsor { get; set; }
    }

    /// <summary>
    /// Completes lists of sections.
    /// </summary>
    public static class LoadsSectionsHelpers
    {
        /// <summary>
        /// Fills each empty torsor by linear interpolation on the level between the nearest
        /// sections above and below whose torsor of the same limit state is set; with a set
        /// torsor on one side only, that torsor's values are taken.
        /// </summary>
        public static void InterpolateEmptyTorsors(List<ILoadsSection> sections)
        {
            Interpolate(sections, s => s.Level, s => s.UlsTorsor, t => t.IsEmpty, Fill);
            Interpolate(sections, s => s.Level, s => s.SlsTorsor, t => t.IsEmpty, Fill);
        }

        /// <summary>
        /// Same as for flat sections, for circular ones.
        /// </summary>
        public static void InterpolateEmptyTorsors(List<ICircularLoadsSection> sections)
        {
            Interpolate(sections, s => s.Level, s => s.UlsTorsor, t => t.IsEmpty, Fill);
            Interpolate(sections, s => s.Level, s => s.SlsTorsor, t => t.IsEmpty, Fill);
        }

        private static void Interpolate<TSection, TTorsor>(List<TSection> sections, Func<TSection, Length> level,
            Func<TSection, TTorsor> torsor, Func<TTorsor, bool> isEmpty, Action<TTorsor, TTorsor, TTorsor, double> fill) where TTorsor : class
        {
            Func<TTorsor, bool> isSet = t => t != null && !isEmpty(t);
            for (int i = 0; i < sections.Count; i++)
            {
                TTorsor target = torsor(sections[i]);
                if (target == null || isSet(target))
                {
                    continue;
                }
                int before = i - 1;
                while (before >= 0 && !isSet(torsor(sections[before])))
                {
                    before--;
                }
                int after = i + 1;
                while (after < sections.Count && !isSet(torsor(sections[after])))
                {
                    after++;
                }
                if (before < 0 && after >= sections.Count)
                {
                    continue;
                }
                if (before < 0 || after >= sections.Count)
                {
                    TTorsor only = torsor(sections[before < 0 ? after : before]);
                    fill(target, only, only, 0);
                    continue;
                }
                double span = level(sections[after]).Meters - level(sections[before]).Meters;
                double ratio = span == 0 ? 0 : (level(sections[i]).Meters - level(sections[before]).Meters) / span;
                fill(target, torsor(sections[before]), torsor(sections[after]), ratio);
            }
        }

        private static void Fill(Torsor target, Torsor a, Torsor b, double r)
        {
            target.MPos = a.MPos + (b.MPos - a.MPos) * r;
            target.MNeg = a.MNeg + (b.MNeg - a.MNeg) * r;
            target.V = a.V + (b.V - a.V) * r;
            target.N = a.N + (b.N - a.N) * r;
        }

        private static void Fill(CircularTorsor target, CircularTorsor a, CircularTorsor b, double r)
        {
            target.MxPos = a.MxPos + (b.MxPos - a.MxPos) * r;
            target.MxNeg = a.MxNeg + (b.MxNeg - a.MxNeg) * r;
            target.MyPos = a.MyPos + (b.MyPos - a.MyPos) * r;
            target.MyNeg = a.MyNeg + (b.MyNeg - a.MyNeg) * r;
            target.Vx = a.Vx + (b.Vx - a.Vx) * r;
            target.Vy = a.Vy + (b.Vy - a.Vy) * r;
            target.N = a.N + (b.N - a.N) * r;
        }
    }
}
