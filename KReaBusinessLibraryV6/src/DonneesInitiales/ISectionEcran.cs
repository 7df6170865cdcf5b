namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Section d'un écran 2D.
    /// </summary>
    public interface ISectionEcran
    {
    }
}
