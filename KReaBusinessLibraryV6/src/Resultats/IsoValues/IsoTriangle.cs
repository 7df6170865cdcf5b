using System;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    /// <summary>
    /// A triangle of three result points used to trace contours, tied to its source element.
    /// </summary>
    public class IsoTriangle
    {
        /// <summary>
        /// The points are stored as given, not copied, so edits made through one triangle show in
        /// every triangle that shares the same point.
        /// </summary>
        public IsoTriangle(IsoPoint p1, IsoPoint p2, IsoPoint p3, int elementIndex)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            ElementIndex = elementIndex;
        }

        /// <summary>
        /// First point of the triangle
        /// </summary>
        public IsoPoint P1 { get; set; }

        /// <summary>
        /// Second point of the triangle
        /// </summary>
        public IsoPoint P2 { get; set; }

        /// <summary>
        /// Third point of the triangle
        /// </summary>
        public IsoPoint P3 { get; set; }

        /// <summary>
        /// Index of the original element on the isovalue structure
        /// </summary>
        public int ElementIndex { get; }
    }
}
