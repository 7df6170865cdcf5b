namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action 3D rattachée à un écran de la structure (0 : tous les écrans).
    /// </summary>
    public interface IChoiceScreen
    {
        /// <summary>
        /// Numéro de l'écran concerné par l'action, 0 si l'action porte sur tous les écrans.
        /// </summary>
        int NumeroEcran { get; }
    }
}
