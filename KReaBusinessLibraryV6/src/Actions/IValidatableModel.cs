namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Modèle dont on peut contrôler la cohérence des données.
    /// </summary>
    public interface IValidatableModel
    {
    }
}
