namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Sens de saisie des niveaux du projet : en cotes (altitudes, croissantes vers le haut)
    /// ou en profondeurs (croissantes vers le bas). Plusieurs noms désignent la même valeur.
    /// </summary>
    public enum EnumTypeProjetCotesProfondeurs
    {
        /// <summary>
        /// Niveaux en cotes (altimétriques, NGF) : la tête d'écran a la plus grande valeur.
        /// </summary>
        Cotes = 0,
        CotesNGF = Cotes,
        Cote = Cotes,
        Altimetriques = Cotes,
        Excavation = Cotes,
        TeteEcranEntree = Cotes,

        /// <summary>
        /// Niveaux en profondeurs : le pied d'écran a la plus grande valeur.
        /// </summary>
        Profondeurs = 1,
        PiedEcranEntree = Profondeurs
    }
}
