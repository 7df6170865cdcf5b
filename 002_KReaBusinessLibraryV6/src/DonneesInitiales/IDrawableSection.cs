using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Section d'écran (2D ou 3D) que l'on peut dessiner : un niveau bas et une valeur tracée.
    /// </summary>
    public interface IDrawableSection
    {
        /// <summary>
        /// Niveau bas de la section.
        /// </summary>
        Data BottomForDrawing { get; }

        /// <summary>
        /// Valeur tracée pour la section.
        /// </summary>
        Data ValueForDrawing { get; }
    }
}
