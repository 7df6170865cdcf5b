/*
 * Holds the three dimensionless weighting coefficients for the vertical balance, each a
 * two-decimal Data value. One set can be copied into another, or compared with it value by value.
 */
using System.ComponentModel.DataAnnotations;

using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class CoefPartBilanVertical
    {
        public Data PonderationEffortsVerticauxTirants { get; set; }
        public Data PonderationEffortsVerticauxSol { get; set; }
        public Data PonderationPoidsEcran { get; set; }

        public CoefPartBilanVertical()
        {
             PonderationEffortsVerticauxTirants = new Data("γtv", EnumDataType.SansUnite2Decimales, false);
             PonderationEffortsVerticauxSol = new Data("γpv", EnumDataType.SansUnite2Decimales, false);
             PonderationPoidsEcran = new Data("γp", EnumDataType.SansUnite2Decimales, false);
        }

        /// <summary>
        /// Writes only each Value into the existing Data objects, so references to them held
        /// elsewhere stay valid and keep their labels and types.
        /// </summary>
        public void CopyFrom(CoefPartBilanVertical coefPartBilanVertical)
        {
             PonderationEffortsVerticauxTirants.Value = coefPartBilanVertical.PonderationEffortsVerticauxTirants.Value;
             PonderationEffortsVerticauxSol.Value = coefPartBilanVertical.PonderationEffortsVerticauxSol.Value;
             PonderationPoidsEcran.Value = coefPartBilanVertical.PonderationPoidsEcran.Value;
        }
        
        /// <summary>
        /// True only when all three values match. coeffs must not be null, since its members are
        /// read directly.
        /// </summary>
        public bool EstEgalA(CoefPartBilanVertical coeffs)
        {
            return PonderationEffortsVerticauxTirants.Value == coeffs.PonderationEffortsVerticauxTirants.Value
                    && PonderationEffortsVerticauxSol.Value == coeffs.PonderationEffortsVerticauxSol.Value
                    && PonderationPoidsEcran.Value == coeffs.PonderationPoidsEcran.Value
                    ;
        }
    }
}
