/*
 * Builds the default partial-coefficient sets for every value of EnumCoefficientsPartiels and
 * hands the right one to the running program. Each norme's defaults hold a K-Rea set and an
 * AM-Retain set. The constructor fills the K-Rea Coefficients and CoefficientsMEL from the MISS
 * and MEL tables through SetValueFromArray, then fills the AM-Retain set from the K-Rea one
 * through CopyFrom. The Personnalises entry starts from NF94_282_Eurocode7 under its own name.
 * Callers read a set through GetCoefficientsPartielsByNormeForCurrentProgram, which chooses by
 * Configuration.ProgramName.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;
using EnumProgramName = KReaBusinessLibraryV6.Configuration.EnumProgram;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class ProgramCoefficientsPartiels
    {
        #region Singleton

        /// <summary>
        /// Created during type initialization, before Instance is first read, so every default set
        /// is built up front.
        /// </summary>
        private static ProgramCoefficientsPartiels _Instance = new ProgramCoefficientsPartiels();

        public static ProgramCoefficientsPartiels Instance
        {
            get { return _Instance ?? (_Instance = new ProgramCoefficientsPartiels()); }
        }
        #endregion

        /// <summary>
        /// Every value here gets an entry in the constructor, so any defined value is a valid key
        /// for the lookup at the end.
        /// </summary>
        public enum EnumCoefficientsPartiels
        {
            NF94_282_Eurocode7,
            Approche_1_1,
            Approche_1_2,
            Approche_3,
            Unitaires,
            Personnalises
        }

        public enum EnumMethodePonderationResistances
        {
            Kerisel,
            Coulomb,
            Rankine
        }

        public Dictionary<EnumCoefficientsPartiels, CoefficientsPartielsDefaultValues> CoefficientsPartielsDefaultValues { get; set; }

        /// <summary>
        /// Maps a 7-row table onto the coefficient fields by fixed positions. Row 0 gives
        /// PressionActiveSol, PressionEau and PoidsPropreEcran, and row 6 gives ResistanceAppuis
        /// and EffortAncrageDestabilisant. For Approche_1_2, row 4 reads 1.25, 1.25, 1.40, 1.40, so
        /// Cohesion and AngleFrottement get 1.25 and Gamma_Cu and Gamma_Phiu get 1.40. A table with
        /// fewer rows, or with rows shorter than the positions read, throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void SetValueFromArray(CoefficientsV4 coefs, double[][] source)
        {
            coefs.PressionActiveSol.Value = source[0][0];
            coefs.PressionEau.Value = source[0][1];
            coefs.PoidsPropreEcran.Value = source[0][2];
            coefs.ChargePermanenteFavSol.Value = source[1][0];
            coefs.ChargeVariableDefSol.Value = source[1][1];
            coefs.ChargePermanenteFavEcran.Value = source[2][0];
            coefs.ChargePermanenteDefEcran.Value = source[2][1];
            coefs.ChargeVariableDefEcran.Value = source[2][2];
            coefs.EffortsSollicitationsButee.Value = source[3][0];
            coefs.Cohesion.Value = source[4][0];
            coefs.AngleFrottement.Value = source[4][1];
            coefs.Gamma_Cu.Value = source[4][2];
            coefs.Gamma_Phiu.Value = source[4][3];
            coefs.PressionPassiveSolPhaseDurable.Value = source[5][0];
            coefs.PressionPassiveSolPhaseProvisoire.Value = source[5][1];
            coefs.ResistanceAppuis.Value = source[6][0];
            coefs.EffortAncrageDestabilisant.Value = source[6][1];
        }


        /// <summary>
        /// MISS tables feed Coefficients and MEL tables feed CoefficientsMEL; for approach 1.1 the
        /// two tables hold the same numbers.
        /// </summary>
        private readonly double[][] _approche11MISS = new[]
        {
            new[] {1.35, 1.35, 1.35, 0.0, 0.0, 0.0}, new[] {1.00, 1.11, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.35, 1.50, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.00, 1.00, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.10, 1.00, 0.00, 0.0, 0.0, 0.0}
        };

        private readonly double[][] _approche11MEL = new[]
        {
            new[] {1.35, 1.35, 1.35, 0.0, 0.0, 0.0}, new[] {1.00, 1.11, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.35, 1.50, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.00, 1.00, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.10, 1.00, 0.00, 0.0, 0.0, 0.0}
        };

        /// <summary>
        /// Same numbers as its MEL counterpart, but held in a separate array, so editing one leaves
        /// the other unchanged.
        /// </summary>
        private readonly double[][] _approche12MISS = new[]
        {
            new[] {1.00, 1.00, 1.00, 0.0, 0.0, 0.0}, new[] {1.00, 1.30, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.30, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.25, 1.25, 1.40, 1.40, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.10, 1.00, 0.00, 0.0, 0.0, 0.0}
        };

        private readonly double[][] _approche12MEL = new[]
        {
            new[] {1.00, 1.00, 1.00, 0.0, 0.0, 0.0}, new[] {1.00, 1.30, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.30, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.25, 1.25, 1.40, 1.40, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.10, 1.00, 0.00, 0.0, 0.0, 0.0}
        };

        /// <summary>
        /// Here the MISS and MEL tables differ in rows 0, 2 and 3; NF94_282_Eurocode7 is filled
        /// from this pair.
        /// </summary>
        private readonly double[][] _approche2MISS = new[]
        {
            new[] {1.00, 1.00, 1.00, 0.0, 0.0, 0.0}, new[] {1.00, 1.11, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.11, 0.0, 0.0, 0.0}, new[] {1.35, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.00, 1.00, 0.0, 0.0}, new[] {1.40, 1.10, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.10, 0.00, 0.0, 0.0, 0.0}
        };

        private readonly double[][] _approche2MEL = new[]
        {
            new[] {1.35, 1.35, 1.35, 0.0, 0.0, 0.0}, new[] {1.00, 1.11, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.35, 1.50, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 1.00, 1.00, 0.0, 0.0}, new[] {1.40, 1.10, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.10, 0.00, 0.0, 0.0, 0.0}
        };

        /// <summary>
        /// Same numbers as _approche3MEL; both differ from the 1.2 tables in row 2 and row 6.
        /// </summary>
        private readonly double[][] _approche3MISS = new[]
        {
            new[] {1.00, 1.00, 1.00, 0.0, 0.0, 0.0}, new[] {1.00, 1.30, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.35, 1.50, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.25, 1.25, 1.40, 1.40, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0}
        };

        private readonly double[][] _approche3MEL = new[]
        {
            new[] {1.00, 1.00, 1.00, 0.0, 0.0, 0.0}, new[] {1.00, 1.30, 1.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.35, 1.50, 0.0, 0.0, 0.0}, new[] {1.00, 0.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.25, 1.25, 1.40, 1.40, 0.0, 0.0}, new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0},
            new[] {1.00, 1.00, 0.00, 0.0, 0.0, 0.0}
        };


        /// <summary>
        /// Every entry is 1.00; the same array fills both Coefficients and CoefficientsMEL of the
        /// Unitaires set.
        /// </summary>
        private readonly double[][] _unitaires = new[]
        {
            new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00}, new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00},
            new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00}, new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00},
            new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00}, new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00},
            new[] {1.00, 1.00, 1.00, 1.00, 1.00, 1.00}
        };

        /// <summary>
        /// Instance field initializers, including the tables above, run before this body, so the
        /// tables are ready when SetValueFromArray reads them. Dictionary.Add throws on a repeated
        /// key, so each norme must be added once.
        /// </summary>
        public ProgramCoefficientsPartiels()
        {
            CoefficientsPartielsDefaultValues = new Dictionary<EnumCoefficientsPartiels, CoefficientsPartielsDefaultValues>();
            // NF94_282_Eurocode7
            var valueNf94_282_Eurocode7 = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.NF94_282_Eurocode7);
            SetValueFromArray(valueNf94_282_Eurocode7.KReaCoefficientsPartiels.Coefficients, _approche2MISS);
            SetValueFromArray(valueNf94_282_Eurocode7.KReaCoefficientsPartiels.CoefficientsMEL, _approche2MEL);
            // Only the K-Rea set is filled from tables; the AM-Retain set is filled from it, so
            // both programs start from the same defaults.
            valueNf94_282_Eurocode7.AMRetainCoefficientsPartiels.CopyFrom(valueNf94_282_Eurocode7.KReaCoefficientsPartiels);
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.NF94_282_Eurocode7, valueNf94_282_Eurocode7);
            // Approche_1_1
            var valueApproche_1_1 = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.Approche_1_1);
            SetValueFromArray(valueApproche_1_1.KReaCoefficientsPartiels.Coefficients, _approche11MISS);
            SetValueFromArray(valueApproche_1_1.KReaCoefficientsPartiels.CoefficientsMEL, _approche11MEL);
            valueApproche_1_1.AMRetainCoefficientsPartiels.CopyFrom(valueApproche_1_1.KReaCoefficientsPartiels);
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.Approche_1_1, valueApproche_1_1);
            // Approche_1_2
            var valueApproche_1_2 = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.Approche_1_2);
            SetValueFromArray(valueApproche_1_2.KReaCoefficientsPartiels.Coefficients, _approche12MISS);
            SetValueFromArray(valueApproche_1_2.KReaCoefficientsPartiels.CoefficientsMEL, _approche12MEL);
            valueApproche_1_2.AMRetainCoefficientsPartiels.CopyFrom(valueApproche_1_2.KReaCoefficientsPartiels);
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.Approche_1_2, valueApproche_1_2);
            // Approche_3
            var valueApproche_3 = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.Approche_3);
            SetValueFromArray(valueApproche_3.KReaCoefficientsPartiels.Coefficients, _approche3MISS);
            SetValueFromArray(valueApproche_3.KReaCoefficientsPartiels.CoefficientsMEL, _approche3MEL);
            valueApproche_3.AMRetainCoefficientsPartiels.CopyFrom(valueApproche_3.KReaCoefficientsPartiels);
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.Approche_3, valueApproche_3);
            // Unitaires
            var valueUnitaires = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.Unitaires);
            // The all-ones table serves both the Coefficients and the CoefficientsMEL sets.
            SetValueFromArray(valueUnitaires.KReaCoefficientsPartiels.Coefficients, _unitaires);
            SetValueFromArray(valueUnitaires.KReaCoefficientsPartiels.CoefficientsMEL, _unitaires);
            valueUnitaires.AMRetainCoefficientsPartiels.CopyFrom(valueUnitaires.KReaCoefficientsPartiels);
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.Unitaires, valueUnitaires);
            //Personnalisees
            var valuePersonnalisees = new CoefficientsPartielsDefaultValues(EnumCoefficientsPartiels.Personnalises);
            // Starts from the NF94_282_Eurocode7 sets. The name is set after each CopyFrom, so the
            // entry reports Personnalises whatever name CopyFrom carried over.
            valuePersonnalisees.AMRetainCoefficientsPartiels.CopyFrom(valueNf94_282_Eurocode7.AMRetainCoefficientsPartiels);
            valuePersonnalisees.AMRetainCoefficientsPartiels.CoefficientsPartielsName = EnumCoefficientsPartiels.Personnalises;
            valuePersonnalisees.KReaCoefficientsPartiels.CopyFrom(valueNf94_282_Eurocode7.KReaCoefficientsPartiels);
            valuePersonnalisees.KReaCoefficientsPartiels.CoefficientsPartielsName = EnumCoefficientsPartiels.Personnalises;
            CoefficientsPartielsDefaultValues.Add(EnumCoefficientsPartiels.Personnalises, valuePersonnalisees);
        }

        public CoefficientsPartiels GetCoefficientsPartielsByNormeForCurrentProgram(EnumCoefficientsPartiels norme)
        {
            // Programs other than KReaV5 get the AM-Retain set. The lookup goes through Instance,
            // and the indexer throws KeyNotFoundException for a norme that is not in the
            // dictionary.
            return Configuration.ProgramName == EnumProgramName.KReaV5 ? Instance.CoefficientsPartielsDefaultValues[norme].KReaCoefficientsPartiels : Instance.CoefficientsPartielsDefaultValues[norme].AMRetainCoefficientsPartiels;
        }
    }
}
