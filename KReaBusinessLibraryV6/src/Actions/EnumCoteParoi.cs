namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Côté de la paroi où s'applique une action ou un sol.
    /// </summary>
    public enum EnumCoteParoi
    {
        Gauche,
        Droite,
        GaucheEtDroite,
        /// <summary>
        /// Face avant d'un écran, pour le calcul des zones de sol (l'autre face est la face arrière).
        /// </summary>
        Avant
    }
}
