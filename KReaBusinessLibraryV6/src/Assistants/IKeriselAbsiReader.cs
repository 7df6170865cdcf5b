using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Lecteur des tables de Kérisel &amp; Absi, fourni par l'appelant de la bibliothèque.
    /// </summary>
    public interface IKeriselAbsiReader
    {
        /// <summary>
        /// Lit le coefficient incliné pour le milieu donné et ses quatre paramètres (dans l'ordre propre à chaque milieu).
        /// </summary>
        /// <returns>La manière dont la valeur a été obtenue</returns>
        EnumTypeResultatKerisel GetData(AssistantKeriselAbsi.EnumTypeMilieu typeMilieu, double data1, double data2, double data3, double data4, out Data result);
    }
}
