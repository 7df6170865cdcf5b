namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Etat du sol d'un côté de l'écran à un niveau, tel que le calcul le renvoie (code entier,
    /// voir LigneResultatsELS.GetEtatFromInt).
    /// </summary>
    public enum EnumEtatSol
    {
        /// <summary>Etat non renseigné ou code inconnu.</summary>
        NotSet = -1,
        /// <summary>Sol en comportement élastique.</summary>
        Elastique = 0,
        /// <summary>Sol à la poussée limite.</summary>
        Poussee = 1,
        /// <summary>Sol à la butée limite.</summary>
        Butee = 2,
        /// <summary>Sol décollé de l'écran.</summary>
        Decolle = 3
    }
}
