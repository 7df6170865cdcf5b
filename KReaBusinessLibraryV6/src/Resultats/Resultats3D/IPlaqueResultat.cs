using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Résultat en un point d'une plaque du maillage 3D, repéré par sa plaque, son écran et ses
    /// coordonnées.
    /// </summary>
    public interface IPlaqueResultat
    {
        int NumPlaque { get; }
        int Ecran { get; }
        bool IsTriangle { get; }
        ResultDataStruct X { get; }
        ResultDataStruct Y { get; }
    }
}
