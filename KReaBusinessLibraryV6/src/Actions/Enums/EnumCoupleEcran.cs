namespace KReaBusinessLibraryV6.Actions.Enums
{
    /// <summary>
    /// Couple d'écrans en vis-à-vis auquel un point est rattaché.
    /// </summary>
    public enum EnumCoupleEcran
    {
        /// <summary>
        /// Écrans 1 et 3.
        /// </summary>
        Ecran1Ecran3
    }
}
