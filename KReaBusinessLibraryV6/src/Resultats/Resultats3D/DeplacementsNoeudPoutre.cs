/*
 * Holds one node's displacement result on a beam: beam index, point number, the x, y, z position
 * and displacements Ux, Uy, Uz with their deltas. Each double is wrapped in a ResultDataStruct:
 * coordinates as DistanceCote, displacements as PetiteDistance, all with false as the last
 * argument. Unlike the plate record it has no screen number, no Un value and no triangle flag. It
 * also does not implement IPlaqueResultat, so it cannot be passed where that interface is
 * expected.
 */
using System;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D {
    public readonly struct DeplacementsNoeudPoutre {
        /// <summary>
        /// ATTENTION !!! NumPoutre est en fait l'index :
        /// Pour avoir le numéro : fileData.ListPts3DMap[structure.NumPoutre].NumObjet.
        /// </summary>
        public DeplacementsNoeudPoutre(int numPoutre, int numPoint, double x, double y, double z,
            double ux, double uy, double uz, double deltaUx, double deltaUy, double deltaUz) {
            NumPoutre = numPoutre;
            NumPoint = numPoint;
            X = new ResultDataStruct(x, "x", EnumDataType.DistanceCote, false);
            Y = new ResultDataStruct(y, "y", EnumDataType.DistanceCote, false);
            Z = new ResultDataStruct(z, "z", EnumDataType.DistanceCote, false);
            // Displacements use PetiteDistance rather than DistanceCote, so the two groups carry
            // different data types even though both are lengths.
            Ux = new ResultDataStruct(ux, "Ux", EnumDataType.PetiteDistance, false);
            Uy = new ResultDataStruct(uy, "Uy", EnumDataType.PetiteDistance, false);
            Uz = new ResultDataStruct(uz, "Uz", EnumDataType.PetiteDistance, false);
            DeltaUx = new ResultDataStruct(deltaUx, "dUx", EnumDataType.PetiteDistance, false);
            DeltaUy = new ResultDataStruct(deltaUy, "dUy", EnumDataType.PetiteDistance, false);
            DeltaUz = new ResultDataStruct(deltaUz, "dUz", EnumDataType.PetiteDistance, false);
        }


        /// <summary>
        /// ATTENTION !!! NumPoutre correspond à l'Index utilisé par ElementFini :
        /// Pour avoir le numéro : fileData.ListPts3DMap[structure.NumPoutre].NumObjet.
        /// </summary>
        public int NumPoutre { get; }

        public int NumPoint { get; }

        public ResultDataStruct X { get; }
        public ResultDataStruct Y { get; }
        public ResultDataStruct Z { get; }
        public ResultDataStruct Ux { get; }
        public ResultDataStruct Uy { get; }
        public ResultDataStruct Uz { get; }
        public ResultDataStruct DeltaUx { get; }
        public ResultDataStruct DeltaUy { get; }
        public ResultDataStruct DeltaUz { get; }


    }
}
