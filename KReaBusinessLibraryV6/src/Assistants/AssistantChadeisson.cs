/*
 * Estimates a horizontal reaction coefficient kh from cohesion c and friction angle φ using a
 * chart of 20 straight lines. Each line φ = a·c + b stands for one kh value, and kh is
 * interpolated linearly between the two lines that bracket the entered point. The three parallel
 * curve arrays must be filled before any calculation, which the constructor does. CheckIntegrity
 * normalises both inputs and flags values outside the chart (φ 0–48, c 0–90), while the chart
 * helpers return curve labels and end points for display.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantChadeisson : Assistant
    {
        /// <summary>
        /// Parallel tables indexed by curve number: curve j is the line φ = _a[j]·c + _b[j],
        /// labelled _kh[j]. Entry 0 is all zeros and is the lower neighbour of curve 1.
        /// </summary>
        private double[] _a;
        private double[] _b;
        private double[] _kh;

        /// <summary>
        /// Between c = 0 and c = 90, the φ given by curves 1 to 20 rises with the index: at c = 0
        /// it goes from 7 to 48.26, and at c = 90 from about -30 to about 43.2. This ordering is
        /// what lets CoefficientReaction stop at the first curve lying above the entered φ.
        /// </summary>
        private void InitCurvesData()
        {
            _a = new double[21];
            _b = new double[21];
            _kh = new double[21];
            _a[0] = 0;
            _b[0] = 0;
            _kh[0] = 0;

            _a[1] = -0.4118;
            _b[1] = 7;
            _kh[1] = 7000;

            _a[2] = -0.4167;
            _b[2] = 10;
            _kh[2] = 8000;

            _a[3] = -0.3906;
            _b[3] = 12.5;
            _kh[3] = 9000;

            _a[4] = -0.3575;
            _b[4] = 14.3;
            _kh[4] = 10000;

            _a[5] = -0.3286;
            _b[5] = 16.1;
            _kh[5] = 11000;

            _a[6] = -0.3150;
            _b[6] = 17.8;
            _kh[6] = 12000;

            _a[7] = -0.2969;
            _b[7] = 19;
            _kh[7] = 13000;

            _a[8] = -0.2806;
            _b[8] = 20.2;
            _kh[8] = 14000;

            _a[9] = -0.2622;
            _b[9] = 21.5;
            _kh[9] = 15000;

            _a[10] = -0.2111;
            _b[10] = 26;
            _kh[10] = 20000;

            _a[11] = -0.1511;
            _b[11] = 31.6;
            _kh[11] = 30000;

            _a[12] = -0.1189;
            _b[12] = 35;
            _kh[12] = 40000;

            _a[13] = -0.1067;
            _b[13] = 37.8;
            _kh[13] = 50000;

            _a[14] = -0.0944;
            _b[14] = 40.0;
            _kh[14] = 60000;

            _a[15] = -0.0833;
            _b[15] = 41.5;
            _kh[15] = 70000;

            _a[16] = -0.0778;
            _b[16] = 43;
            _kh[16] = 80000;

            _a[17] = -0.0722;
            _b[17] = 44;
            _kh[17] = 90000;

            _a[18] = -0.0667;
            _b[18] = 45;
            _kh[18] = 100000;

            _a[19] = -0.0593;
            _b[19] = 46.84;
            _kh[19] = 120000;

            _a[20] = -0.0563;
            _b[20] = 48.26;
            _kh[20] = 140000;
        }

        public Data Cohesion { get; set; }

        public Data AngleFrottement { get; set; }

        [XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                // Left without a value when the two bracketing curves give the same φ, because the
                // interpolation below is skipped to avoid dividing by zero.
                var kh = new Data("kh", ConvertibleData.EnumDataType.CoefficientReaction, true);

                double b = 0;
                double target = 0;
                double diffPhi = 0;
                double diffKh = 0;
                // Stays 20 when no curve lies above φ, so points above the top curve are
                // extrapolated from curves 19 and 20. In that case b still holds curve 20's φ from
                // the last loop pass.
                int i = 20;
                for (int j = 0; j < 21; j++)
                {
                    b = _a[j] * Cohesion.Value + _b[j];
                    if (b > AngleFrottement.Value)
                    {
                        i = j;
                        break;
                    }
                }

                // Linear interpolation in φ between curve i-1 (target) and curve i (b): kh = kh[i]
                // - (kh[i]-kh[i-1])·(b-φ)/(b-target). Example with c = 0 and φ = 11: the loop
                // stops at i = 3 (b = 12.5), target = 10, diffPhi = 2.5 and diffKh = 1000, so kh =
                // 9000 - 1000·1.5/2.5 = 8400 before rounding.
                target = _a[i - 1] * Cohesion.Value + _b[i - 1];
                diffPhi = b - target;
                diffKh = _kh[i] - _kh[i - 1];
                if (diffPhi != 0)
                    kh.Value = DataHelper.ScientificRound(_kh[i] - diffKh * (b - AngleFrottement.Value) / diffPhi, 0);

                return kh;
            }
        }

        public AssistantChadeisson()
        {
            // The curves are built first because every kh calculation and chart helper reads these
            // arrays.
            InitCurvesData();
            AngleFrottement = new Data("φ", ConvertibleData.EnumDataType.Angle, false);
            Cohesion = new Data("c", ConvertibleData.EnumDataType.Cohesion, false);
        }

        public void UpdateDefaultValuesFromSoil(Soil solSource)
        {
            AngleFrottement.CopyFrom(solSource.AngleFrottement);
            Cohesion.CopyFrom(solSource.Cohesion);
        }

        public void CopyFrom(AssistantChadeisson source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            Cohesion.CopyFrom(source.Cohesion);

            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Each input is reformatted by DataHelper.CheckDataFormat, and the reformatted value is
        /// written back and range-checked only when it is not null or void. Bounds are inclusive,
        /// and the 90 on c matches the right edge drawn by GetAbaqueSerieForChart.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            var angleFrottementCheckFormat = DataHelper.CheckDataFormat(AngleFrottement, ErrorMessages);
            var cohesionCheckFormat = DataHelper.CheckDataFormat(Cohesion, ErrorMessages);
            
            if (!DataHelper.IsNullOrVoid(angleFrottementCheckFormat))
            {
                AngleFrottement.CopyFrom(angleFrottementCheckFormat);

                if (angleFrottementCheckFormat.Value < 0 || angleFrottementCheckFormat.Value > 48)
                    AddError(AngleFrottement, "AssistantCoefReactionForm.DataHorsAbaquesChadeissonPhi");
            }
            if (!DataHelper.IsNullOrVoid(cohesionCheckFormat))
            {
                Cohesion.CopyFrom(cohesionCheckFormat);

                if (cohesionCheckFormat.Value < 0 || cohesionCheckFormat.Value > 90)
                    AddError(Cohesion, "AssistantCoefReactionForm.DataHorsAbaquesChadeissonC");
            }

            return !HasError;
        }

        /// <summary>
        /// Formats _kh[numCourbe] with its unit as a curve label, so numCourbe must be between 0
        /// and 20.
        /// </summary>
        public string GetTitreCourbe(int numCourbe)
        {
            var kh = new Data("", ConvertibleData.EnumDataType.CoefficientReaction, true);
            kh.Value = _kh[numCourbe];
            return kh.DisplayValueAndUnit;
        }

        /// <summary>
        /// Returns two chart points for curve i, each stored as {φ, c}; for i from 1 to 20 the
        /// first point is the curve at c = 0. Curves 1–9 reach φ = 0 before c = 90, so their second
        /// point is the c-axis crossing b/(-a), for example 7/0.4118 ≈ 17 for curve 1. Curves 10–18
        /// end at c = 90, and any other i yields two zero points.
        /// </summary>
        public double[][] GetAbaqueSerieForChart(int i)
        {
            double[][] curveData = new double[2][];
            curveData[0] = new double[2];
            curveData[1] = new double[2];
            if (i > 0 && i < 10)
            {
                curveData[0][1] = 0;
                curveData[0][0] = _b[i];
                curveData[1][1] = (_b[i] / (-(_a[i])));
                curveData[1][0] = 0;
            }
            else if (i >= 10 && i < 19)
            {
                curveData[0][1] = 0;
                curveData[0][0] = _b[i];
                curveData[1][1] = 90;
                curveData[1][0] = _a[i] * 90 + _b[i];
            }
            else if (i == 19)
            {
                curveData[0][1] = 0;
                curveData[0][0] = 46.84;
                curveData[1][1] = 90;
                curveData[1][0] = 41.5;
            }
            else if (i == 20)
            {
                curveData[0][1] = 0;
                curveData[0][0] = 48.26;
                curveData[1][1] = 90;
                curveData[1][0] = 43.2;
            }

            return curveData;
        }

        public LineToPrintWizardKhChadeisson GetLineToPrintWizard()
        {
            var lineToPrintWizard = new LineToPrintWizardKhChadeisson();
            lineToPrintWizard.C = new Data(Cohesion);
            lineToPrintWizard.Phi = new Data(AngleFrottement);
            lineToPrintWizard.Kh = new Data(CoefficientReaction);

            return lineToPrintWizard;
        }
    }
}
