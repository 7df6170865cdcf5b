using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Base commune des assistants : porte la liste des messages d'erreur remplie par CheckIntegrity.
    /// </summary>
    public abstract class Assistant
    {
        /// <summary>
        /// Messages d'erreur du dernier contrôle. Non sérialisé : la liste est recréée vide au chargement.
        /// </summary>
        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        /// <summary>
        /// Vrai si au moins un message d'erreur est présent.
        /// </summary>
        [XmlIgnore]
        public bool HasError => ErrorMessages != null && ErrorMessages.HasError;

        protected Assistant()
        {
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Vérifie la validité et la cohérence des données de l'assistant.
        /// </summary>
        /// <returns>Vrai si ok, Faux sinon</returns>
        public virtual bool CheckIntegrity()
        {
            return !HasError;
        }

        /// <summary>
        /// Ajoute une erreur à l'assistant, et à la donnée concernée si elle n'est pas null.
        /// </summary>
        /// <param name="data">La donnée associée à l'erreur</param>
        /// <param name="message">Le message d'erreur</param>
        public void AddError(Data data, string message)
        {
            ErrorMessages.Add(message);
            data?.ErrorMessages.Add(message);
        }
    }
}
