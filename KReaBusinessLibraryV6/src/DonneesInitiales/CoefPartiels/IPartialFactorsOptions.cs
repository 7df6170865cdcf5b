namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    /// <summary>
    /// Porteur d'un choix de coefficients partiels : une norme choisie et, pour un choix personnalisé, ses valeurs.
    /// </summary>
    public interface IPartialFactorsOptions
    {
        /// <summary>
        /// Jeu de coefficients partiels choisi.
        /// </summary>
        ProgramCoefficientsPartiels.EnumCoefficientsPartiels SelectedPartialCoef { get; set; }

        /// <summary>
        /// Valeurs personnalisées des coefficients partiels.
        /// </summary>
        CoefficientsPartiels PersonalizedPartialCoef { get; set; }
    }
}
