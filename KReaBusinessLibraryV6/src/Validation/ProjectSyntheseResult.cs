using System;
using System.IO;
using System.Xml.Serialization;
using AutomaticValidation.Entities;
using KReaBusinessLibraryV6.Validation.Donnees;

namespace KReaBusinessLibraryV6.Validation
{
    /// <summary>
    /// classe contenant les résultats des calculs, branché par l'application
    /// </summary>
    public class ProjectSyntheseResult
    {
        /// <summary>
        /// la version de K-Rea dont sont issus les résultats
        /// </summary>
        public string version;
        /// <summary>
        /// l'indicateur du projet en arreur
        /// </summary>
        public bool enErreur;
        /// <summary>
        /// l'indicateur d'un projet en double rideau
        /// </summary>
        public bool doublerideaux;
        /// <summary>
        /// l'indicateur d'un projet 3D
        /// </summary>
        public bool IsProject3D;
        /// <summary>
        /// l'indicateur des vérifications ELU
        /// </summary>
        public bool verificationsELU;
        /// <summary>
        /// les résultats ELS de l'écran 1
        /// </summary>
        public ResultatELSSynthese syntheseELSEcran1;
        /// <summary>
        /// les résultats ELS de l'écran 2
        /// </summary>
        public ResultatELSSynthese syntheseELSEcran2;
        /// <summary>
        /// les résultats ELU de l'écran 1
        /// </summary>
        public ResultatELUSynthese syntheseELUEcran1;
        /// <summary>
        /// les résultats ELU de l'écran 2
        /// </summary>
        public ResultatELUSynthese syntheseELUEcran2;
        /// <summary>
        /// les résultats 3D
        /// </summary>
        public Resultat3DSynthese Synthese3D;

        /// <summary>
        /// The phase count is taken from the first screen's ELS lines only; a null list counts as
        /// 0.
        /// </summary>
        private int GetNombrePhases()
        {
            return syntheseELSEcran1.lignesSyntheseELS == null ? 0 : syntheseELSEcran1.lignesSyntheseELS.Count;
        }

        /// <summary>
        /// sauvegarde les résultats en CSV
        /// </summary>
        /// <param name="csvFilePath">le chemin du fichier CVS</param>
        public void SaveToCSV(string csvFilePath)
        {
            var sw = new StreamWriter(csvFilePath);
            sw.WriteLine(Path.GetFileNameWithoutExtension(csvFilePath));
            sw.WriteLine("");
            sw.WriteLine("Version;En erreur;Double Rideaux;Is3D;Verifications ELU;Nombre de phases;");
            sw.WriteLine(version + ";" + enErreur + ";" + doublerideaux + ";" + IsProject3D + ";" + verificationsELU + ";" + GetNombrePhases().ToString() + ";");

            sw.WriteLine("");

            // A 3D project writes only its 3D block; the screen flags are then ignored.
            if (IsProject3D)
            {
                sw.WriteLine("Projet 3D");
                Synthese3D.SaveToCSV(sw);
            }
            else
            {
                sw.WriteLine("Ecran 1 - ELS");
                syntheseELSEcran1.SaveToCSV(sw);
                // The second screen is written only for a double-wall project, so its empty
                // default object never reaches the file.
                if (doublerideaux)
                {
                    sw.WriteLine("");
                    sw.WriteLine("Ecran 2 - ELS");
                    syntheseELSEcran2.SaveToCSV(sw);
                }
                if (verificationsELU)
                {
                    sw.WriteLine("");
                    sw.WriteLine("Ecran 1 - ELU");
                    syntheseELUEcran1.SaveToCSV(sw);
                    if (doublerideaux)
                    {
                        sw.WriteLine("");
                        sw.WriteLine("Ecran 2 - ELU");
                        syntheseELUEcran2.SaveToCSV(sw);
                    }
                }
            }
            // The writer is closed only on the normal path; an exception in a nested SaveToCSV
            // leaves the file open.
            sw.Close();

        }

        /// <summary>
        /// sauvegarde les résultats en XML
        /// </summary>
        /// <param name="fileName">nom du fichier XML</param>
        public void SaveToXML(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProjectSyntheseResult));
            StreamWriter sw = new StreamWriter(fileName);
            serializer.Serialize(sw, this);
            sw.Close();
        }

        /// <summary>
        /// Charge la synthèse de résultats contenue dans le fichier donné
        /// </summary>
        /// <param name="fileName">Le nom du fichier</param>
        /// <returns>Le résultat de synthèse</returns>
        public static ProjectSyntheseResult LoadFromXML(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof (ProjectSyntheseResult));
            StreamReader sr = new StreamReader(fileName);
            var obj = (ProjectSyntheseResult)serializer.Deserialize(sr);
            sr.Close();
            return obj;
        }

        /// <summary>
        /// Récupère la valeur maximum en pourcentage pour les valeurs de résultats du projet
        /// </summary>
        /// <returns>Le pourcentage maximum pour l'ensemble des données du projet</returns>
        internal double GetMaxValue()
        {
            // Starts at 0, so negative deviations never raise the maximum and a project with no
            // values reports 0.
            double maxValue =0;

            if (IsProject3D)
            {
                maxValue = Synthese3D.GetMaxValue();
            }
            else
            {
                var val = syntheseELSEcran1.GetMaxValue();
                if (maxValue < val)
                    maxValue = val;

                // Without a second screen, val still holds the first screen's value, so the
                // following test changes nothing.
                if (doublerideaux)
                    val = syntheseELSEcran2.GetMaxValue();

                if (maxValue < val)
                    maxValue = val;

                if (verificationsELU)
                {
                    val = syntheseELUEcran1.GetMaxValue();
                    if (maxValue < val)
                        maxValue = val;

                    if (doublerideaux)
                    {
                        val = syntheseELUEcran2.GetMaxValue();
                        if (maxValue < val)
                            maxValue = val;
                    }
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public ProjectSyntheseResult()
        {
            Synthese3D = new Resultat3DSynthese();
            syntheseELSEcran1 = new ResultatELSSynthese();
            syntheseELSEcran2 = new ResultatELSSynthese();
            syntheseELUEcran1 = new ResultatELUSynthese();
            syntheseELUEcran2 = new ResultatELUSynthese();
        }

        /// <summary>
        /// Récupère la comparaison de résultats entre les projets
        /// </summary>
        /// <param name="contextSynth">le contexte de la synthese</param>
        /// <param name="resultToCompare">Le projet à comparer</param>
        /// <param name="projectValidation">L'entité de KRea Validator pour la validation du projet</param>
        /// <returns>La comparaison entre les projets</returns>
        public ProjectSyntheseResult GetComparaisonResult(SyntheseContext contextSynth, ProjectSyntheseResult resultToCompare, ProjectValidation projectValidation)
        {
            // The result takes its flags from the compared project but the branch below follows
            // this project's own flags, so the two sets can differ.
            var comparaison = new ProjectSyntheseResult();
            comparaison.verificationsELU = resultToCompare.verificationsELU;
            comparaison.version = resultToCompare.version;
            comparaison.doublerideaux = resultToCompare.doublerideaux;
            comparaison.enErreur = resultToCompare.enErreur;
            // One validation case per project collects the value checks from every section
            // compared below.
            var caseVal = new CaseValidation();
            projectValidation.Cases.Add(caseVal);

            if (IsProject3D)
            {
                comparaison.IsProject3D = true;
                caseVal.Name = "Validation 3D";
                comparaison.Synthese3D = Synthese3D.GetComparaisonResult(contextSynth, resultToCompare.Synthese3D, caseVal);

            }
            else if (doublerideaux)
            {
                caseVal.Name = "Double rideau";
                // With Inverse set, each screen is compared with the other screen of the new
                // result, for projects whose screens were numbered the other way round.
                if (contextSynth.Inverse)
                {
                    comparaison.syntheseELSEcran2 = syntheseELSEcran2.GetComparaisonResult(contextSynth, resultToCompare.syntheseELSEcran1, caseVal);
                    comparaison.syntheseELSEcran1 = syntheseELSEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELSEcran2, caseVal);
                    if (verificationsELU)
                    {
                        comparaison.syntheseELUEcran2 = syntheseELUEcran2.GetComparaisonResult(contextSynth, resultToCompare.syntheseELUEcran1, caseVal);
                        comparaison.syntheseELUEcran1 = syntheseELUEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELUEcran2, caseVal);
                    }
                }
                else
                {
                    comparaison.syntheseELSEcran2 = syntheseELSEcran2.GetComparaisonResult(contextSynth, resultToCompare.syntheseELSEcran2, caseVal);
                    comparaison.syntheseELSEcran1 = syntheseELSEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELSEcran1, caseVal);
                    if (verificationsELU)
                    {
                        comparaison.syntheseELUEcran2 = syntheseELUEcran2.GetComparaisonResult(contextSynth, resultToCompare.syntheseELUEcran2, caseVal);
                        comparaison.syntheseELUEcran1 = syntheseELUEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELUEcran1, caseVal);
                    }
                }
            }
            else
            {
                caseVal.Name = "Simple écran";
                comparaison.syntheseELSEcran1 = syntheseELSEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELSEcran1, caseVal);
                if (verificationsELU)
                {
                    comparaison.syntheseELUEcran1 = syntheseELUEcran1.GetComparaisonResult(contextSynth, resultToCompare.syntheseELUEcran1, caseVal);
                }
            }
            return comparaison;
        }
    }
}
