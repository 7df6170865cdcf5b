using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action regroupant plusieurs actions élémentaires d'un même type (saisie multiple 3D).
    /// </summary>
    public interface IKReaActionMultiple
    {
        /// <summary>
        /// Type des actions élémentaires regroupées.
        /// </summary>
        EnumActions TypeActions { get; }

        /// <summary>
        /// Renvoie les actions élémentaires regroupées.
        /// </summary>
        List<ActionDesactivable> GetActions();
    }
}
