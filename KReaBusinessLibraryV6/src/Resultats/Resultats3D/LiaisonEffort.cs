/*
 * Holds an index with three forces Fx, Fy, Fz typed Effort and three moments typed Moment, each
 * wrapped in a labelled ResultDataStruct with false as the last argument.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public readonly struct LiaisonEffort
    {
        public LiaisonEffort(int index, double fx, double fy, double fz, double mx, double my, double mz)
        {
            Index = index;
            ForceX = new ResultDataStruct(fx, "Fx", EnumDataType.Effort, false);
            ForceY = new ResultDataStruct(fy, "Fy", EnumDataType.Effort, false);
            ForceZ = new ResultDataStruct(fz, "Fz", EnumDataType.Effort, false);
            // Moments here are tagged Moment, so they convert with moment units like
            // moments in the other records.
            MomentX = new ResultDataStruct(mx, "Mx", EnumDataType.Moment, false);
            MomentY = new ResultDataStruct(my, "My", EnumDataType.Moment, false);
            MomentZ = new ResultDataStruct(mz, "Mz", EnumDataType.Moment, false);
        }


        /// <summary>
        /// Index is a long, but the constructor takes an int, which widens implicitly, so stored
        /// values always lie within the int range.
        /// </summary>
        public long Index { get; }
        public ResultDataStruct ForceX { get; }
        public ResultDataStruct ForceY { get; }
        public ResultDataStruct ForceZ { get; }
        public ResultDataStruct MomentX { get; }
        public ResultDataStruct MomentY { get; }
        public ResultDataStruct MomentZ { get; }
    }
}
