/*
 * Holds the resistance weightings for cohesion, friction angle, passive resistance and anchor
 * resistance, plus the method used to apply them. InitProperties sets the method to Kerisel and
 * builds fresh Data objects. Both the constructor and CopyFrom call it before values are assigned.
 */
using System.ComponentModel.DataAnnotations;

using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class CoefPartPonderationResistances
    {
        /// <summary>
        /// A public field rather than a property. It defaults to Kerisel until CopyFrom or a caller
        /// sets it.
        /// </summary>
        public ProgramCoefficientsPartiels.EnumMethodePonderationResistances MethodePonderationResistance;
        public Data PonderationCohesion { get; set; }
        public Data PonderationAngleFrottement { get; set; }
        public Data PonderationButee { get; set; }
        public Data PonderationResistanceAncrages { get; set; }

        private void InitProperties()
        {
            MethodePonderationResistance = ProgramCoefficientsPartiels.EnumMethodePonderationResistances.Kerisel;
            PonderationCohesion = new Data("γc", EnumDataType.SansUnite2Decimales, false);
            PonderationAngleFrottement = new Data("γφ", EnumDataType.SansUnite2Decimales, false);
            PonderationButee = new Data("γpp", EnumDataType.SansUnite2Decimales, false);
            PonderationResistanceAncrages = new Data("γanc", EnumDataType.SansUnite2Decimales, false);
        }

        public CoefPartPonderationResistances()
        {
            InitProperties();
        }

        public void CopyFrom(CoefPartPonderationResistances coefPartResistance)
        {
            // Replaces all Data objects and resets the method before copying, so references to the
            // previous objects no longer follow this instance.
            InitProperties();
            this.MethodePonderationResistance = coefPartResistance.MethodePonderationResistance;
            this.PonderationCohesion.Value = coefPartResistance.PonderationCohesion.Value;
            this.PonderationAngleFrottement.Value = coefPartResistance.PonderationAngleFrottement.Value;
            this.PonderationButee.Value = coefPartResistance.PonderationButee.Value;
            this.PonderationResistanceAncrages.Value = coefPartResistance.PonderationResistanceAncrages.Value;
        }

        public bool EstEgalA(CoefPartPonderationResistances coeffs)
        {
            // The method must match as well as the four values for the two sets to count as equal.
            return this.MethodePonderationResistance == coeffs.MethodePonderationResistance
                    && PonderationCohesion.Value == coeffs.PonderationCohesion.Value
                    && PonderationAngleFrottement.Value == coeffs.PonderationAngleFrottement.Value
                    && PonderationButee.Value == coeffs.PonderationButee.Value
                    && PonderationResistanceAncrages.Value == coeffs.PonderationResistanceAncrages.Value
                    ;
        }
    }
}
