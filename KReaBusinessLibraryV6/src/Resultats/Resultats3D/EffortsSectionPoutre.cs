using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D {
    /// <summary>
    /// Immutable internal forces at one beam section. Forces use Effort and moments use Moment,
    /// while Nx and Ny stay unitless and unformatted.
    /// </summary>
    public readonly struct EffortsSectionPoutre{
        /// <param name="numPoutre">
        /// ATTENTION ! CA NE CORRESPOND PAS A LA VALEUR DONNEE PAR "Nom Objet"
        /// Obtenir la valeur voulue flie.ListPts3DMap[numpoutre].NumObjet
        /// 2 POutres peuvent avoir le même Nobjet par exemple si une partie du model est dupliqué. (travée 1 et 3 avec voûte par exemple)
        /// </param>
        public EffortsSectionPoutre(int numPoutre, int numPoint, double x, double y, double z, double n, double vy, double vz, double mx, double my, double mz, double nx, double ny) {
            // Kept as the solver index, not the displayed object number, since duplicated parts of
            // a model can share one object number.
            NumPoutre = numPoutre;
            NumPoint = numPoint;
            X = new ResultDataStruct(x, "x", EnumDataType.DistanceCote, false);
            Y = new ResultDataStruct(y, "y", EnumDataType.DistanceCote, false);
            Z = new ResultDataStruct(z, "z", EnumDataType.DistanceCote, false);
            N = new ResultDataStruct(n, "N", EnumDataType.Effort, false);
            Vy = new ResultDataStruct(vy, "Vy", EnumDataType.Effort, false);
            Vz = new ResultDataStruct(vz, "Vz", EnumDataType.Effort, false);
            Mx = new ResultDataStruct(mx, "Mx", EnumDataType.Moment, false);
            My = new ResultDataStruct(my, "My", EnumDataType.Moment, false);
            Mz = new ResultDataStruct(mz, "Mz", EnumDataType.Moment, false);
            // SansUniteNonFormate keeps Nx and Ny as raw numbers with no unit conversion or
            // formatting.
            Nx = new ResultDataStruct(nx, "Nx", EnumDataType.SansUniteNonFormate, false);
            Ny = new ResultDataStruct(ny, "Ny", EnumDataType.SansUniteNonFormate, false);
        }

        public int NumPoint { get; }
        public int NumPoutre { get; }
        public ResultDataStruct X { get; }
        public ResultDataStruct Y { get; }
        public ResultDataStruct Z { get; }
        public ResultDataStruct N { get; }
        public ResultDataStruct Vy { get; }
        public ResultDataStruct Vz { get; }
        public ResultDataStruct Mx { get; }
        public ResultDataStruct My { get; }
        public ResultDataStruct Mz { get; }
        public ResultDataStruct Nx { get; }
        public ResultDataStruct Ny { get; }
    }
}
