using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action qui sait produire ses lignes d'impression.
    /// </summary>
    public interface IPrintableAction
    {
        /// <summary>
        /// Lignes décrivant l'action dans la synthèse du phasage.
        /// </summary>
        List<string> GetStringToPrint(bool forElu);
    }
}
