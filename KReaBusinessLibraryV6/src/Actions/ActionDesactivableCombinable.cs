using System.Xml.Serialization;

using KReaBusinessLibraryV6.CasDeCharges;

namespace KReaBusinessLibraryV6.Actions
{

    /// <summary>
    /// Classe qui permet de créer un lien vers une action désactivée.
    /// Partagé entre les actions DALLE/RETENUE
    /// </summary>
    public abstract class ActionDesactivableCombinable : ActionDesactivable, ICombinable
    {
        protected override bool IsDesactivatedByExcRemb()
        {
            return true;
        }
        private Famille _familly;
        public Famille Familly
        {
            get
            {
                // Non-active actions take the family from their target, resolved recursively, or
                // null with no target.
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    return _familly;
                }
                else
                {
                    return ((ICombinable)ActionCible)?.Familly;
                }
            }
            set { _familly = value; }
        }

        protected ActionDesactivableCombinable()
        {
        }
    }
}
