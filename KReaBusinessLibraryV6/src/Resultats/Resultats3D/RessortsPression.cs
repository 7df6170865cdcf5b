/*
 * Holds one immutable record of spring pressure results at a point, with its position and three
 * plain identifiers. The constructor wraps each raw double in a ResultDataStruct tagged with a
 * data type, so later display and unit conversion know what each value is. Resultats3D keeps a
 * list of these records in RessortsPressions.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Being a readonly struct with get-only properties, a record cannot change after it is built;
    /// a different value needs a new instance.
    /// </summary>
    public readonly struct RessortsPression
    {
        /// <summary>
        /// The eighteen parameters must be passed in this exact order, because every value after
        /// the identifiers is a plain double and a swapped pair would still compile. The three
        /// coordinates are tagged DistanceCote. The twelve values form six Int/Ext pairs (U, Smvp,
        /// Pa, Pb, P0, Ph), and each is tagged Pression. Every value is built with false as the
        /// last argument.
        /// </summary>
        public RessortsPression(long index, int ecran, long index2, double x, double y, double z, double uInt, double uExt, double smvpInt, double smvpExt, double paInt, double paExt, double pbInt, double pbExt, double p0Int, double p0Ext, double phInt, double phExt)
        {
            // Index, Ecran and Index2 are stored raw, with no data type attached, so they are
            // never unit-converted.
            Index = index;
            Ecran = ecran;
            Index2 = index2;
            X = new ResultDataStruct(x, nameof(x), EnumDataType.DistanceCote, false);
            Y = new ResultDataStruct(y, nameof(y), EnumDataType.DistanceCote, false);
            Z = new ResultDataStruct(z, nameof(z), EnumDataType.DistanceCote, false);
            UInt = new ResultDataStruct(uInt, nameof(UInt), EnumDataType.Pression, false);
            UExt = new ResultDataStruct(uExt, nameof(UExt), EnumDataType.Pression, false);
            SmvpInt = new ResultDataStruct(smvpInt, nameof(SmvpInt), EnumDataType.Pression, false);
            SmvpExt = new ResultDataStruct(smvpExt, nameof(SmvpExt), EnumDataType.Pression, false);
            PaInt = new ResultDataStruct(paInt, nameof(PaInt), EnumDataType.Pression, false);
            PaExt = new ResultDataStruct(paExt, nameof(PaExt), EnumDataType.Pression, false);
            PbInt = new ResultDataStruct(pbInt, nameof(PbInt), EnumDataType.Pression, false);
            PbExt = new ResultDataStruct(pbExt, nameof(PbExt), EnumDataType.Pression, false);
            P0Int = new ResultDataStruct(p0Int, nameof(P0Int), EnumDataType.Pression, false);
            P0Ext = new ResultDataStruct(p0Ext, nameof(P0Ext), EnumDataType.Pression, false);
            PhInt = new ResultDataStruct(phInt, nameof(PhInt), EnumDataType.Pression, false);
            PhExt = new ResultDataStruct(phExt, nameof(PhExt), EnumDataType.Pression, false);
        }

        public long Index { get; }
        public int Ecran { get; }
        public long Index2 { get; }
        public ResultDataStruct X { get; }
        public ResultDataStruct Y { get; }
        public ResultDataStruct Z { get; }
        public ResultDataStruct UInt { get; }
        public ResultDataStruct UExt { get; }
        public ResultDataStruct SmvpInt { get; }
        public ResultDataStruct SmvpExt { get; }
        public ResultDataStruct PaInt { get; }
        public ResultDataStruct PaExt { get; }
        public ResultDataStruct PbInt { get; }
        public ResultDataStruct PbExt { get; }
        public ResultDataStruct P0Int { get; }
        public ResultDataStruct P0Ext { get; }
        public ResultDataStruct PhInt { get; }
        public ResultDataStruct PhExt { get; }
    }
}
