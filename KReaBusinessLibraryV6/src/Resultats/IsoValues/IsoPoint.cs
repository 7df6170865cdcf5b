using System;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    /// <summary>
    /// A mesh node carrying a result value, tied to the element it came from.
    /// </summary>
    public class IsoPoint
    {
        /// <summary>
        /// The element index is fixed at creation; coordinates and value are set afterwards.
        /// </summary>
        public IsoPoint(int elementIndex)
        {
            ElementIndex = elementIndex;
        }

        /// <summary>
        /// X coordinates for the point
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y coordinates for the point
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Iso value
        /// </summary>
        public double Value { get; set; }


        /// <summary>
        /// Index of the original element on the isovalue structure
        /// </summary>
        public int ElementIndex { get; }
    }
}
