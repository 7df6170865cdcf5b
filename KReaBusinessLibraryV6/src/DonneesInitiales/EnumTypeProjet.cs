namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Type de projet : écran simple, écran double, écran 3D ou ouvrage.
    /// Plusieurs noms désignent la même valeur ; le sérialiseur XML écrit le premier et lit tous les noms.
    /// </summary>
    public enum EnumTypeProjet
    {
        /// <summary>
        /// Un seul écran (mono-paroi).
        /// </summary>
        SimpleEcran = 0,
        MonoParoi = SimpleEcran,
        Ecran = SimpleEcran,

        /// <summary>
        /// Deux écrans (paroi double, multi-parois).
        /// </summary>
        DoubleEcran = 1,
        DoubleParoi = DoubleEcran,
        ParoiDouble = DoubleEcran,
        MultiP = DoubleEcran,

        /// <summary>
        /// Écrans en 3D.
        /// </summary>
        Ecran3D = 2,
        Paroi3D = Ecran3D,

        /// <summary>
        /// Ouvrage (sans résultats d'écran).
        /// </summary>
        Ouvrage = 3
    }
}
