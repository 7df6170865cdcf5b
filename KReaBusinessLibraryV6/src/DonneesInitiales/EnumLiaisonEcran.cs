namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Type de liaison entre les écrans de la structure 3D.
    /// </summary>
    public enum EnumLiaisonEcran
    {
        /// <summary>
        /// Encastrement parfait entre écrans.
        /// </summary>
        EncastrementParfait
    }
}
