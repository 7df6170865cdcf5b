/*
 * Computes the reaction coefficient kh from the layer modulus Em, the coefficient α and the
 * parameter a, on top of AssistantBalaySchmitt, which holds Em, α and an optional α sub-assistant.
 * CheckIntegrity re-initializes the three inputs, format-checks them and requires each to be
 * strictly positive. CoefficientReaction recomputes kh from the current values on every read, and
 * GetLineToPrintWizard packs the three inputs and kh for printing.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantBalay : AssistantBalaySchmitt
    {
        /// <summary>
        /// Representation interne de la longeur caracteristique
        /// </summary>
        public Data ParametreDimensionnel
        {
            get;
            set;
        }

        /// <summary>
        /// Methode interne du calcul du coefficient de réaction
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data CoefficientReaction
        {
            // Derived on each read and excluded from XML serialization, so it is never stored and
            // always follows the current inputs.
            get
            {
                // kh = Em / (α·a/2 + 0.133·(9a)^α). Example with a = 2, α = 0.5 and Em = 10: α·a/2
                // = 0.5, 18^0.5 ≈ 4.243, so the denominator ≈ 0.5 + 0.564 = 1.064 and kh ≈ 9.40.
                // If any input is null or void, or the denominator is exactly zero, kh is returned
                // without a computed value.
                Data data = new Data("kh", EnumDataType.CoefficientReaction);
                if (!DataHelper.IsNullOrVoid(ParametreDimensionnel) && !DataHelper.IsNullOrVoid(ModuleDeformationPressiometriqueCouche) && !DataHelper.IsNullOrVoid(CoefficientRheologiqueCouche))
                {
                    double d = CoefficientRheologiqueCouche.Value * ParametreDimensionnel.Value / 2.0;
                    double x = Math.Pow(9.0 * ParametreDimensionnel.Value, CoefficientRheologiqueCouche.Value);
                    double d2 = d + 0.133 * x;
                    if (d2 != 0.0)
                    {
                        data.Value = ModuleDeformationPressiometriqueCouche.Value / d2;
                    }
                }

                return data;
            }
        }

        /// <summary>
        /// Constructeur de l'assistant
        /// </summary>
        public AssistantBalay()
        {
            // The base constructor already creates α and Em, so only a is added here.
            ParametreDimensionnel = new Data("a", EnumDataType.DistanceCote, isVoid: false);
        }

        /// <summary>
        /// Methode de copie des attributs d'un assitant dans un autre
        /// </summary>
        /// <param name="source">Assitant la source de copy</param>
        public void CopyFrom(AssistantBalay source)
        {
            // The base copy transfers α, Em and the error messages, and it makes a fresh copy of
            // the α sub-assistant or sets it to null. It does not cover a.
            base.CopyFrom(source);
            ParametreDimensionnel.CopyFrom(source.ParametreDimensionnel);
            ModuleDeformationPressiometriqueCouche.CopyFrom(source.ModuleDeformationPressiometriqueCouche);
            CoefficientRheologiqueCouche.CopyFrom(source.CoefficientRheologiqueCouche);
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Methode de verification de l'intégrité des données de l'assistant Calcul coefficient de réaction Balay
        /// </summary>
        /// <returns>Vrai si il n'y pas d'erreur sinon faux</returns>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            CoefficientRheologiqueCouche = DataHelper.GetInitializedData(CoefficientRheologiqueCouche, "α", EnumDataType.SansUnite, isVoid: false);
            ModuleDeformationPressiometriqueCouche = DataHelper.GetInitializedData(ModuleDeformationPressiometriqueCouche, "Em", EnumDataType.Rigidite, isVoid: false);
            ParametreDimensionnel = DataHelper.GetInitializedData(ParametreDimensionnel, "a", EnumDataType.DistanceCote, isVoid: false);
            Data data = DataHelper.CheckDataFormat(ParametreDimensionnel, ErrorMessages);
            Data data2 = DataHelper.CheckDataFormat(CoefficientRheologiqueCouche, ErrorMessages);
            Data data3 = DataHelper.CheckDataFormat(ModuleDeformationPressiometriqueCouche, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(data))
            {
                ParametreDimensionnel.CopyFrom(data);
                // Zero and negative inputs are rejected. An a below zero makes the base of (9a)^α
                // negative, and Math.Pow then returns NaN for a fractional α. An Em at or below
                // zero would give a kh at or below zero.
                if (data.Value <= 0.0)
                {
                    AddError(ParametreDimensionnel, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(data2))
            {
                CoefficientRheologiqueCouche.CopyFrom(data2);
                if (data2.Value <= 0.0)
                {
                    AddError(CoefficientRheologiqueCouche, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(data3))
            {
                ModuleDeformationPressiometriqueCouche.CopyFrom(data3);
                if (data3.Value <= 0.0)
                {
                    AddError(ModuleDeformationPressiometriqueCouche, "AssistantCoefPartielsForm.DataSuperieurZero");
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Retourner l'interface LineToPrintWizards qui contient les données à passer au templates pour l'impression des données
        /// </summary>
        /// <returns></returns>
        public LineToPrintWizardKhBalay GetLineToPrintWizard()
        {
            // kh is evaluated at this call, so the printed value matches the inputs as they are
            // now.
            return new LineToPrintWizardKhBalay
            {
                Em = new Data(ModuleDeformationPressiometriqueCouche),
                Alpha = new Data(CoefficientRheologiqueCouche),
                A = new Data(ParametreDimensionnel),
                Kh = new Data(CoefficientReaction)
            };
        }
    }
}
