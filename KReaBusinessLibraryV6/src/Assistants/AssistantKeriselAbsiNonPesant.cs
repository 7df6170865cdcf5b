using KReaBusinessLibraryV6.ConvertibleData;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Inputs of the weightless-soil chart: α, δ, φ' and Ω, all stored directly in degrees.
    /// </summary>
    public class AssistantKeriselAbsiNonPesant
    {
        /// <summary>
        /// phi' start value
        /// </summary>
        private const double PhiPrimeStartValue = 5;

        /// <summary>
        /// phi' end value
        /// </summary>
        private const double PhiPrimeEndValue = 45;

        /// <summary>
        /// phi' step
        /// </summary>
        private const double PhiPrimeStep = 5;

        /// <summary>
        /// Omega start value
        /// </summary>
        private const double OmegaStartValue = 10;

        /// <summary>
        /// Omega end value
        /// </summary>
        private const double OmegaEndValue = 180;

        /// <summary>
        /// Omega step
        /// </summary>
        private const double OmegaStep = 5;

        /// <summary>
        /// Alpha start value
        /// </summary>
        public const int AlphaTableStartValue = -45;

        /// <summary>
        /// Alpha value
        /// </summary>
        public const int AlphaTableStep = 5;

        /// <summary>
        /// alpha end value
        /// </summary>
        public const int AlphaTableEndValue = 45;

        /// <summary>
        /// Delta start value
        /// </summary>
        public const int DeltaTableStartValue = -45;

        /// <summary>
        /// Delta value
        /// </summary>
        public const int DeltaTableStep = 5;

        /// <summary>
        /// Delta end value
        /// </summary>
        public const int DeltaTableEndValue = 45;

        public Data ObliquiteChargeQ { get; set; }
        public Data ObliquiteContraintesPousseeButee { get; set; }
        public Data AngleFrottementSolCalcul { get; set; }
        public Data AngleSurfaceLibreEcranCalcul { get; set; }

        public AssistantKeriselAbsiNonPesant()
        {
            ObliquiteChargeQ = new Data("α", EnumDataType.Angle);
            ObliquiteContraintesPousseeButee = new Data("δ", EnumDataType.Angle);
            AngleFrottementSolCalcul = new Data("φ'", EnumDataType.Angle);
            AngleSurfaceLibreEcranCalcul = new Data("Ω", EnumDataType.Angle);
        }

        /// <summary>
        /// Copies values into the existing Data objects. The source's members must not be null.
        /// </summary>
        public void CopyFrom(AssistantKeriselAbsiNonPesant source)
        {
            ObliquiteChargeQ.CopyFrom(source.ObliquiteChargeQ);
            ObliquiteContraintesPousseeButee.CopyFrom(source.ObliquiteContraintesPousseeButee);
            AngleFrottementSolCalcul.CopyFrom(source.AngleFrottementSolCalcul);
            AngleSurfaceLibreEcranCalcul.CopyFrom(source.AngleSurfaceLibreEcranCalcul);
        }

        #region Static methods for export

        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut des phi' du tableau de Kerisel-Absi pour les Milieux non pesants
        /// </summary>
        /// <returns></returns>
        public static double[] GetPhiPrimeDefaultValues()
        {
            List<double> phiPrimeList = new List<double>();

            // The values are rebuilt on every call, so callers may change the returned array
            // freely.
            for (double currentTableValue = PhiPrimeStartValue;
                currentTableValue <= PhiPrimeEndValue;
                currentTableValue += PhiPrimeStep)
            {
                phiPrimeList.Add(currentTableValue);
            }

            return phiPrimeList.ToArray();
        }

        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut des oméga du tableau de Kerisel-Absi pour les Milieux non pesants
        /// </summary>
        /// <returns></returns>
        public static double[] GetOmegaDefaultValues()
        {
            List<double> omegaList = new List<double>();

            for (double currentTableValue = OmegaStartValue;
                currentTableValue <= OmegaEndValue;
                currentTableValue += OmegaStep)
            {
                omegaList.Add(currentTableValue);
            }

            return omegaList.ToArray();
        }

        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut des delta du tableau de Kerisel-Absi pour les Milieux non pesants
        /// </summary>
        /// <returns></returns>
        public static double[] GetDeltaDefaultValues()
        {
            List<double> deltaList = new List<double>();

            // The upper bound used is PhiPrimeEndValue (45). This produces -45 to 45 in steps of
            // 5, which gives 19 values.
            for (double currentTableValue = DeltaTableStartValue;
                currentTableValue <= PhiPrimeEndValue;
                currentTableValue += DeltaTableStep)
            {
                deltaList.Add(currentTableValue);
            }

            return deltaList.ToArray();
        }



        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut des alpha du tableau de Kerisel-Absi pour les Milieux non pesants
        /// </summary>
        /// <returns></returns>
        public static double[] GetAlphaDefaultValues()
        {
            List<double> alphaList = new List<double>();

            // Same bound as the δ loop, giving -45 to 45 in steps of 5, which is 19 values.
            for (double currentTableValue = AlphaTableStartValue;
                currentTableValue <= PhiPrimeEndValue;
                currentTableValue += AlphaTableStep)
            {
                alphaList.Add(currentTableValue);
            }

            return alphaList.ToArray();
        }

        #endregion //Static methods for export
    }
}
