/*
 * Lets the user pick one of three methods for the reaction coefficient kh (Balay, Schmitt,
 * Chadeisson) and keeps one sub-assistant per method. Reading kh, validation, the origin test and
 * printing are all routed to the sub-assistant named by AssistantSelectionne. A sub-assistant
 * becomes null when it is copied from a source where it is null. CoefficientReaction and
 * CheckIntegrity skip a null selection, but IsFromThisAssistant and GetLineToPrintWizard
 * dereference the selected sub-assistant, so it must be present before those calls.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantCoefficientReaction : Assistant
    {
        /// <summary>
        /// Private copy of the soil given to the constructor; it is readonly, so it is fixed after
        /// construction.
        /// </summary>
        private readonly Soil _selectedSoil;

        /// <summary>
        /// Declaration order sets the underlying values to 0, 1 and 2.
        /// </summary>
        public enum EnumAssistantCoefficientReaction { Balay, Schmitt, Chadeisson }

        /// <summary>
        /// Same value that both constructors assign to AssistantSelectionne.
        /// </summary>
        public const EnumAssistantCoefficientReaction AssistantSelectionneDefaultValue = EnumAssistantCoefficientReaction.Schmitt;

        public EnumAssistantCoefficientReaction AssistantSelectionne { get; set; }

        public AssistantBalay AssistantBalay { get; set; }

        public AssistantSchmitt AssistantSchmitt { get; set; }

        public AssistantChadeisson AssistantChadeisson { get; set; }

        /// <summary>
        /// Recomputed on each read by copying only the numeric value of the selected method's kh
        /// into a new kh Data. It stays empty when that sub-assistant is null or when the selection
        /// matches no case.
        /// </summary>
        [XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                var coefReaction = new Data("kh", EnumDataType.CoefficientReaction, true);

                switch (AssistantSelectionne)
                {
                    case EnumAssistantCoefficientReaction.Balay:
                        if (AssistantBalay != null)
                            coefReaction.Value = AssistantBalay.CoefficientReaction.Value;

                        break;

                    case EnumAssistantCoefficientReaction.Schmitt:
                        if (AssistantSchmitt != null)
                            coefReaction.Value = AssistantSchmitt.CoefficientReaction.Value;

                        break;

                    case EnumAssistantCoefficientReaction.Chadeisson:
                        if (AssistantChadeisson != null)
                            coefReaction.Value = AssistantChadeisson.CoefficientReaction.Value;

                        break;
                }

                return coefReaction;
            }
        }

        /// <summary>
        /// A call with no argument binds to this overload, because C# prefers the candidate that
        /// needs no default arguments.
        /// </summary>
        public AssistantCoefficientReaction()
        {
            _selectedSoil = new Soil();
            AssistantBalay = new AssistantBalay();
            AssistantChadeisson = new AssistantChadeisson();
            AssistantSchmitt = new AssistantSchmitt();
            AssistantSelectionne = EnumAssistantCoefficientReaction.Schmitt;
        }

        /// <summary>
        /// Builds fresh sub-assistants and, if a soil is given, copies it into _selectedSoil and
        /// seeds only the Chadeisson inputs (φ and c) from it. Balay and Schmitt keep their own
        /// defaults.
        /// </summary>
        public AssistantCoefficientReaction(Soil selectedSoil = null)
        {
            _selectedSoil = new Soil();
            AssistantBalay = new AssistantBalay();
            AssistantChadeisson = new AssistantChadeisson();
            AssistantSchmitt = new AssistantSchmitt();

            if (selectedSoil != null)
            {
                _selectedSoil.CopyFrom(selectedSoil, true, true);
                AssistantChadeisson.UpdateDefaultValuesFromSoil(selectedSoil);
            }

            AssistantSelectionne = EnumAssistantCoefficientReaction.Schmitt;
        }

        /// <summary>
        /// true si dataKH provient de cet assistant
        /// </summary>
        /// <param name="dataKH"></param>
        /// <returns>true si dataKH provient de cet assistant</returns>
        public bool IsFromThisAssistant(Data dataKH)
        {
            var retour = false;

            if (!dataKH.IsVoid)
            {
                switch (AssistantSelectionne)
                {
                    case EnumAssistantCoefficientReaction.Balay:
                        retour = AssistantBalay.CoefficientReaction.IsVoid
                            ? false
                            : AssistantBalay.CoefficientReaction.DisplayValue == dataKH.DisplayValue;
                        break;

                    case EnumAssistantCoefficientReaction.Schmitt:
                        retour = AssistantSchmitt.CoefficientReaction.IsVoid
                            ? false
                            : AssistantSchmitt.CoefficientReaction.DisplayValue == dataKH.DisplayValue;
                        break;

                    case EnumAssistantCoefficientReaction.Chadeisson:
                        retour = AssistantChadeisson.CoefficientReaction.IsVoid
                            ? false
                            : AssistantChadeisson.CoefficientReaction.DisplayValue == dataKH.DisplayValue;
                        break;
                }
            }

            return retour;
        }

        /// <summary>
        /// Builds new sub-assistants and copies into them, so this object shares none of them with
        /// source, and a null in source yields a null here. Each new AssistantChadeisson rebuilds
        /// its curve tables in its constructor.
        /// </summary>
        public void CopyFrom(AssistantCoefficientReaction source)
        {
            if (source.AssistantBalay != null)
            {
                AssistantBalay = new AssistantBalay();
                AssistantBalay.CopyFrom(source.AssistantBalay);
            }
            else
                AssistantBalay = null;

            if (source.AssistantChadeisson != null)
            {
                AssistantChadeisson = new AssistantChadeisson();
                AssistantChadeisson.CopyFrom(source.AssistantChadeisson);
            }
            else
                AssistantChadeisson = null;

            if (source.AssistantSchmitt != null)
            {
                AssistantSchmitt = new AssistantSchmitt();
                AssistantSchmitt.CopyFrom(source.AssistantSchmitt);
            }
            else
                AssistantSchmitt = null;

            // The selection is copied after the sub-assistants, so it may name one that source
            // left null.
            AssistantSelectionne = source.AssistantSelectionne;

            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Checks only the selected method's inputs, and only for format. Each input is reformatted
        /// by DataHelper.CheckDataFormat into this object's ErrorMessages and written back when the
        /// result is not null or void. The range checks of AssistantChadeisson.CheckIntegrity are
        /// not run here, and a null selected sub-assistant adds no errors.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            // Holders for the reformatted values; each branch fills only those of its own method.
            Data moduleDeformationPressiometrique = null;
            Data coeffRheologiqueCouche = null;

            Data parametreDimensionnel = null;
            Data produitInertieMoyenEcran = null;

            Data anlgleFrottement = null;
            Data cohesion = null;

            switch (AssistantSelectionne)
            {
                case EnumAssistantCoefficientReaction.Balay:
                    if (AssistantBalay != null)
                    {
                        moduleDeformationPressiometrique = DataHelper.CheckDataFormat(AssistantBalay.ModuleDeformationPressiometriqueCouche, ErrorMessages);
                        coeffRheologiqueCouche = DataHelper.CheckDataFormat(AssistantBalay.CoefficientRheologiqueCouche, ErrorMessages);

                        parametreDimensionnel = DataHelper.CheckDataFormat(AssistantBalay.ParametreDimensionnel, ErrorMessages);

                        if (!DataHelper.IsNullOrVoid(moduleDeformationPressiometrique))
                            AssistantBalay.ModuleDeformationPressiometriqueCouche.CopyFrom(moduleDeformationPressiometrique);
                        if (!DataHelper.IsNullOrVoid(coeffRheologiqueCouche))
                            AssistantBalay.CoefficientRheologiqueCouche.CopyFrom(coeffRheologiqueCouche);
                        if (!DataHelper.IsNullOrVoid(parametreDimensionnel))
                            AssistantBalay.ParametreDimensionnel.CopyFrom(parametreDimensionnel);
                    }

                    break;

                case EnumAssistantCoefficientReaction.Schmitt:
                    if (AssistantSchmitt != null)
                    {
                        moduleDeformationPressiometrique = DataHelper.CheckDataFormat(AssistantSchmitt.ModuleDeformationPressiometriqueCouche, ErrorMessages);
                        coeffRheologiqueCouche = DataHelper.CheckDataFormat(AssistantSchmitt.CoefficientRheologiqueCouche, ErrorMessages);

                        produitInertieMoyenEcran = DataHelper.CheckDataFormat(AssistantSchmitt.ProduitInertieMoyenEcran, ErrorMessages);

                        // A value that reformats to null or void is not written back, so the
                        // original input stays in place.
                        if (!DataHelper.IsNullOrVoid(moduleDeformationPressiometrique))
                            AssistantSchmitt.ModuleDeformationPressiometriqueCouche.CopyFrom(moduleDeformationPressiometrique);
                        if (!DataHelper.IsNullOrVoid(coeffRheologiqueCouche))
                            AssistantSchmitt.CoefficientRheologiqueCouche.CopyFrom(coeffRheologiqueCouche);
                        if (!DataHelper.IsNullOrVoid(produitInertieMoyenEcran))
                            AssistantSchmitt.ProduitInertieMoyenEcran.CopyFrom(produitInertieMoyenEcran);
                    }

                    break;

                case EnumAssistantCoefficientReaction.Chadeisson:
                    if (AssistantChadeisson != null)
                    {
                        anlgleFrottement = DataHelper.CheckDataFormat(AssistantChadeisson.AngleFrottement, ErrorMessages);
                        cohesion = DataHelper.CheckDataFormat(AssistantChadeisson.Cohesion, ErrorMessages);

                        if (!DataHelper.IsNullOrVoid(anlgleFrottement))
                            AssistantChadeisson.AngleFrottement.CopyFrom(anlgleFrottement);
                        if (!DataHelper.IsNullOrVoid(cohesion))
                            AssistantChadeisson.Cohesion.CopyFrom(cohesion);
                    }

                    break;
            }

            // The result reflects only the errors added for the selected method since the clear
            // above.
            return !HasError;
        }

        /// <summary>
        /// Takes the selected method's print line and stamps it with the action and the layer name.
        /// It returns null when the selection matches no case.
        /// </summary>
        public LineToPrintWizard GetLineToPrintWizard(string libelle, string nomSol)
        {
            LineToPrintWizardSols lineToPrintWizard = null;

            switch (AssistantSelectionne)
            {
                case EnumAssistantCoefficientReaction.Balay:
                    lineToPrintWizard = AssistantBalay.GetLineToPrintWizard();
                    break;

                case EnumAssistantCoefficientReaction.Schmitt:
                    lineToPrintWizard = AssistantSchmitt.GetLineToPrintWizard();
                    break;

                case EnumAssistantCoefficientReaction.Chadeisson:
                    lineToPrintWizard = AssistantChadeisson.GetLineToPrintWizard();
                    break;
            }

            if (lineToPrintWizard != null)
            {
                lineToPrintWizard.Action = libelle;
                lineToPrintWizard.NomCouche = nomSol;
            }

            return lineToPrintWizard;
        }
    }
}
