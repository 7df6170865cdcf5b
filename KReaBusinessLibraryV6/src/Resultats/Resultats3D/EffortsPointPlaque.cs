/*
 * Holds the results at one point of a plate: plate, point and screen numbers, the x, y, z
 * position, Nxx, Nyy, Nxy, Sx and Sy typed PoidsSurfacique, Mxx, Myy and Mxy typed Moment, and a
 * triangle flag. Each double is wrapped in a labelled ResultDataStruct. Envelops3DHelpers groups
 * these records by Ecran and builds per-height envelopes from Myy and Sy.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public readonly struct EffortsPointPlaque : IPlaqueResultat
    {
        /// <summary>
        /// Parameter order is numPoint then ecran, as in the plate displacement record; with
        /// fifteen positional values, a swap would still compile.
        /// </summary>
        public EffortsPointPlaque(int numPlaque, int numPoint, int ecran, double x, double y, double z, double nxx, double nyy, double nxy, double sx, double sy, double mxx, double myy, double mxy, bool isTriangle)
        {
            NumPlaque = numPlaque;
            NumPoint = numPoint;
            Ecran = ecran;
            X = new ResultDataStruct(x, "x", EnumDataType.DistanceCote, false);
            Y = new ResultDataStruct(y, "y", EnumDataType.DistanceCote, false);
            Z = new ResultDataStruct(z, "z", EnumDataType.DistanceCote, false);
            Nxx = new ResultDataStruct(nxx, "Nxx", EnumDataType.PoidsSurfacique, false);
            Nyy = new ResultDataStruct(nyy, "Nyy", EnumDataType.PoidsSurfacique, false);
            Nxy = new ResultDataStruct(nxy, "Nxy", EnumDataType.PoidsSurfacique, false);
            Sx = new ResultDataStruct(sx, "Sx", EnumDataType.PoidsSurfacique, false);
            Sy = new ResultDataStruct(sy, "Sy", EnumDataType.PoidsSurfacique, false);
            // Only the three moments pass true as the last ResultDataStruct argument; every other
            // value in this record and in the displacement records passes false.
            Mxx = new ResultDataStruct(mxx, "Mxx", EnumDataType.Moment, true);
            Myy = new ResultDataStruct(myy, "Myy", EnumDataType.Moment, true);
            Mxy = new ResultDataStruct(mxy, "Mxy", EnumDataType.Moment, true);
            IsTriangle = isTriangle;
        }

        public int NumPlaque { get; }
        public int NumPoint { get; }
        public int Ecran { get; }
        public ResultDataStruct X { get; }
        public ResultDataStruct Y { get; }
        public ResultDataStruct Z { get; }
        public ResultDataStruct Nxx { get; }
        public ResultDataStruct Nyy { get; }
        public ResultDataStruct Nxy { get; }
        public ResultDataStruct Sx { get; }
        public ResultDataStruct Sy { get; }
        public ResultDataStruct Mxx { get; }
        public ResultDataStruct Myy { get; }
        public ResultDataStruct Mxy { get; }
        public bool IsTriangle { get; }

    }
}
