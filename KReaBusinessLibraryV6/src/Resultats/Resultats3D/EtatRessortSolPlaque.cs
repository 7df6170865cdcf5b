/*
 * Holds, for one point of a plate, the plate number, the x, y, z position and three integer values
 * EtatI, EtatE and EtatB, all stored as given. Unlike the other records here, the coordinates stay
 * plain doubles with no ResultDataStruct label or data type.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public readonly struct EtatRessortSolPlaque
    {
        public EtatRessortSolPlaque(int numPlaque, double x, double y, double z, int etatI, int etatE, int etatB)
        {
            NumPlaque = numPlaque;
            X = x;
            Y = y;
            Z = z;
            EtatI = etatI;
            EtatE = etatE;
            EtatB = etatB;
        }

        public int NumPlaque { get; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public int EtatI { get; }
        public int EtatE { get; }
        public int EtatB { get; }
    }
}
