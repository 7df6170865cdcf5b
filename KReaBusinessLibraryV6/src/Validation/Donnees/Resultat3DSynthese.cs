/*
 * Holds the 3D result lines of a calculation, one per phase, and compares them with a reference
 * list. Lines are paired by position, and each pair calls
 * LigneResult3DSynthese.GetComparaisonResult with the same context and CaseValidation, so all
 * entries build up in one list. SaveToCSV writes a header followed by one row per line.
 */
using AutomaticValidation.Entities;
using AutomaticValidation.Entites;
using System.Collections.Generic;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe Resultat3DSynthese contient
    //les multiples lignes de résultat 3d obtenues
    //à chaque phase d'un calcul 3d
    public class Resultat3DSynthese
    {
        public List<LigneResult3DSynthese> LignesResultats { get; }

        public Resultat3DSynthese()
        {
            LignesResultats = new List<LigneResult3DSynthese>();
        }
        //Calcul les comparaisons de ratio entre chaque lignes de résultats 3D
        //en fonction de la ligne de référence
        public Resultat3DSynthese GetComparaisonResult(SyntheseContext contextSynth,
            Resultat3DSynthese resultToCompare, CaseValidation caseValidation)
        {
            Resultat3DSynthese result = new Resultat3DSynthese();

            // Pairing is by index, not by NumeroPhase; reference lines beyond this count are
            // ignored.
            for (int k = 0; k < LignesResultats.Count; k++)
            {
                if (k < resultToCompare.LignesResultats.Count)
                {
                    result.LignesResultats.Add(
                        LignesResultats[k].GetComparaisonResult(contextSynth, resultToCompare.LignesResultats[k], caseValidation));
                }
                else
                {
                    // A line with no reference gets a placeholder with every scalar set to 1 and
                    // its phase number kept. It also gets a single failing entry with Current "0",
                    // Reference "-1" and Error 1. For example, 4 lines against 3 give three
                    // comparisons and one placeholder.
                    result.LignesResultats.Add(new LigneResult3DSynthese(LignesResultats[k].NumeroPhase, 1));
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



        //Calcul et retourne la valeur maximale des lignes de résultats 3d
        internal double GetMaxValue()
        {
            // An empty list returns 0.
            double max = 0.0;
            for (int i = 0; i < LignesResultats.Count; i++)
            {
                double current = LignesResultats[i].GetMaxValue();
                if (max < current)
                {
                    max = current;
                }
            }
            return max;
        }

        internal void SaveToCSV(StreamWriter file)
        {
            // The header separates names with "; " while the rows use a bare semicolon; the
            // Ancrages column stands for a variable number of trailing values.
            file.WriteLine(
                "Numero de phase" + "; "
                    + "Deplacement Max" + "; "
                    + "Moment Max" + "; "
                    + "Effort Normal Max" + "; "
                    + "Effort Tranchant Max" + "; "
                    + "Rapport Butée Min" + "; "
                    + "Ancrages" + ";"
            );
            foreach (LigneResult3DSynthese line in LignesResultats)
            {
                line.SaveToCSV(file);
            }

        }
    }

}
