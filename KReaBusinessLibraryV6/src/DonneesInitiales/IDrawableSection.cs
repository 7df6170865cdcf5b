namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Section d'écran (2D ou 3D) que l'on peut dessiner.
    /// </summary>
    public interface IDrawableSection
    {
    }
}
