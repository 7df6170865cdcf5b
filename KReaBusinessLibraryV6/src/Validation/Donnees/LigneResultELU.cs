/*
 * Holds the ULS results of one phase and combination, with its list of Kranz lines, and compares
 * them with a reference line. GetComparaisonResult walks the scalar fields in declaration order
 * and stores each ratio from MathTools.CalcRatio in a new line. It appends one entry per value to
 * the CaseValidation, then recurses into the Kranz lines, paired by index. GetMaxValue gives the
 * largest positive value over the scalars and the Kranz lines. SaveToCSV writes one row for the
 * line, followed by one row per Kranz line. LigneResultKranz follows the same pattern for its two
 * forces.
 */
using AutomaticValidation.Entities;
using System.Collections.Generic;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe LigneResultElu gère les lignes de résultat
    //de calcul à l'ELU (ex. Kranz, Zc, Z0, Zn...)

    public class LigneResultELU
    {
        public int NumeroPhase;
        public int NumeroCombinaison;
        public double PointMomentNulZc;
        public double PointPressionNulleZ0;
        public double PointTransitionZn;
        public double ContreButeeNecessaireCtd;
        public double ContreButeeDisponibleCmd;
        public double MISSButeeMobiliseeBtd;
        public double MISSButeeMobilisableBmd;
        public double ResultanteVerticaleTerresPvd;
        public double ResultanteVerticaleTirantsTvd;
        public double ResultanteVerticaleForcesFvd;
        public double ResultanteVerticalePoidsEcranPd;

        /// <summary>
        /// Null after the parameterless constructor and an empty list after the other one.
        /// GetComparaisonResult and GetMaxValue read Count directly, so they need it set; SaveToCSV
        /// checks for null.
        /// </summary>
        public List<LigneResultKranz> lignesResultatsKranz;
        /// <summary>
        /// Leaves every number at zero and lignesResultatsKranz null.
        /// </summary>
        public LigneResultELU()
        {
            // Ajout constructeur par défaut
            // Pour la comparaison dans le GetComparaisonResult
        }

        //Constructeur définissant toutes les valeurs à la valeur initiale
        public LigneResultELU(int numeroPhase, double initValue)
        {
            NumeroPhase = numeroPhase;
            // The combination number is not a parameter here and always starts at 0, so
            // placeholder lines made from this constructor carry combination 0.
            NumeroCombinaison = 0;
            PointMomentNulZc = initValue;
            PointPressionNulleZ0 = initValue;
            PointTransitionZn = initValue;
            ContreButeeNecessaireCtd = initValue;
            ContreButeeDisponibleCmd = initValue;
            MISSButeeMobiliseeBtd = initValue;
            MISSButeeMobilisableBmd = initValue;
            ResultanteVerticaleTerresPvd = initValue;
            ResultanteVerticaleTirantsTvd = initValue;
            ResultanteVerticaleForcesFvd = initValue;
            ResultanteVerticalePoidsEcranPd = initValue;

            lignesResultatsKranz = new List<LigneResultKranz>();
        }
        public LigneResultELU GetComparaisonResult(SyntheseContext contextSynth, LigneResultELU lineToCompare, CaseValidation caseValidation)
        {
            LigneResultELU result = new LigneResultELU();
            // With Transpose exactly 0, inverse is -1, and the depth expression below, transpose -
            // inverse * value, reduces to the value itself. With any other Transpose it becomes
            // transpose - value: a Zc of 3 gives 3 when Transpose is 0 and 7 when Transpose is 10.
            double inverse = contextSynth.Transpose == 0 ? -1 : +1;
            double transpose = contextSynth.Transpose;

            result.NumeroPhase = NumeroPhase;
            // Phase and combination numbers are copied, not compared, so they identify the result
            // line.
            result.NumeroCombinaison = NumeroCombinaison;


            // Only the three depth points Zc, Z0 and Zn go through this transformation before the
            // ratio. Their validation entries receive the untransformed field as the current
            // value.
            result.PointMomentNulZc = MathTools.CalcRatio(lineToCompare.PointMomentNulZc, transpose - inverse * PointMomentNulZc);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.PointMomentNulZc,
                PointMomentNulZc,
                lineToCompare.PointMomentNulZc,
                "Point moment nul Zc"));

            result.PointPressionNulleZ0 = MathTools.CalcRatio(lineToCompare.PointPressionNulleZ0, transpose - inverse * PointPressionNulleZ0);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.PointPressionNulleZ0,
                PointPressionNulleZ0,
                lineToCompare.PointPressionNulleZ0,
                "Point Pression null z0"));


            result.PointTransitionZn = MathTools.CalcRatio(lineToCompare.PointTransitionZn, transpose - inverse * PointTransitionZn);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.PointTransitionZn,
                PointTransitionZn,
                lineToCompare.PointTransitionZn,
                "Point transition Zn"));


            // From here on, the values are compared as they are, without any sign or depth
            // transformation, reference first and this line's value second.
            result.ContreButeeNecessaireCtd = MathTools.CalcRatio(lineToCompare.ContreButeeNecessaireCtd, ContreButeeNecessaireCtd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ContreButeeNecessaireCtd,
                ContreButeeNecessaireCtd,
                lineToCompare.ContreButeeNecessaireCtd,
                "Contre butée nécessaire ctd"));


            result.ContreButeeDisponibleCmd = MathTools.CalcRatio(lineToCompare.ContreButeeDisponibleCmd, ContreButeeDisponibleCmd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ContreButeeDisponibleCmd,
                ContreButeeDisponibleCmd,
                lineToCompare.ContreButeeDisponibleCmd,
                "Contre butée disponible cmd"));


            result.MISSButeeMobiliseeBtd = MathTools.CalcRatio(lineToCompare.MISSButeeMobiliseeBtd, MISSButeeMobiliseeBtd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.MISSButeeMobiliseeBtd,
                MISSButeeMobiliseeBtd,
                lineToCompare.MISSButeeMobiliseeBtd,
                "MISS butée modiblisée btd"));


            result.MISSButeeMobilisableBmd = MathTools.CalcRatio(lineToCompare.MISSButeeMobilisableBmd, MISSButeeMobilisableBmd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.MISSButeeMobilisableBmd,
                MISSButeeMobilisableBmd,
                lineToCompare.MISSButeeMobilisableBmd,
                "MISS butée mobilisable bmd"));


            result.ResultanteVerticaleTerresPvd = MathTools.CalcRatio(lineToCompare.ResultanteVerticaleTerresPvd, ResultanteVerticaleTerresPvd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ResultanteVerticaleTerresPvd,
                ResultanteVerticaleTerresPvd,
                lineToCompare.ResultanteVerticaleTerresPvd,
                "Résultants verticales terres pvd"));


            result.ResultanteVerticaleTirantsTvd = MathTools.CalcRatio(lineToCompare.ResultanteVerticaleTirantsTvd, ResultanteVerticaleTirantsTvd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ResultanteVerticaleTirantsTvd,
                ResultanteVerticaleTirantsTvd,
                lineToCompare.ResultanteVerticaleTirantsTvd,
                "Résultante verticale tirants tvd"));


            result.ResultanteVerticaleForcesFvd = MathTools.CalcRatio(lineToCompare.ResultanteVerticaleForcesFvd, ResultanteVerticaleForcesFvd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ResultanteVerticaleForcesFvd,
                ResultanteVerticaleForcesFvd,
                lineToCompare.ResultanteVerticaleForcesFvd,
                "Résultante verticale forces Fvd"));


            result.ResultanteVerticalePoidsEcranPd = MathTools.CalcRatio(lineToCompare.ResultanteVerticalePoidsEcranPd, ResultanteVerticalePoidsEcranPd);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.ResultanteVerticalePoidsEcranPd,
                ResultanteVerticalePoidsEcranPd,
                lineToCompare.ResultanteVerticalePoidsEcranPd,
                "Résultant verticale poids écran pd"));

            // A fresh list is created, so the result holds exactly one Kranz line for each Kranz
            // line of this object.
            result.lignesResultatsKranz = new List<LigneResultKranz>();
            for (int i = 0; i < lignesResultatsKranz.Count; i++)
            {
                // Kranz lines are paired by position, not by NumeroSituation. When the reference
                // has fewer, a default Kranz line with both forces at 0 stands in as the
                // reference. Reference Kranz lines beyond this count are ignored.
                LigneResultKranz lineToCompareKranz = i < lineToCompare.lignesResultatsKranz.Count ? lineToCompare.lignesResultatsKranz[i] : new LigneResultKranz();
                result.lignesResultatsKranz.Add(lignesResultatsKranz[i].GetComparaisonResult(lineToCompareKranz, caseValidation));
            }


            return result;
        }


        internal double GetMaxValue()
        {
            // Starting from 0 means negative values never win: a line whose values are all
            // negative returns 0. The phase and combination numbers are not included.
            double max = 0.0;

            if (PointMomentNulZc > max)
            {
                max = PointMomentNulZc;
            }
            if (PointPressionNulleZ0 > max)
            {
                max = PointPressionNulleZ0;
            }
            if (PointTransitionZn > max)
            {
                max = PointTransitionZn;
            }
            if (ContreButeeNecessaireCtd > max)
            {
                max = ContreButeeNecessaireCtd;
            }
            if (ContreButeeDisponibleCmd > max)
            {
                max = ContreButeeDisponibleCmd;
            }

            if (MISSButeeMobiliseeBtd > max)
            {
                max = MISSButeeMobiliseeBtd;
            }
            if (MISSButeeMobilisableBmd > max)
            {
                max = MISSButeeMobilisableBmd;
            }
            if (ResultanteVerticaleTerresPvd > max)
            {
                max = ResultanteVerticaleTerresPvd;
            }

            if (ResultanteVerticaleTirantsTvd > max)
            {
                max = ResultanteVerticaleTirantsTvd;
            }
            if (ResultanteVerticaleForcesFvd > max)
            {
                max = ResultanteVerticaleForcesFvd;
            }
            if (ResultanteVerticalePoidsEcranPd > max)
            {
                max = ResultanteVerticalePoidsEcranPd;
            }


            // Kranz forces count as well, so one large Kranz force can set the maximum of the
            // whole line.
            for (int i = 0; i < lignesResultatsKranz.Count; i++)
            {
                double maxKranz = lignesResultatsKranz[i].GetMaxValue();
                if (maxKranz > max)
                {
                    max = maxKranz;
                }
            }

            return max;
        }

        internal void SaveToCSV(StreamWriter file)
        {
            // Each of the thirteen values is followed by a semicolon and formatted with ToString()
            // in the current culture.
            file.WriteLine(
                           NumeroPhase.ToString() + ";" +
                           NumeroCombinaison.ToString() + ";" +
                           PointMomentNulZc.ToString() + ";" +
                           PointPressionNulleZ0.ToString() + ";" +
                           PointTransitionZn.ToString() + ";" +
                           ContreButeeNecessaireCtd.ToString() + ";" +
                           ContreButeeDisponibleCmd.ToString() + ";" +
                           MISSButeeMobiliseeBtd.ToString() + ";" +
                           MISSButeeMobilisableBmd.ToString() + ";" +
                           ResultanteVerticaleTerresPvd.ToString() + ";" +
                           ResultanteVerticaleTirantsTvd.ToString() + ";" +
                           ResultanteVerticaleForcesFvd.ToString() + ";" +
                           ResultanteVerticalePoidsEcranPd.ToString() + ";"
                );

            // Kranz rows are written only when the list exists, so a line built with the
            // parameterless constructor saves just its main row.
            if (lignesResultatsKranz != null)
            {
                for (int i = 0; i < lignesResultatsKranz.Count; i++)
                {
                    // Each Kranz row is shifted right by leading blank fields. Its values follow
                    // in the order situation, reference force, destabilising force, the same order
                    // as the last header columns of ResultatELUSynthese.
                    file.WriteLine(" ; ; ; ; ; ; ; ; ; ; ; ; " +
                        lignesResultatsKranz[i].NumeroSituation.ToString() + ";" +
                        lignesResultatsKranz[i].EffortDeReference.ToString() + ";" +
                        lignesResultatsKranz[i].EffortDestabilisant.ToString() + ";"
                     );
                }
            }
        }
    }

    //Gère les valeurs Kranz(effort déstabilisant et de référence)
    public class LigneResultKranz
    {
        /// <summary>
        /// Copied unchanged into comparison results; it plays no part in pairing or in GetMaxValue.
        /// </summary>
        public int NumeroSituation;
        public double EffortDestabilisant;
        public double EffortDeReference;
        public LigneResultKranz()
        {
            // Ajout constructeur par défaut
            // Pour la comparaison dans le GetComparaisonResult
        }

        /// <summary>
        /// The argument is the reference Kranz line. Each force ratio takes the reference first,
        /// and one validation entry is appended per force, destabilising force before reference
        /// force.
        /// </summary>
        internal LigneResultKranz GetComparaisonResult(LigneResultKranz ligneResultKranz, CaseValidation caseValidation)
        {
            LigneResultKranz result = new LigneResultKranz();
            result.NumeroSituation = NumeroSituation;
            result.EffortDestabilisant = MathTools.CalcRatio(ligneResultKranz.EffortDestabilisant, EffortDestabilisant);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.EffortDestabilisant,
                EffortDestabilisant,
                ligneResultKranz.EffortDestabilisant,
                "Effort déstabilisant"));

            result.EffortDeReference = MathTools.CalcRatio(ligneResultKranz.EffortDeReference, EffortDeReference);
            caseValidation.Values.Add(ValueValidationHelper.CreateValueValidationFromComparaisonRatio(
                result.EffortDeReference,
                EffortDeReference,
                ligneResultKranz.EffortDeReference,
                "Effort de référence"));


            return result;

        }

        internal double GetMaxValue()
        {
            // Same zero floor as the ULS line: two negative forces give 0.
            double max = 0.0;
            if (EffortDestabilisant > max)
            {
                max = EffortDestabilisant;
            }


            if (EffortDeReference > max)
            {
                max = EffortDeReference;
            }

            return max;
        }
    }
}
