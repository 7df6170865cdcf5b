using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Common base for the Balay and Schmitt methods; it holds the layer's α and Em.
    /// </summary>
    public abstract class AssistantBalaySchmitt : Assistant
    {
        /// <summary>
        /// Coefficient alpha de la méthode du MEXP rheologique de la Methode Balay et Schmitt
        /// </summary>
        public Data CoefficientRheologiqueCouche
        {
            get;
            set;
        }

        /// <summary>
        /// Module de déformation Em de la methode du MEXP rheologique de la Methode Balay ou Schmitt
        /// </summary>
        public Data ModuleDeformationPressiometriqueCouche
        {
            get;
            set;
        }

        /// <summary>
        /// Instance de l'AssistantCoefRheologiqueAlpha servant à determiner CoefficientRheologiqueCouche
        /// </summary>
        public AssistantCoefRheologiqueAlpha AssistantCoefRheologiqueAlpha
        {
            get;
            set;
        }

        /// <summary>
        /// Constructeur d'un  abstrait de AssistantBalaySchmitt
        /// </summary>
        protected AssistantBalaySchmitt()
        {
            CoefficientRheologiqueCouche = new Data("α", EnumDataType.SansUnite, isVoid: false);
            ModuleDeformationPressiometriqueCouche = new Data("Em", EnumDataType.Rigidite, isVoid: false);
            // A null sub-assistant means α was entered directly rather than derived.
            AssistantCoefRheologiqueAlpha = null;
        }

        /// <summary>
        /// Méthode de copie des attributs d'un assistant dans un autre
        /// </summary>
        /// <param name="source"> Assistant source de copie</param>
        public void CopyFrom(AssistantBalaySchmitt source)
        {
            CoefficientRheologiqueCouche.CopyFrom(source.CoefficientRheologiqueCouche);
            ModuleDeformationPressiometriqueCouche.CopyFrom(source.ModuleDeformationPressiometriqueCouche);
            // The sub-assistant is deep-copied, so the two assistants never share it; a null
            // source clears the target.
            if (source.AssistantCoefRheologiqueAlpha != null)
            {
                AssistantCoefRheologiqueAlpha = new AssistantCoefRheologiqueAlpha();
                AssistantCoefRheologiqueAlpha.CopyFrom(source.AssistantCoefRheologiqueAlpha);
            }
            else
            {
                AssistantCoefRheologiqueAlpha = null;
            }

            ErrorMessages.CopyFrom(source.ErrorMessages);
        }
    }
}
