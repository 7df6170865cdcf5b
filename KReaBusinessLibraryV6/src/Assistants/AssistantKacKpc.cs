/*
 * Computes two stiffness coefficients, Kac and Kpc, from a soil friction angle φ' in degrees and
 * two unitless obliquity ratios, δa/φ and δp/φ. Each ratio is multiplied by φ' to give an
 * obliquity angle in degrees. Kac uses the thrust angle δa and Kpc uses the passive angle δp, each
 * in a closed-form expression evaluated in radians. CheckIntegrity reformats the three inputs and
 * limits both ratios to [-1, 1]. The Kpc getter runs CheckIntegrity before computing, while Kac
 * does not. GetLineToPrintWizard packages either coefficient with its inputs for printing.
 */
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;
using System.Xml.Serialization;
using Tools = KReaBusinessLibraryV6.Tools;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Classe d'assistant de calcul des coefficients de raideur Kac et Kpc
    /// </summary>
    public class AssistantKacKpc : Assistant
    {
        /// <summary>
        /// Angle de frottement du sol en °
        /// </summary>
        public ConvertibleData.Data AngleFrottement { get; set; }
        /// <summary>
        /// Rapport de l'obliquité des contraintes de poussée sur l'angle de frottement
        /// </summary>
        public ConvertibleData.Data ObliquiteContraintePoussee { get; set; }
        /// <summary>
        /// Rapport de l'obliquité des contraintes de butée sur l'angle de frottement
        /// </summary>
        public ConvertibleData.Data ObliquteContrainteButee { get; set; }
        /// <summary>
        /// Obliquité des contraintes de poussée par rapport à la normale de l'écran en °
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data ObliquiteContraintePousseeRapportNormaleEcran
        {
            get
            {
                ConvertibleData.Data result = new ConvertibleData.Data("δa", ConvertibleData.EnumDataType.Angle);
                if (!ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquiteContraintePoussee) &&
                    !ConvertibleData.DataHelper.IsNullOrVoid(this.AngleFrottement))
                {
                    // The result is in degrees because φ' is stored in degrees. For example, a
                    // ratio of 0.5 with φ' = 30 gives δa = 15°.
                    result.Value = this.ObliquiteContraintePoussee.Value * this.AngleFrottement.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Obliquité des contraintes de butée par rapport à la normale de l'écran en °
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data ObliquiteContrainteButeeRapportNormaleEcran
        {
            get
            {
                ConvertibleData.Data result = new ConvertibleData.Data("δp", ConvertibleData.EnumDataType.Angle);
                if (!ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquteContrainteButee) &&
                    !ConvertibleData.DataHelper.IsNullOrVoid(this.AngleFrottement))
                {
                    result.Value = this.ObliquteContrainteButee.Value * this.AngleFrottement.Value;
                }
                return result;
            }
        }
        /// <summary>
        /// Coefficient de raideur
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data Kac
        {
            get
            {
                ConvertibleData.Data result = new ConvertibleData.Data("kac", ConvertibleData.EnumDataType.SansUnite);

                if (!ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquiteContraintePoussee) &&
                    !ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquteContrainteButee) &&
                    !ConvertibleData.DataHelper.IsNullOrVoid(this.AngleFrottement))
                {
                    // When φ' = 0 the value 2 is returned directly. The formula below would
                    // otherwise divide by tan(0) and by sin(0).
                    if (AngleFrottement.Value == 0)
                    {
                        result.Value = 2;
                    }
                    else
                    {
                        double phi = Tools.DegreesToRadians(AngleFrottement.Value);
                        double deltaa = Tools.DegreesToRadians(ObliquiteContraintePousseeRapportNormaleEcran.Value);

                        // If |sin δa| exceeds |sin φ|, for example with a ratio above 1 that was
                        // never checked, Asin returns NaN. That NaN reaches term3, and the guard
                        // below then leaves the result void.
                        double teta = Math.Asin(Math.Sin(deltaa) / Math.Sin(phi));
                        double term1 = 1.0 / Math.Tan(phi);
                        double term3 = (Math.Cos(deltaa) - Math.Sin(phi) * Math.Cos(teta));
                        double term4 = (1 + Math.Sin(phi));
                        if (term4 != 0 && !double.IsNaN(term3) && !double.IsNaN(term4))
                        {
                            double term5 = term3 / term4;
                            double term6 = Math.Exp(-1 * (teta - deltaa) * Math.Tan(phi));
                            double term7 = Math.Cos(deltaa);

                            // Worked case with δa = 0 and φ' = 30°: θ = 0, term5 = (1 − 0.5)/(1 +
                            // 0.5) = 1/3, term6 = term7 = 1. Kac = cot 30° × (1 − 1/3) ≈ 1.732 ×
                            // 0.667 ≈ 1.155.
                            result.Value = term1 * (1 - term5 * term6 * term7);
                        }
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Coefficient de raideur
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data Kpc
        {
            get
            {
                ConvertibleData.Data result = new ConvertibleData.Data("Kpc", ConvertibleData.EnumDataType.SansUnite);

                // Reading Kpc has side effects. It clears and rebuilds ErrorMessages and may
                // replace the stored inputs with their reformatted copies before the computation
                // uses them.
                this.CheckIntegrity();

                // If any of the three inputs is void, the coefficient is left void without calling
                // the formula.
                if (ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquiteContraintePoussee) ||
                    ConvertibleData.DataHelper.IsNullOrVoid(this.ObliquteContrainteButee) ||
                    ConvertibleData.DataHelper.IsNullOrVoid(this.AngleFrottement))
                {
                    return result;
                }

                if (AngleFrottement.Value == 0)
                {
                    result.Value = 2;
                }
                else
                {
                    double phi = Tools.DegreesToRadians(AngleFrottement.Value);
                    double deltap = Tools.DegreesToRadians(ObliquiteContrainteButeeRapportNormaleEcran.Value);

                    // This mirrors the Kac computation but uses δp and adds sin φ·cos θ in term3
                    // instead of subtracting it.
                    double teta = Math.Asin(Math.Sin(deltap) / Math.Sin(phi));
                    double term1 = 1.0 / Math.Tan(phi);
                    double term3 = (Math.Cos(deltap) + Math.Sin(phi) * Math.Cos(teta));
                    double term4 = (1 - Math.Sin(phi));

                    // term4 is zero only when sin φ = 1, that is φ' = 90°. The coefficient is then
                    // returned void rather than divided by zero.
                    if (term4 == 0)
                        return result;

                    double term5 = term3 / term4;
                    double term6 = Math.Exp((-1.0 * teta - deltap) * Math.Tan(phi));
                    double term7 = Math.Cos(deltap);

                    // Worked case with δp = 0 and φ' = 30°: θ = 0, term5 = 1.5/0.5 = 3, term6 =
                    // term7 = 1. Kpc = 1.732 × (3 − 1) ≈ 3.464.
                    result.Value = term1 * (term5 * term6 * term7 - 1);
                }
                return result;
            }
        }

        /// <summary>
        /// Constructeur de l'objet par défaut
        /// </summary>
        public AssistantKacKpc()
            : base()
        {
            // The default inputs start empty and carry only their display labels. The angle is
            // typed Angle and both ratios are unitless.
            this.AngleFrottement = new ConvertibleData.Data("φ'", ConvertibleData.EnumDataType.Angle);
            this.ObliquiteContraintePoussee = new ConvertibleData.Data("δa/φ", ConvertibleData.EnumDataType.SansUnite);
            this.ObliquteContrainteButee = new ConvertibleData.Data("δp/φ", ConvertibleData.EnumDataType.SansUnite);
        }
        /// <summary>
        /// Constructeur de l'objet à partir des données fournies
        /// </summary>
        public AssistantKacKpc(ConvertibleData.Data angleFrottement, ConvertibleData.Data obliquiteContraintePoussee, ConvertibleData.Data obliquteContrainteButee)
            : base()
        {
            // The given objects are assigned by reference, so this assistant and the caller share
            // them, and any later change on either side affects both.
            this.AngleFrottement = angleFrottement;
            this.ObliquiteContraintePoussee = obliquiteContraintePoussee;
            this.ObliquteContrainteButee = obliquteContrainteButee;
        }

        /// <summary>
        /// Recopie l'objet passé en paramètre dans l'objet courant
        /// </summary>
        public void CopyFrom(AssistantKacKpc source)
        {
            // Values are copied into the existing Data objects, so these three properties must
            // already be non-null here.
            this.AngleFrottement.CopyFrom(source.AngleFrottement);
            this.ObliquiteContraintePoussee.CopyFrom(source.ObliquiteContraintePoussee);
            this.ObliquteContrainteButee.CopyFrom(source.ObliquteContrainteButee);

            this.ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Vérifie la cohérence des données calculées et l'exactitude des données fournies par l'utilisateur
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Errors are cleared first so that the result reflects only the checks in this call.
            this.ErrorMessages.Clear();

            // Each format check receives the error list and returns a checked Data. That result is
            // copied back into the property only when it is not void.
            ConvertibleData.Data anglefrottement = ConvertibleData.DataHelper.CheckDataFormat(this.AngleFrottement, this.ErrorMessages);
            ConvertibleData.Data raportObliquiteContrainesPoussee = ConvertibleData.DataHelper.CheckDataFormat(this.ObliquiteContraintePoussee, this.ErrorMessages);
            ConvertibleData.Data raportObliquiteContraintesButee = ConvertibleData.DataHelper.CheckDataFormat(this.ObliquteContrainteButee, this.ErrorMessages);

            if (!ConvertibleData.DataHelper.IsNullOrVoid(anglefrottement)) this.AngleFrottement.CopyFrom(anglefrottement);
            if (!ConvertibleData.DataHelper.IsNullOrVoid(raportObliquiteContrainesPoussee))
            {
                this.ObliquiteContraintePoussee.CopyFrom(raportObliquiteContrainesPoussee);
                // The range check applies to the ratio, not to the angle. A value such as 1.2 or
                // −1.5 adds the error, while the value itself is still stored.
                if ((raportObliquiteContrainesPoussee.Value < -1) || (raportObliquiteContrainesPoussee.Value > 1))
                    this.AddError(this.ObliquiteContraintePoussee, "AssistantKacKpcForm.DeltaAPhiHorsLimite");
            }
            if (!ConvertibleData.DataHelper.IsNullOrVoid(raportObliquiteContraintesButee))
            {
                this.ObliquteContrainteButee.CopyFrom(raportObliquiteContraintesButee);
                if ((raportObliquiteContraintesButee.Value < -1) || (raportObliquiteContraintesButee.Value > 1))
                    this.AddError(this.ObliquteContrainteButee, "AssistantKacKpcForm.DeltaPPhiHorsLimite");
            }
            // The return value is the negation of HasError, evaluated after all the checks above.
            return !this.HasError;
        }

        /// <summary>
        /// Assistant de coefficient de raideur Kac et Kpc
        /// </summary>
        public LineToPrintWizardKacKpc GetLineToPrintWizard(bool isKac, string libelle, string nomSol)
        {
            // isKac selects the label key, the ratio shown and the coefficient printed. Each value
            // is wrapped in a new Data. Choosing Kpc evaluates its getter, which runs
            // CheckIntegrity as a side effect.
            return new LineToPrintWizardKacKpc
            {
                Action = libelle,
                NomCouche = nomSol,
                Coefficient = Project.Localizer[isKac ? "KReaPrintAssistantsTab.Kac" : "KReaPrintAssistantsTab.Kpc", Localization.LocalizedGroup.Controls],
                Phi = new ConvertibleData.Data(AngleFrottement),
                DeltaSurPhi = new ConvertibleData.Data(isKac ? ObliquiteContraintePoussee : ObliquteContrainteButee),
                Valeur = new ConvertibleData.Data(isKac ? Kac : Kpc)
            };
        }
    }
}
