namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Ligne de résultats ELU d'un écran calculé en équilibre limite (MEL). Elle a les mêmes
    /// colonnes qu'une ligne ELU ; son type indique l'origine MEL de la ligne.
    /// </summary>
    public class LigneResultatsELUMEL : LigneResultatsELU
    {
        public LigneResultatsELUMEL()
        {
        }

        /// <summary>
        /// Mêmes valeurs, dans le même ordre, que le constructeur de LigneResultatsELU.
        /// </summary>
        public LigneResultatsELUMEL(double z, double md, double vd, double phkG, double phkD, double ukG, double ukD, double pakG, double pakD, double pbkG, double pbkD, double pd_eff, double sigvG, double sigvD, double pvte, double n)
            : base(z, md, vd, phkG, phkD, ukG, ukD, pakG, pakD, pbkG, pbkD, pd_eff, sigvG, sigvD, pvte, n)
        {
        }
    }
}
