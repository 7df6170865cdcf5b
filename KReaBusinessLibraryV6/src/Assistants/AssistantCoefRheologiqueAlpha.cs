/*
 * Holds the chosen soil state and derives its soil type and rheological parameter by lookup in the
 * shared ProgramSoilType instance, so both values follow EtatSol without being stored. Since there
 * is no numeric input, CheckIntegrity only clears earlier errors.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantCoefRheologiqueAlpha : Assistant
    {
        public const ProgramSoilType.EnumSoilTypeState EtatSolDefaultValue = ProgramSoilType.EnumSoilTypeState.Tourbe_NormalementConsolide;

        public ProgramSoilType.EnumSoilTypeState EtatSol { get; set; }

        /// <summary>
        /// Retourne le type de sol correspondant au sol choisi
        /// </summary>
        [XmlIgnore]
        public ProgramSoilType.EnumSoilType TypeSol
        {
            get { return ProgramSoilType.Instance.GetSoilTypeNameFromState(EtatSol); }
        }

        /// <summary>
        /// Retourne le paramètre rhéologique correspondant au sol choisi
        /// </summary>
        [XmlIgnore]
        public Data ParametreRheologique
        {
            // Indexes ProgramSoilType.Instance.SoilTypes with the current state, and the lookup
            // runs again on every read.
            get { return ProgramSoilType.Instance.SoilTypes[EtatSol]; }
        }

        public AssistantCoefRheologiqueAlpha()
        {
            EtatSol = ProgramSoilType.EnumSoilTypeState.Tourbe_NormalementConsolide;
        }

        /// <summary>
        /// Only the state and the error messages are copied, because the type and the parameter
        /// both follow from the state.
        /// </summary>
        public void CopyFrom(AssistantCoefRheologiqueAlpha source)
        {
            EtatSol = source.EtatSol;

            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            return !(HasError);
        }
    }
}
