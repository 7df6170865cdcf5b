/*
 * Holds the peak 3D results of one phase and compares them, value by value, with a reference line
 * from another run. GetComparaisonResult builds a new line whose fields hold the ratios from
 * MathTools.CalcRatio. For each value it appends one entry to the CaseValidation passed in, so the
 * entries follow the order of the fields. The SyntheseContext only supplies the Transpose value
 * that sets the sign of the anchor forces, and SaveToCSV writes the raw values as one
 * semicolon-separated row.
 */
using AutomaticValidation.Entities;
using System.Globalization;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe ligne résultat 3D synthèse gère les
    //résultats de calcul 3D pour une phase donnée
    public class LigneResult3DSynthese
    {
        public int NumeroPhase { get; set; }
        public double DeplacementMax { get; set; }
        public double MomentMax { get; set; }
        public double EffortNormalMax { get; set; }
        public double EffortTranchantMax { get; set; }
        public double RapportButeeMin { get; set; }
        /// <summary>
        /// Starts as an empty array, so a line built with either constructor can be compared and
        /// saved without a null check.
        /// </summary>
        public double[] EffortsAncrage { get; set; } = new double[0];

        public LigneResult3DSynthese()
        {
            // Ajout constructeur par défaut
            // Pour la comparaison dans le GetComparaisonResult
        }

        //Constructeur permettant
        //de définir toutes les valeurs à la valeur initiale
        public LigneResult3DSynthese(int numeroPhase, double initValue)
        {
            // The anchor forces are left empty here, so initValue reaches only the five scalar
            // maxima; Resultat3DSynthese uses 1 for a line that has no reference.
            NumeroPhase = numeroPhase;
            DeplacementMax = initValue;
            MomentMax = initValue;
            EffortNormalMax = initValue;
            EffortTranchantMax = initValue;
            RapportButeeMin = initValue;
        }

        //Comparaison entre les résultats de la ligne actuelle et la ligne de référence
        //(calcul de ratio)
        public LigneResult3DSynthese GetComparaisonResult(SyntheseContext contextSynth,LigneResult3DSynthese lineToCompare, CaseValidation caseValidation)
        {
            // Anchor forces of this line are negated only when Transpose is exactly 0 and kept for
            // any other value: with Transpose 0, a force of 12.5 is compared as -12.5. The scalar
            // maxima are never sign-adjusted.
            double Inverse = contextSynth.Transpose == 0 ? -1 : +1;

            LigneResult3DSynthese result = new LigneResult3DSynthese();
            result.NumeroPhase = NumeroPhase;
            // Each ratio takes the reference value first and this line's value second. The
            // validation entry then receives the ratio, this line's value, the reference value and
            // a label, in that order.
            result.DeplacementMax = MathTools.CalcRatio(lineToCompare.DeplacementMax, DeplacementMax);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.DeplacementMax,
                DeplacementMax,
                lineToCompare.DeplacementMax,
                "Déplacement max"));

            result.MomentMax = MathTools.CalcRatio(lineToCompare.MomentMax, MomentMax);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.MomentMax,
                MomentMax,
                lineToCompare.MomentMax,
                "Moment max"));
            result.EffortNormalMax = MathTools.CalcRatio(lineToCompare.EffortNormalMax, EffortNormalMax);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.EffortNormalMax,
                EffortNormalMax,
                lineToCompare.EffortNormalMax,
                "Effort normal max"));
            result.EffortTranchantMax = MathTools.CalcRatio(lineToCompare.EffortTranchantMax, EffortTranchantMax);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.EffortTranchantMax,
                EffortTranchantMax,
                lineToCompare.EffortTranchantMax,
                "Effort tranchant max"));
            result.RapportButeeMin = MathTools.CalcRatio(lineToCompare.RapportButeeMin, RapportButeeMin);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.RapportButeeMin,
                RapportButeeMin,
                lineToCompare.RapportButeeMin,
                "Rapport butée min"));

            // The result array always has this line's length, so reference anchors beyond it are
            // ignored.
            result.EffortsAncrage = new double[EffortsAncrage.Length];
            // Ratios are computed only when both lines have the same number of anchors; otherwise
            // every anchor is reported with a ratio of 1.
            if (EffortsAncrage.Length == lineToCompare.EffortsAncrage.Length)
            {
                for (int i = 0; i < EffortsAncrage.Length; i++)
                {
                    result.EffortsAncrage[i] = MathTools.CalcRatio(lineToCompare.EffortsAncrage[i], EffortsAncrage[i] * Inverse);
                    caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                        result.EffortsAncrage[i],
                        EffortsAncrage[i] * Inverse,
                        lineToCompare.EffortsAncrage[i],
                        string.Format("Effort ancrage {0}", i)));
                }
            }
            else
            {
                for (int i = 0; i < EffortsAncrage.Length; i++)
                {
                    result.EffortsAncrage[i] = 1;
                    double current = EffortsAncrage[i] * Inverse;
                    // A reference that is too short counts as 0 there: 3 current anchors against 2
                    // reference ones give references r0, r1 and 0.
                    double reference = lineToCompare.EffortsAncrage.Length > i ? lineToCompare.EffortsAncrage[i] : 0;
                    caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                        result.EffortsAncrage[i],
                        current,
                        reference,
                        string.Format("Effort ancrage {0}", i)));
                }
            }

            return result;
        }

        //Conversion du tableau des efforts droite & gauche en une chaîne de caractères CSV dédiée
        private string EffortsAncragesToCSV()
        {
            // Each value is followed by a semicolon, so an empty array adds nothing; with a French
            // current culture, [1.5, 2] becomes "1,5;2;".
            string returnString = "";
            for (int i = 0; i < EffortsAncrage.Length; i++)
            {
                returnString += EffortsAncrage[i].ToString(CultureInfo.CurrentCulture) + ";";
            }
            return returnString;
        }

        internal double GetMaxValue()
        {
            double max = 0.0;

            return max;
        }

        internal void SaveToCSV(StreamWriter file)
        {
            // The scalars use ToString() with the current culture, like the anchors. The anchors
            // come last, so the row length varies with their count.
            file.WriteLine(
                NumeroPhase.ToString() + ";" +
                DeplacementMax.ToString() + ";" +
                MomentMax.ToString() + ";" +
                EffortNormalMax.ToString() + ";" +
                EffortTranchantMax.ToString() + ";" +
                RapportButeeMin.ToString() + ";" +
                EffortsAncragesToCSV()
            );
        }
    }
}
