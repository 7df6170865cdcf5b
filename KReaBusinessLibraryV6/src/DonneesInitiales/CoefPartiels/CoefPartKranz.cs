/*
 * Holds the two Kranz weighting coefficients, one for the reference anchor force and one for the
 * destabilising force, with a value copy and a value comparison.
 */
using System.ComponentModel.DataAnnotations;

using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class CoefPartKranz
    {
        public Data PonderationEffortAncrageReference { get; set; }
        public Data PonderationEffortDestabilisant { get; set; }

        public CoefPartKranz()
        {
            PonderationEffortAncrageReference = new Data("γ1", EnumDataType.SansUnite2Decimales, false);
            PonderationEffortDestabilisant = new Data("γ2", EnumDataType.SansUnite2Decimales, false);
        }

        /// <summary>
        /// Copies values into the existing Data objects without replacing them, so their labels and
        /// any references to them are kept.
        /// </summary>
        public void CopyFrom(CoefPartKranz coefPartKranz)
        {
            PonderationEffortAncrageReference.Value = coefPartKranz.PonderationEffortAncrageReference.Value;
            PonderationEffortDestabilisant.Value = coefPartKranz.PonderationEffortDestabilisant.Value;
        }
        
        public bool EstEgalA(CoefPartKranz coeffs)
        {
            return PonderationEffortAncrageReference.Value == coeffs.PonderationEffortAncrageReference.Value
                    && PonderationEffortDestabilisant.Value == coeffs.PonderationEffortDestabilisant.Value
                    ;
        }
    }
}
