/*
 * Holds one node's displacement result on a plate: plate, point and screen numbers, the node's x,
 * y, z position, displacements Ux, Uy, Uz, Un with their deltas, and a triangle flag. The
 * constructor wraps each double in a ResultDataStruct that carries a label and a data type:
 * coordinates are DistanceCote, displacements are PetiteDistance, and every one passes false as
 * the last argument. As a readonly struct with get-only properties, an instance cannot change once
 * built. Envelops3DHelpers filters these by Ecran and reads Z and Un through ValueForChartControl.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public readonly struct DeplacementsNoeudPlaque : IPlaqueResultat
    {
        /// <summary>
        /// All numeric arguments are positional and share types, so swapping numPoint and ecran, or
        /// a coordinate and a displacement, still compiles; callers must keep this exact order.
        /// </summary>
        public DeplacementsNoeudPlaque(int numPlaque, int numPoint, int ecran, double x, double y, double z, double ux, double uy, double uz, double un, double deltaUx, double deltaUy, double deltaUz, double deltaUn, bool isTriangle)
        {           
            NumPlaque = numPlaque;
            NumPoint = numPoint;           
            Ecran = ecran;
            X = new ResultDataStruct(x, "x", EnumDataType.DistanceCote, false);
            Y = new ResultDataStruct(y, "y", EnumDataType.DistanceCote, false);
            Z = new ResultDataStruct(z, "z", EnumDataType.DistanceCote, false);
            Ux = new ResultDataStruct(ux, "Ux", EnumDataType.PetiteDistance, false);
            Uy = new ResultDataStruct(uy, "Uy", EnumDataType.PetiteDistance, false);
            Uz = new ResultDataStruct(uz, "Uz", EnumDataType.PetiteDistance, false);
            Un = new ResultDataStruct(un, "Un", EnumDataType.PetiteDistance, false);
            DeltaUx = new ResultDataStruct(deltaUx, "dUx", EnumDataType.PetiteDistance, false);
            DeltaUy = new ResultDataStruct(deltaUy, "dUy", EnumDataType.PetiteDistance, false);
            DeltaUz = new ResultDataStruct(deltaUz, "dUz", EnumDataType.PetiteDistance, false);
            DeltaUn = new ResultDataStruct(deltaUn, "dUn", EnumDataType.PetiteDistance, false);
            IsTriangle = isTriangle;
        }


        public int NumPlaque { get; }
        public int Ecran { get; }
        public int NumPoint { get; }
        public ResultDataStruct X { get; }
        public ResultDataStruct Y { get; }
        public ResultDataStruct Z { get; }
        public ResultDataStruct Ux { get; }
        public ResultDataStruct Uy { get; }
        public ResultDataStruct Uz { get; }
        public ResultDataStruct Un { get; }
        public ResultDataStruct DeltaUx { get; }
        public ResultDataStruct DeltaUy { get; }
        public ResultDataStruct DeltaUz { get; }
        public ResultDataStruct DeltaUn { get; }
        public bool IsTriangle { get; }
    }
}
