/*
 * Computes the at-rest earth pressure coefficient k0 = (1 + sin β)(1 − sin φ)·√Roc from the
 * friction angle φ, the ground slope β and the overconsolidation ratio Roc. CheckIntegrity
 * normalises the three inputs and records errors, and the k0 getter returns an empty value while
 * any error is recorded. Validation therefore comes before reading k0 or building the print line.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantCoefficientPousseeTerresRepos : Assistant
    {
        public Data RapportSurconsolidation { get; set; }

        public Data InclinaisonTerrain { get; set; }

        public Data AngleFrottement { get; set; }

        [XmlIgnore]
        public Data CoefficientPousseeTerresRepos
        {
            get
            {
                // Returned empty when errors are recorded or when β or φ is void.
                var k0 = new Data("k0", ConvertibleData.EnumDataType.SansUnite, false);

                if (HasError)
                    return k0;

                if (!DataHelper.IsNullOrVoid(InclinaisonTerrain) && !DataHelper.IsNullOrVoid(AngleFrottement))
                {
                    // Example: φ = 30°, β = 0 and Roc = 4 give (1 + 0)(1 − 0.5)·2 = 1.0, while Roc
                    // = 1 gives 0.5.
                    if (AngleFrottement.Value >= InclinaisonTerrain.Value)
                    {
                        var iTerrainInRadian = Tools.DegreesToRadians(InclinaisonTerrain.Value);
                        var angleFrottementInRadian = Tools.DegreesToRadians(AngleFrottement.Value);
                        var c1 = (1 + System.Math.Sin(iTerrainInRadian));
                        var c2 = (1 - System.Math.Sin(angleFrottementInRadian));

                        k0.Value = c1 * c2 * System.Math.Sqrt(RapportSurconsolidation.Value);
                    }
                    else
                    {
                        // When φ < β the formula does not apply and k0 is fixed at 1.
                        k0.Value = 1;
                    }
                }

                return k0;
            }
        }

        /// <summary>
        /// Roc defaults to 1 and β to 0, so with only φ entered k0 reduces to 1 − sin φ.
        /// </summary>
        public AssistantCoefficientPousseeTerresRepos()
        {
            RapportSurconsolidation = new Data("Roc", 1, ConvertibleData.EnumDataType.SansUnite, false);
            InclinaisonTerrain = new Data("β", 0, ConvertibleData.EnumDataType.Angle, false);
            AngleFrottement = new Data("φ", ConvertibleData.EnumDataType.Angle, false);
        }

        /// <summary>
        /// Assigns the given object as AngleFrottement instead of copying its value the way
        /// CopyFrom does.
        /// </summary>
        public AssistantCoefficientPousseeTerresRepos(Data angle) : this()
        {
            AngleFrottement = angle;
        }

        /// <summary>
        /// Copies values into the existing input objects rather than replacing those objects.
        /// </summary>
        public void CopyFrom(AssistantCoefficientPousseeTerresRepos source)
        {
            this.RapportSurconsolidation.CopyFrom(source.RapportSurconsolidation);
            this.InclinaisonTerrain.CopyFrom(source.InclinaisonTerrain);
            this.AngleFrottement.CopyFrom(source.AngleFrottement);

            this.ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Each input is reformatted, and only a result that is not null or void is written back
        /// and checked. Negative values are rejected, and a φ below β is rejected by comparing the
        /// reformatted values of both.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            var angleCheckFormat = DataHelper.CheckDataFormat(AngleFrottement, ErrorMessages);
            var rapportSurcoCheckFormat = DataHelper.CheckDataFormat(RapportSurconsolidation, ErrorMessages);
            var inclinaisonTerrainCheckFormat = DataHelper.CheckDataFormat(InclinaisonTerrain, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(angleCheckFormat))
            {
                AngleFrottement.CopyFrom(angleCheckFormat);

                if (!DataHelper.IsNullOrVoid(inclinaisonTerrainCheckFormat) && inclinaisonTerrainCheckFormat.Value > angleCheckFormat.Value)
                    AddError(AngleFrottement, "AssistantPressionTerresReposForm.PhiInfBeta");

                if (AngleFrottement.Value < 0d)
                    AddError(AngleFrottement, "CommonErrors.InfZero");
            }

            if (!DataHelper.IsNullOrVoid(rapportSurcoCheckFormat))
            {
                RapportSurconsolidation.CopyFrom(rapportSurcoCheckFormat);

                // A negative ratio would make the square root in the k0 getter return NaN.
                if (RapportSurconsolidation.Value < 0d)
                    AddError(RapportSurconsolidation, "CommonErrors.InfZero");
            }

            if (!DataHelper.IsNullOrVoid(inclinaisonTerrainCheckFormat))
            {
                InclinaisonTerrain.CopyFrom(inclinaisonTerrainCheckFormat);

                if (InclinaisonTerrain.Value < 0d)
                    AddError(InclinaisonTerrain, "CommonErrors.InfZero");
            }

            return !(HasError);
        }

        /// <summary>
        /// Snapshots the inputs and k0 into new Data objects for one printed line, labelled with
        /// the action and the layer name.
        /// </summary>
        public LineToPrintWizardK0 GetLineToPrintWizard(string libelle, string nomSol)
        {
            var lineToPrintWizard = new LineToPrintWizardK0();
            lineToPrintWizard.Action = libelle;
            lineToPrintWizard.NomCouche = nomSol;
            lineToPrintWizard.Phi = new Data(AngleFrottement);
            lineToPrintWizard.Beta = new Data(InclinaisonTerrain);
            lineToPrintWizard.Roc = new Data(RapportSurconsolidation);
            lineToPrintWizard.K0 = new Data(CoefficientPousseeTerresRepos);

            return lineToPrintWizard;
        }
    }
}
