/*
 * Validates three inputs and derives the reaction coefficient kh = 2·(Em/α)^(4/3) / EI^(1/3). EI,
 * the mean inertia product of the screen, is declared here; Em and α are inherited from the base.
 * CoefficientReaction is recomputed on every read and excluded from XML serialization.
 * CheckIntegrity normalises the inputs and requires each to be strictly positive.
 * GetLineToPrintWizard snapshots the inputs together with the current kh.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantSchmitt : AssistantBalaySchmitt
    {
        public Data ProduitInertieMoyenEcran { get; set; }
        [XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                // kh is returned without its Value set when any input is null or void, when α is
                // zero, when EI^(1/3) is zero, or when the result is NaN or infinite.
                Data kh = new Data("kh", EnumDataType.CoefficientReaction, true);
                if (!DataHelper.IsNullOrVoid(ProduitInertieMoyenEcran)
                    && !DataHelper.IsNullOrVoid(ModuleDeformationPressiometriqueCouche)
                    && !DataHelper.IsNullOrVoid(CoefficientRheologiqueCouche)
                    && CoefficientRheologiqueCouche.Value != 0)
                {
                    // For example, Em/α = 8 gives 8^(4/3) = 16, and EI = 27 gives 27^(1/3) = 3.
                    // The result is kh = 2·16/3 ≈ 10.67.
                    double Em_alpha = Math.Pow(ModuleDeformationPressiometriqueCouche.Value / CoefficientRheologiqueCouche.Value, 4.0 / 3.0);
                    double EIm_unSurTrois = Math.Pow(ProduitInertieMoyenEcran.Value, 1.0 / 3.0);

                    if (EIm_unSurTrois != 0)
                    {
                        double kh_value = 2 * Em_alpha / EIm_unSurTrois;
                        // Math.Pow returns NaN for a negative base raised to a fractional power,
                        // for instance a negative EI or a negative Em/α. Such results are left
                        // unset instead of being stored.
                        if (! double.IsNaN(kh_value) && ! double.IsInfinity(kh_value))
                        {
                            kh.Value = kh_value;
                        }
                    }
                }

                return kh;
            }
        }

        /// <summary>
        /// Only EI is created here. CheckIntegrity reinitialises all three inputs through
        /// GetInitializedData before reading them.
        /// </summary>
        public AssistantSchmitt()
        {
            ProduitInertieMoyenEcran = new Data("EI", EnumDataType.ProduitInertie, true);
        }

        /// <summary>
        /// base.CopyFrom runs first, then the three inputs and the error messages are overwritten
        /// from the source. Members on both sides must be non-null.
        /// </summary>
        public void CopyFrom(AssistantSchmitt source)
        {
            base.CopyFrom(source);
            ProduitInertieMoyenEcran.CopyFrom(source.ProduitInertieMoyenEcran);
            ModuleDeformationPressiometriqueCouche.CopyFrom(source.ModuleDeformationPressiometriqueCouche);
            CoefficientRheologiqueCouche.CopyFrom(source.CoefficientRheologiqueCouche);
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        public override bool CheckIntegrity()
        {
            // The order is: clear the errors, initialise the three inputs, format-check all three,
            // then copy back and test the signs. This way every format error is collected in a
            // single pass.
            ErrorMessages.Clear();

            CoefficientRheologiqueCouche = DataHelper.GetInitializedData(CoefficientRheologiqueCouche, "α", EnumDataType.SansUnite);
            ModuleDeformationPressiometriqueCouche = DataHelper.GetInitializedData(ModuleDeformationPressiometriqueCouche, "Em", EnumDataType.Rigidite);
            ProduitInertieMoyenEcran = DataHelper.GetInitializedData(ProduitInertieMoyenEcran, "EI", EnumDataType.ProduitInertie, true);

            Data checkedCoefficientRheologiqueCouche = DataHelper.CheckDataFormat(CoefficientRheologiqueCouche, ErrorMessages);
            Data checkedModuleDeformationPressiometriqueCouche = DataHelper.CheckDataFormat(ModuleDeformationPressiometriqueCouche, ErrorMessages);
            Data checkedProduitInertieMoyenEcran = DataHelper.CheckDataFormat(ProduitInertieMoyenEcran, ErrorMessages);

            // The sign test reads the checked copy after it has been copied back. A value of zero
            // or below is kept, but records an error.
            if (!DataHelper.IsNullOrVoid(checkedCoefficientRheologiqueCouche))
            {
                CoefficientRheologiqueCouche.CopyFrom(checkedCoefficientRheologiqueCouche);
                if (checkedCoefficientRheologiqueCouche.Value <= 0)
                {
                    AddError(CoefficientRheologiqueCouche, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(checkedModuleDeformationPressiometriqueCouche))
            {
                ModuleDeformationPressiometriqueCouche.CopyFrom(checkedModuleDeformationPressiometriqueCouche);
                if (checkedModuleDeformationPressiometriqueCouche.Value <= 0)
                {
                    AddError(ModuleDeformationPressiometriqueCouche, "AssistantCoefPartielsForm.DataSuperieurZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(checkedProduitInertieMoyenEcran))
            {
                ProduitInertieMoyenEcran.CopyFrom(checkedProduitInertieMoyenEcran);
                if (checkedProduitInertieMoyenEcran.Value <= 0)
                {
                    AddError(ProduitInertieMoyenEcran, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            return (!HasError);
        }

        /// <summary>
        /// Each value is wrapped in a new Data. Kh evaluates CoefficientReaction at this moment,
        /// and CheckIntegrity is not called, so the line shows current values, valid or not.
        /// </summary>
        public LineToPrintWizardKhSchmitt GetLineToPrintWizard()
        {
            LineToPrintWizardKhSchmitt lineToPrintWizardKhSchmitt = new LineToPrintWizardKhSchmitt()
            {
                Em = new Data(ModuleDeformationPressiometriqueCouche),
                Alpha = new Data(CoefficientRheologiqueCouche),
                EI = new Data(ProduitInertieMoyenEcran),
                Kh = new Data(CoefficientReaction)
            };
            return lineToPrintWizardKhSchmitt;
        }
    }
}
