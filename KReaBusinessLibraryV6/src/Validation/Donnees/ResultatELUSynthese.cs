/*
 * Holds the ULS result lines of a calculation and compares them with a reference set. Lines are
 * paired by position, and each pair calls LigneResultELU.GetComparaisonResult, which also compares
 * the nested Kranz lines. SaveToCSV writes a header, then each line's main row and Kranz rows.
 */
using AutomaticValidation.Entities;
using AutomaticValidation.Entites;
using System.Collections.Generic;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe ResultatELUSynthese correspond à un tableau
    //d'informations ELU pour une phase
    public class ResultatELUSynthese
    {
        public List<LigneResultELU> lignesResultats;

        public ResultatELUSynthese()
        {
            // Created empty so that comparison, maximum and export work on a freshly built object.
            lignesResultats = new List<LigneResultELU>();
        }

        //Calcul les comparaisons de ratio entre chaque lignes de résultats ELU
        //en fonction de la ligne de référence
        public ResultatELUSynthese GetComparaisonResult(SyntheseContext contextSynth, ResultatELUSynthese resultToCompare, CaseValidation caseValidation)
        {
            ResultatELUSynthese result = new ResultatELUSynthese();
            // Replaces the list the constructor already created with another empty one.
            result.lignesResultats = new List<LigneResultELU>();

            // Pairing is by index, not by phase or combination number; reference lines beyond this
            // count are ignored.
            for (int i = 0; i < lignesResultats.Count; i++)
            {
                if (i < resultToCompare.lignesResultats.Count)
                {
                    result.lignesResultats.Add(
                        lignesResultats[i].GetComparaisonResult(contextSynth, resultToCompare.lignesResultats[i], caseValidation));
                }
                else
                {
                    // The placeholder keeps only the phase number. Its combination is 0, every
                    // scalar is 1 and its Kranz list is empty. It comes with one failing entry:
                    // Current "0", Reference "-1", Error 1.
                    result.lignesResultats.Add(new LigneResultELU(lignesResultats[i].NumeroPhase, 1));
                    caseValidation.Values.Add(new ValueValidation()
                    {
                        Current = "0",
                        Reference = "-1",
                        Error = 1,
                        Status = EnumValid.NOK_ROUGE
                    });
                }
            }

            return result;

        }

        internal double GetMaxValue()
        {
            // Takes the largest line maximum, which already includes Kranz forces; an empty list
            // returns 0.
            double max = 0.0;
            for (int i = 0; i < lignesResultats.Count; i++)
            {
                double current = lignesResultats[i].GetMaxValue();
                if (max < current)
                {
                    max = current;
                }
            }
            return max;
        }

        internal void SaveToCSV(StreamWriter file)
        {
            // The last three names label the Kranz rows that LigneResultELU writes under each main
            // row.
            file.WriteLine(
                "Numero de phase" + "; "
                    + "Numéro de combinaison" + "; "
                    + "zc" + "; "
                    + "z0" + "; "
                    + "zn" + "; "
                    + "Ctd (MEL)" + "; "
                    + "Cmd (MEL)" + "; "
                    + "Btd (MISS)" + "; "
                    + "Bmd (MISS)" + "; "
                    + "Pvd" + "; "
                    + "Tvd" + "; "
                    + "Fvd" + "; "
                    + "Pd" + "; "
                    + "Kranz nSit" + "; "
                    + "T,ref" + "; "
                    + "T,dst"
            );
            foreach (LigneResultELU line in lignesResultats)
            {
                line.SaveToCSV(file);
            }
        }
    }
}
