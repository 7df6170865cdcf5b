/*
 * Holds the weighting coefficients for a cantilever wall: water, active thrust, and passive
 * resistance, kept separately for durable and provisional phases. GetPonderationButee picks the
 * resistance coefficient by phase, and EstEgalA uses it for its comparison.
 */
using System.ComponentModel.DataAnnotations;

using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class CoefPartEcranConsole
    {
        public Data PonderationEau { get; set; }
        public Data PonderationPoussee { get; set; }
        public Data PonderationButeeDurable { get; set; }
        public Data PonderationButeeProvisoire { get; set; }

        public CoefPartEcranConsole()
        {
            PonderationEau = new Data("γe", EnumDataType.SansUnite2Decimales, false);
            PonderationPoussee = new Data("γa", EnumDataType.SansUnite2Decimales, false);
            PonderationButeeDurable = new Data("γb", EnumDataType.SansUnite2Decimales, false);
            // Both resistance coefficients carry the label "γb"; only the property tells them
            // apart.
            PonderationButeeProvisoire = new Data("γb", EnumDataType.SansUnite2Decimales, false);

            PonderationButeeProvisoire.EditionPrefix = "1/ ";
            PonderationButeeDurable.EditionPrefix = "1/ ";
        }

        /// <summary>
        /// Returns the stored Data itself, so setting its Value changes this object. Provisoire
        /// selects the provisional coefficient, and every other phase nature selects the durable
        /// one.
        /// </summary>
        public Data GetPonderationButee(Phase.EnumNaturePhase naturePhase)
        {
            return (naturePhase == Phase.EnumNaturePhase.Provisoire) ? PonderationButeeProvisoire : PonderationButeeDurable;
        }

        public void CopyFrom(CoefPartEcranConsole coefPartEcranConsole)
        {
            this.PonderationEau.Value = coefPartEcranConsole.PonderationEau.Value;
            this.PonderationPoussee.Value = coefPartEcranConsole.PonderationPoussee.Value;
            this.PonderationButeeDurable.Value = coefPartEcranConsole.PonderationButeeDurable.Value;
            this.PonderationButeeProvisoire.Value = coefPartEcranConsole.PonderationButeeProvisoire.Value;
        }

        public bool EstEgalA(CoefPartEcranConsole coeffs)
        {
            // The two resistance checks go through GetPonderationButee, which here amounts to
            // comparing the durable and provisional values directly.
            return PonderationEau.Value == coeffs.PonderationEau.Value
                    && PonderationPoussee.Value == coeffs.PonderationPoussee.Value
                    && GetPonderationButee(Phase.EnumNaturePhase.Durable).Value == coeffs.GetPonderationButee(Phase.EnumNaturePhase.Durable).Value
                    && GetPonderationButee(Phase.EnumNaturePhase.Provisoire).Value == coeffs.GetPonderationButee(Phase.EnumNaturePhase.Provisoire).Value
                    ;
        }
    }
}
