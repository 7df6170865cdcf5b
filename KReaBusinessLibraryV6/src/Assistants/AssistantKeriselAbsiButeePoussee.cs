/*
 * Holds the inputs of one heavy-medium Kerisel-Absi lookup, which AssistantKeriselAbsi uses once
 * for poussée and once for butée: the screen angle λ, the friction angle φ', and the ratios β/φ'
 * and δ/φ'. Only λ, φ' and the two ratios are stored and serialized; β and δ are recomputed in
 * degrees on each read. Static members give the default grids of φ', λ, β/φ' and δ/φ' values for
 * the tables, with separate poussée and butée ranges. CheckIntegrity validates into an error list
 * owned by the caller, and GetLineToPrintWizard copies the four stored values into a print line.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantKeriselAbsiButeePoussee
    {
        /// <summary>
        /// phi' start value
        /// </summary>
        public const int PhiTableStartValue = 10;

        /// <summary>
        /// phi' end value
        /// </summary>
        public const int PhiTableEndValue = 45;

        /// <summary>
        /// phi' step
        /// </summary>
        public const int PhiTableStep = 5;

        /// <summary>
        /// lambda start value
        /// </summary>
        public const int LambdaTableStartValueButee = 50;

        /// <summary>
        /// lambda end value
        /// </summary>
        public const int LambdaTableEndValueButee = -90;

        /// <summary>
        /// lambda step
        /// </summary>
        public const int LambdaTableStepButee = -5;
        
        /// <summary>
        /// lambda start value
        /// </summary>
        public const int LambdaTableStartValuePoussee = 80;

        /// <summary>
        /// lambda end value
        /// </summary>
        public const int LambdaTableEndValuePoussee = -80;

        /// <summary>
        /// lambda step
        /// </summary>
        public const int LambdaTableStepPoussee = -5;

        #region Datas
        /// <summary>
        /// λ in degrees, passed to the reader as is; the automatic wizard sets it to 0.
        /// </summary>
        public Data AngleEcranVerticale { get; set; }
        /// <summary>
        /// φ' in degrees. Both derived angles and the horizontal projection in AssistantKeriselAbsi
        /// scale by it, and that class only computes when φ' is positive.
        /// </summary>
        public Data AngleFrottementSol { get; set; }
        
        /// <summary>
        /// Excluded from XML because β is rebuilt from the stored ratio and φ' on every read; this
        /// property has no setter.
        /// </summary>
        [XmlIgnore]
        public Data InclinaisonSurfaceLibreOA
        {
            get
            {
                Data res = new Data("β", EnumDataType.Angle);
                // If either operand is void, the returned Data carries no value. For example, β/φ'
                // = -0.333 with φ' = 30 gives β ≈ -10°.
                if (!DataHelper.IsNullOrVoid(RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul) && !DataHelper.IsNullOrVoid(AngleFrottementSol))
                {
                    res.Value = RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul.Value * AngleFrottementSol.Value;
                }
                return res;
            }
        }
        
        /// <summary>
        /// Built the same way as β: δ/φ' = 0.667 with φ' = 30 gives δ ≈ 20°. Nothing is serialized
        /// for it.
        /// </summary>
        [XmlIgnore]
        public Data ObliquiteContraintesPousseeButee
        {
            get
            {
                Data res = new Data("δ", EnumDataType.Angle);
                if (!DataHelper.IsNullOrVoid(RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul) && !DataHelper.IsNullOrVoid(AngleFrottementSol))
                {
                    res.Value = RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.Value * AngleFrottementSol.Value;
                }
                return res;
            }
        }
        
        public Data RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul { get; set; }
        
        public Data RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul { get; set; }
        #endregion //Datas

        #region Constructors
        /// <summary>
        /// Every Data field is created here, so CopyFrom, CheckIntegrity and the wizard setter can
        /// call CopyFrom or set Value on them without null checks.
        /// </summary>
        public AssistantKeriselAbsiButeePoussee()
        {
            AngleEcranVerticale = new Data("λ", EnumDataType.Angle);
            AngleFrottementSol = new Data("φ'", EnumDataType.Angle);
            RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul = new Data("β/φ'", EnumDataType.SansUnite);
            RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul = new Data("δ/φ'", EnumDataType.SansUnite);
        }
        #endregion //Constructors

        #region Static methods
        /// <summary>
        /// Default β/φ' choices run from -1 to 1 and are symmetric around 0: 15 values for butée
        /// and 11 for poussée.
        /// </summary>
        public static double[] BetaSurPhiPrimeDefaultValuesButee = new double[] { -1, -0.8, -0.667, -0.6, -0.4, -0.333, -0.2, 0, 0.2, 0.333, 0.4, 0.6, 0.667, 0.8, 1 };
        public static double[] BetaSurPhiPrimeDefaultValuesPoussee = new double[] { -1, -0.8, -0.6, -0.4, -0.2, 0, 0.2, 0.4, 0.6, 0.8, 1 };

        /// <summary>
        /// Default δ/φ' choices: 8 values for butée, topping out at 0.667, and 5 for poussée,
        /// reaching 1.
        /// </summary>
        public static double[] DeltaSurPhiPrimeDefaultValuesButee = new double[] { -1, -0.667, -0.5, -0.333, 0, 0.333, 0.5, 0.667 };
        public static double[] DeltaSurPhiPrimeDefaultValuesPoussee = new double[] { -1, -0.667, 0, 0.667, 1 };
        
        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut du tableau de Kerisel-Absi en Butée
        /// </summary>
        /// <returns></returns>
        public static double[] GetLambdaDefaultValuesButee()
        {
            List<double> lambdaList = new List<double>();

            // The double counter is fed by integer constants, so each step lands exactly on a
            // multiple of 5, and the >= test includes the end value: 50, 45, …, -90 gives 29
            // values.
            for (double currentTableValue = LambdaTableStartValueButee; 
                currentTableValue >= LambdaTableEndValueButee; 
                currentTableValue += AssistantKeriselAbsiButeePoussee.LambdaTableStepButee)
            {
                lambdaList.Add(currentTableValue);
            }
            return lambdaList.ToArray();
        }

        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut du tableau de Kerisel-Absi en Poussée
        /// </summary>
        /// <returns></returns>
        public static double[] GetLambdaDefaultValuesPoussee()
        {
            List<double> lambdaList = new List<double>();

            // Runs from 80 down to -80 by 5, both ends included, which gives 33 values.
            for (double currentTableValue = LambdaTableStartValuePoussee;
                currentTableValue >= LambdaTableEndValuePoussee;
                currentTableValue += AssistantKeriselAbsiButeePoussee.LambdaTableStepPoussee)
            {
                lambdaList.Add(currentTableValue);
            }

            return lambdaList.ToArray();
        }

        /// <summary>
        /// Génère un tableau de double avec les valeurs par défaut du tableau de Kerisel-Absi
        /// </summary>
        /// <returns></returns>
        public static double[] GetPhiDefaultValues()
        {
            List<double> phiList = new List<double>();

            // Runs 10, 15, …, 45, which gives 8 values.
            for (double currentTableValue = PhiTableStartValue;
                currentTableValue <= PhiTableEndValue;
                currentTableValue += PhiTableStep)
            {
                phiList.Add(currentTableValue);
            }

            return phiList.ToArray();
        }
        #endregion //Static methods

        #region Methods

        /// <summary>
        /// Remplis les infos avec les valeurs par défaut utilisée pour l'assistant automatique
        /// </summary>
        /// <param name="angleFrottement"></param>
        /// <param name="rapportInclinaisonContrainte"></param>
        public void SetDefautValuesForAutomaticWizard(Data angleFrottement, Data rapportInclinaisonContrainte)
        {
            // λ and β/φ' are zeroed, while φ' and δ/φ' are taken from the arguments.
            AngleEcranVerticale.Value = 0;
            AngleFrottementSol.CopyFrom(angleFrottement);
            RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul.Value = 0;
            RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.CopyFrom(rapportInclinaisonContrainte);
        }


        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="source"></param>
        public void CopyFrom(AssistantKeriselAbsiButeePoussee source)
        {
            // Values are copied into the Data objects this instance already owns, so its
            // properties never point at the source's Data instances.
            AngleEcranVerticale.CopyFrom(source.AngleEcranVerticale);
            AngleFrottementSol.CopyFrom(source.AngleFrottementSol);
            RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul.CopyFrom(source.RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul);
            RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.CopyFrom(source.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul);
        }

        /// <summary>
        /// Check integrity of datas
        /// </summary>
        /// <param name="errorMessages"></param>
        public void CheckIntegrity(ErrorMessages errorMessages)
        {
            // Messages are appended to errorMessages without clearing it; AssistantKeriselAbsi
            // owns the list and clears it before checking both Ka and Kp.
            Data angleEcranVerticale = null;
            Data rapportInclinaisonSurfaceLibre = null;
            Data rapportInclinaisonContrainte = null;
            Data angleFrottementSol = null;


            angleEcranVerticale = DataHelper.CheckDataFormat(AngleEcranVerticale, errorMessages);
            angleFrottementSol = DataHelper.CheckDataFormat(AngleFrottementSol, errorMessages);
            rapportInclinaisonSurfaceLibre = DataHelper.CheckDataFormat(RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul, errorMessages);
            rapportInclinaisonContrainte = DataHelper.CheckDataFormat(RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul, errorMessages);

            // Validated values are written back only when not void; otherwise the field keeps its
            // current content.
            if (!DataHelper.IsNullOrVoid(angleEcranVerticale))
            {
                AngleEcranVerticale.CopyFrom(angleEcranVerticale);
            }
            if (!DataHelper.IsNullOrVoid(angleFrottementSol))
            {
                AngleFrottementSol.CopyFrom(angleFrottementSol);
            }
            if (!DataHelper.IsNullOrVoid(rapportInclinaisonSurfaceLibre))
            {
                RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul.CopyFrom(rapportInclinaisonSurfaceLibre);
            }
            if (!DataHelper.IsNullOrVoid(rapportInclinaisonContrainte))
            {
                RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.CopyFrom(rapportInclinaisonContrainte);
            }
        }

        #endregion //Methods

        #region Textile serialize

        /// <summary>
        /// Génère un LineToPrintWizardKA à partir des datas de l'assistant
        /// </summary>
        /// <returns></returns>
        public LineToPrintWizardKA GetLineToPrintWizard()
        {
            // Each stored field is wrapped in a new Data built from it, so the print line holds
            // its own objects.
            LineToPrintWizardKA line = new LineToPrintWizardKA();

            line.Lambda = new Data(AngleEcranVerticale);
            line.Phi = new Data(AngleFrottementSol);
            line.DeltaSurPhi = new Data(RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul);
            line.BetaSurPhi = new Data(RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul);

            return line;
        }

        #endregion
    }
}
