/*
 * Holds the SLS result lines, one per phase and combination, and compares them with a reference
 * set. Lines are paired by position, and each pair calls
 * LigneResultatELSSynthese.GetComparaisonResult with the shared context and CaseValidation.
 * SaveToCSV writes a header, then one row per line.
 */
using AutomaticValidation.Entities;
using AutomaticValidation.Entites;
using System.Collections.Generic;
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe ResultatELSSynthese gère toutes les combinaisons obtenues
    //pour une phase ELS
    public class ResultatELSSynthese
    {
        /// <summary>
        /// Left null by the constructor; it must be assigned before GetComparaisonResult,
        /// GetMaxValue or SaveToCSV, which all read it directly.
        /// </summary>
        public List<LigneResultatELSSynthese> lignesSyntheseELS;

        public ResultatELSSynthese()
        {
            // Ajout constructeur par défaut
            // Pour la comparaison dans le GetComparaisonResult
        }


        //Calcul les comparaisons de ratio entre chaque lignes de résultats ELS
        //en fonction de la ligne de référence
        public ResultatELSSynthese GetComparaisonResult(SyntheseContext contextSynth, ResultatELSSynthese resultToCompare, CaseValidation caseValidation)
        {
            ResultatELSSynthese result = new ResultatELSSynthese();
            // The result gets its own fresh list, since the constructor creates none.
            result.lignesSyntheseELS = new List<LigneResultatELSSynthese>();


            // Pairing is by index, not by phase or combination number, and reference lines beyond
            // this count are ignored.
            for (int i = 0; i < lignesSyntheseELS.Count; i++)
            {
                if (i < resultToCompare.lignesSyntheseELS.Count)
                {
                    result.lignesSyntheseELS.Add(
                        lignesSyntheseELS[i].GetComparaisonResult(contextSynth, resultToCompare.lignesSyntheseELS[i], caseValidation));
                }
                else
                {
                    // The placeholder keeps the phase and combination numbers, sets every scalar
                    // to 1 and has no anchors. It is matched by one failing entry with Current
                    // "0", Reference "-1" and Error 1.
                    result.lignesSyntheseELS.Add(new LigneResultatELSSynthese(lignesSyntheseELS[i].NumeroPhase, lignesSyntheseELS[i].NumeroCombinaison, 1));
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
            // Starts at 0, so an empty list or all-negative lines give 0.
            double max = 0.0;
            for (int i = 0; i < lignesSyntheseELS.Count; i++)
            {
                double current = lignesSyntheseELS[i].GetMaxValue();
                if (max < current)
                {
                    max = current;
                }
            }
            return max;
        }

        internal void SaveToCSV(StreamWriter file)
        {
            // The header uses "; " between names; the Ancrages column covers however many anchor
            // values each row appends.
            file.WriteLine("Numero de phase" + "; "
                + "Numero de combinaison" + "; "
                + "Deplacement en tete" + "; "
                + "Deplacement max" + "; "
                + "Moment max" + "; "
                + "Effort tranchant max" + "; "
                + "Rapport des buteees" + "; "
                + "Ancrages" + ";");
            foreach (LigneResultatELSSynthese line in lignesSyntheseELS)
            {
                line.SaveToCSV(file);
            }


        }
    }
}
