using System.Collections.Generic;
using System.Drawing;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    /// <summary>
    /// One colour band of a contour plot covering the value range from Min to Max.
    /// </summary>
    public class IsoLevel
    {
        /// <summary>
        /// Color corresponding to the current value
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Polygons drawn in this level's colour; empty by default so callers can add without a
        /// null check.
        /// </summary>
        public List<PointF[]> Contours { get; set; } = new List<PointF[]>();

        /// <summary>
        /// Minimal value of the level
        /// </summary>
        public double Min { get; internal set; }
        
        /// <summary>
        /// Maximal value of the level
        /// </summary>
        public double Max { get; internal set; }

        /// <summary>
        /// Both bounds are inclusive within tolerance, so a value on a shared boundary belongs to
        /// both adjacent levels.
        /// </summary>
        public bool Contains(double value) => (value > Min || Tools.IsAlmostEqualTo(value, Min)) && (value < Max || Tools.IsAlmostEqualTo(value, Max));
    }
}
