namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Modèle dont on peut contrôler la cohérence des données.
    /// </summary>
    public interface IValidatableModel
    {
        /// <summary>
        /// Contrôle les données ; renvoie faux si une erreur est trouvée.
        /// </summary>
        bool CheckIntegrity();
    }
}
