/*
 * Holds the SLS results of one phase and combination, including a variable number of anchor
 * forces, and compares them with a reference line. GetComparaisonResult reads the Inverse flag of
 * the SyntheseContext to flip the sign of the displacements, moment, shear force and anchor forces
 * before each ratio. It appends one validation entry per value and returns a line of ratios.
 * SaveToCSV writes the raw values as one semicolon-separated row, and GetMaxValue gives the
 * largest positive value.
 */
using AutomaticValidation.Entities;
using System.Globalization;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //Correspond à une ligne d'accessoire (ex: TIR) pour
    //un numero de phase et combinaison ELS donnés
    public class LigneResultatELSSynthese
    {
        public int NumeroPhase;
        public int NumeroCombinaison;
        public double deplacementEnTete;
        public double deplacementMax;
        public double momentMax;
        public double effortTranchantMax;
        public double rapportButee;
        /// <summary>
        /// Null after the parameterless constructor and an empty array after the other one.
        /// GetComparaisonResult, GetMaxValue and the CSV export all read its Length, so it must be
        /// set on both lines being compared.
        /// </summary>
        public double[] effortsAncrages;

        public LigneResultatELSSynthese()
        {
            // Ajout constructeur par défaut
            // Pour la comparaison dans le GetComparaisonResult
        }

        //Constructeur définissant toutes les valeurs à la valeur initiale
        public LigneResultatELSSynthese(int numeroPhase, int numeroCombinaison, double initValue)
        {
            NumeroPhase = numeroPhase;
            NumeroCombinaison = numeroCombinaison;
            deplacementEnTete = initValue;
            deplacementMax = initValue;
            momentMax = initValue;
            effortTranchantMax = initValue;
            rapportButee = initValue;
            // Anchor forces are not given an initial value; the array starts empty and initValue
            // reaches only the five scalars.
            effortsAncrages = new double[0];
        }

        //Calcul des ratios des valeurs pour cette ligne de résultats
        public LigneResultatELSSynthese GetComparaisonResult(SyntheseContext contextSynth, LigneResultatELSSynthese lineToCompare, CaseValidation caseValidation)
        {
            LigneResultatELSSynthese result = new LigneResultatELSSynthese();
            // When Inverse is true, a current moment of 40 is compared as -40 against the
            // reference; rapportButee is never sign-adjusted.
            double inverse = contextSynth.Inverse ? -1 : 1;

            result.NumeroPhase = NumeroPhase;
            result.NumeroCombinaison = NumeroCombinaison;
            // The ratio uses the sign-adjusted value, while the validation entry for these four
            // scalars receives the raw field. Only the anchor entries below pass the adjusted
            // value as current.
            result.deplacementEnTete = MathTools.CalcRatio(lineToCompare.deplacementEnTete, deplacementEnTete * inverse);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.deplacementEnTete,
                deplacementEnTete,
                lineToCompare.deplacementEnTete,
                "Déplacement en tête"));
            result.deplacementMax = MathTools.CalcRatio(lineToCompare.deplacementMax, deplacementMax * inverse);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.deplacementMax,
                deplacementMax,
                lineToCompare.deplacementMax,
                "Déplacement max"));
            result.momentMax = MathTools.CalcRatio(lineToCompare.momentMax, momentMax * inverse);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.momentMax,
                momentMax,
                lineToCompare.momentMax,
                "Moment max"));
            result.effortTranchantMax = MathTools.CalcRatio(lineToCompare.effortTranchantMax, effortTranchantMax * inverse);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.effortTranchantMax,
                effortTranchantMax,
                lineToCompare.effortTranchantMax,
                "Effort tranchant max"));
            result.rapportButee = MathTools.CalcRatio(lineToCompare.rapportButee, rapportButee);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.rapportButee,
                rapportButee,
                lineToCompare.rapportButee,
                "Rapport butée min"));

            // The result array always has this line's length, so reference anchors beyond it are
            // ignored.
            result.effortsAncrages = new double[this.effortsAncrages.Length];
            // Ratios are computed only when both arrays have the same length; otherwise each
            // anchor of this line is reported with a ratio forced to 1.
            if (effortsAncrages.Length == lineToCompare.effortsAncrages.Length)
            {
                for (int i = 0; i < effortsAncrages.Length; i++)
                {
                    result.effortsAncrages[i] = MathTools.CalcRatio(lineToCompare.effortsAncrages[i], effortsAncrages[i] * inverse);
                    caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                        result.effortsAncrages[i],
                        effortsAncrages[i] * inverse,
                        lineToCompare.effortsAncrages[i],
                        string.Format("Effort ancrage {0}", i)));
                }
            }
            else
            {
                for (int i = 0; i < effortsAncrages.Length; i++)
                {
                    result.effortsAncrages[i] = 1;

                    double current = effortsAncrages[i] * inverse;
                    // Missing reference anchors are reported as 0: 2 current anchors against 1
                    // reference give references r0 and 0.
                    double reference = lineToCompare.effortsAncrages.Length > i ? lineToCompare.effortsAncrages[i] : 0;
                    caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                        result.effortsAncrages[i],
                        current,
                        reference,
                        string.Format("Effort ancrage {0}", i)));
                }
            }
            return result;
        }

        //Sauvegarde de la ligne ELS actuelle en CSV
        internal void SaveToCSV(StreamWriter file)
        {
            // Fields follow the same order as the ResultatELSSynthese header and are formatted
            // with the current culture. The anchor values are appended at the end, each followed
            // by a semicolon.
            file.WriteLine(
                NumeroPhase.ToString() + ";" +
                NumeroCombinaison.ToString() + ";" +
                deplacementEnTete.ToString() + ";" +
                deplacementMax.ToString() + ";" +
                momentMax.ToString() + ";" +
                effortTranchantMax.ToString() + ";" +
                rapportButee.ToString() + ";" +
                EffortsAncragesToCSV()
            );
        }

        //Conversion du tableau des efforts droite & gauche en une chaîne de caractères CSV dédiée
        private string EffortsAncragesToCSV()
        {
            // An empty array yields an empty string, so the row then ends right after the
            // rapportButee separator.
            string returnString = "";
            for (int i = 0; i < effortsAncrages.Length; i++)
            {
                returnString += effortsAncrages[i].ToString(CultureInfo.CurrentCulture) + ";";
            }
            return returnString;
        }

        internal double GetMaxValue()
        {
            // Starts at 0, so all-negative values yield 0. The phase and combination numbers are
            // left out, while every anchor force is included.
            double max = 0.0;
            if (deplacementEnTete > max)
            {
                max = deplacementEnTete;
            }
            if (deplacementMax > max)
            {
                max = deplacementMax;
            }
            if (momentMax > max)
            {
                max = momentMax;
            }
            if (effortTranchantMax > max)
            {
                max = effortTranchantMax;
            }
            if (effortTranchantMax > max)
            {
                max = effortTranchantMax;
            }
            if (rapportButee > max)
            {
                max = rapportButee;
            }
            for (int i = 0; i < effortsAncrages.Length; i++)
            {
                if (effortsAncrages[i] > max)
                {
                    max = effortsAncrages[i];
                }
            }

            return max;
        }
    }
}
