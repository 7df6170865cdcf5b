using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Ligne de données d'un ancien fichier de calcul : un mot-clé suivi de paramètres.
    /// </summary>
    public interface IDataLineDescriptor
    {
        /// <summary>
        /// Mot-clé en tête de ligne.
        /// </summary>
        string MotCle { get; }

        /// <summary>
        /// Paramètre brut à l'index donné.
        /// </summary>
        string Parametres(int index);

        /// <summary>
        /// Paramètre à l'index donné, lu comme un nombre et converti dans l'unité du type de donnée.
        /// </summary>
        double ParametreValueConverted(int index, EnumDataType dataType);

        /// <summary>
        /// Tous les paramètres de la ligne mis bout à bout (un nom qui contient des espaces par exemple).
        /// </summary>
        string ParametresConcat();
    }
}
