using KReaBusinessLibraryV6.CasDeCharges;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action rattachée à une famille de cas de charges pour les combinaisons.
    /// </summary>
    public interface ICombinable
    {
        /// <summary>
        /// Famille de l'action.
        /// </summary>
        Famille Familly { get; }
    }
}
