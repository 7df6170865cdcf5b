/*
 * Computes Rankine horizontal active and passive coefficients from a friction angle φ and a slope
 * β, both in degrees. Both coefficients are read-only properties, recomputed from the stored
 * angles on each read and left out of XML. CheckIntegrity validates both inputs, writes them back
 * and adds an error when β lies outside [-φ, φ]; the coefficient getters themselves test only β ≤
 * φ.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

using System;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantRankine : AssistantCoefficientPousseeButee
    {
        #region Datas

        /// <summary>
        /// φ in degrees, used by both coefficients.
        /// </summary>
        public Data AngleFrottement { get; set; }
        public Data InclinaisonTalus { get; set; }

        [XmlIgnore]
        public Data CoefficientPousseeActiveHorizontale
        {
            get
            {
                // Example: φ = 30° and β = 0 give cos β = 1 and √(1 − 0.75) = 0.5, so the result
                // is (0.5/1.5)·1 ≈ 0.333.
                Data res = new Data("kaγ", EnumDataType.SansUnite);
                if (!DataHelper.IsNullOrVoid(InclinaisonTalus) && !DataHelper.IsNullOrVoid(AngleFrottement))
                {
                    // The root's argument cos²β − cos²φ is non-negative when |β| ≤ φ, which is the
                    // range CheckIntegrity enforces.
                    if (AngleFrottement.Value >= InclinaisonTalus.Value)
                    {
                        double beta = Tools.DegreesToRadians(InclinaisonTalus.Value);
                        double phi = Tools.DegreesToRadians(AngleFrottement.Value);

                        double temp1 = Math.Cos(beta) - Math.Sqrt(Math.Pow(Math.Cos(beta), 2) - Math.Pow(Math.Cos(phi), 2));
                        double temp2 = Math.Cos(beta) + Math.Sqrt(Math.Pow(Math.Cos(beta), 2) - Math.Pow(Math.Cos(phi), 2));

                        // When the denominator is zero, res is returned with no value set.
                        if (temp2 != 0)
                        {
                            res.Value = (temp1 / temp2) * Math.Cos(beta);
                        }
                    }
                }
                return res;
            }
        }

        [XmlIgnore]
        public Data CoefficientPousseePassiveHorizontale
        {
            get
            {
                // Uses the active formula with its ± signs swapped. For φ = 30° and β = 0 it gives
                // (1.5/0.5)·1 = 3, and with β = 0 the result is the reciprocal of kaγ.
                Data res = new Data("kpγ", EnumDataType.SansUnite);
                if (!DataHelper.IsNullOrVoid(InclinaisonTalus) && !DataHelper.IsNullOrVoid(AngleFrottement))
                {
                    if (AngleFrottement.Value >= InclinaisonTalus.Value)
                    {
                        double beta = Tools.DegreesToRadians(InclinaisonTalus.Value);
                        double phi = Tools.DegreesToRadians(AngleFrottement.Value);

                        double temp1 = Math.Cos(beta) + Math.Sqrt(Math.Pow(Math.Cos(beta), 2) - Math.Pow(Math.Cos(phi), 2));
                        double temp2 = Math.Cos(beta) - Math.Sqrt(Math.Pow(Math.Cos(beta), 2) - Math.Pow(Math.Cos(phi), 2));

                        // The denominator here is the smaller term, cos β − √(…), and this guard
                        // keeps it from being used when it is zero.
                        if (temp2 != 0)
                        {
                            res.Value = (temp1 / temp2) * Math.Cos(beta);
                        }
                    }
                }
                return res;
            }
        }
        #endregion //Datas

        #region constructors

        public AssistantRankine()
            : base()
        {
            AngleFrottement = new Data("φ", EnumDataType.Angle);
            InclinaisonTalus = new Data("β", EnumDataType.Angle);
        }
        #endregion //constructors

        #region Methods

        /// <summary>
        /// Copies into the Data objects this instance already owns and also carries the error
        /// messages over.
        /// </summary>
        public void CopyFrom(AssistantRankine source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            InclinaisonTalus.CopyFrom(source.InclinaisonTalus);
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        #endregion //Methods

        #region implementation d'IAssistantPousseeButee

        /// <summary>
        /// Check integrity of datas
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            // Cleared first so that only messages from this run remain.
            ErrorMessages.Clear();
            Data angleFrottement = DataHelper.CheckDataFormat(AngleFrottement, ErrorMessages);
            Data inclinaisonTalus = DataHelper.CheckDataFormat(InclinaisonTalus, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(angleFrottement))
            {
                AngleFrottement.CopyFrom(angleFrottement);
            }
            if (!DataHelper.IsNullOrVoid(inclinaisonTalus))
            {
                InclinaisonTalus.CopyFrom(inclinaisonTalus);
            }
            if (!DataHelper.IsNullOrVoid(angleFrottement) && !DataHelper.IsNullOrVoid(inclinaisonTalus))
            {
                // The test means β > φ or β < −φ. With φ = 30°, β = 35° or β = −35° adds the
                // error, while β = −30° passes.
                if (angleFrottement.Value < inclinaisonTalus.Value || (-1 * angleFrottement.Value > inclinaisonTalus.Value))
                {
                    AddError(InclinaisonTalus, "RankineForm.BetaHorsLimite");
                }
            }

            return (!HasError);
        }

        #endregion //Implementation d'IAssistantPousseeButee

        #region Textile serialize
        /// <summary>
        /// Wraps both angles in new Data objects for the print line.
        /// </summary>
        public LineToPrintWizardRankine GetLineToPrintWizard()
        {
            LineToPrintWizardRankine line = new LineToPrintWizardRankine();

            line.Phi = new Data(AngleFrottement);
            line.Beta = new Data(InclinaisonTalus);

            return line;
        }
        #endregion
    }
}
