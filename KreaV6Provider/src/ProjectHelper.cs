/*
 * Turns a project file into Project.ActiveProject: XmlProjectCodec deserializes it, then extension
 * checks decide whether stored results are cleared, whether the project is upgraded and whether it
 * is saved back. Finally a result file, if present, is decoded and envelopes are built. Each
 * step's duration is logged, with dtBefore reset after every message so each figure covers one
 * step.
 */
using System;
using System.Globalization;
using System.IO;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Serialization;

namespace KreaV6Provider.Krea
{
    class ProjectHelper
    {
        /// <summary>
        /// Returns false, leaving ActiveProject untouched, for a null path, a missing file or a
        /// null deserialization result; once a project is set it returns true even when results
        /// fail to load.
        /// </summary>
        public static bool LoadProject(string filePath)
        {
            if (filePath == null)
            {
                return false;
            }
            if (!File.Exists(filePath))
            {
                return false;
            }

            DateTime dtBefore = DateTime.Now;

            Project project = XmlProjectCodec.LoadFromFile(filePath);
            if (project == null)
            {
                return false;
            }

            Project.ActiveProject = project;
            TimeSpan ts = DateTime.Now - dtBefore;
            dtBefore = DateTime.Now;
            Logger.Instance.Log(LogLevel.INFO,
                "Durée FactoryFromFile : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            // The comparison drops the dot and ignores case, so ".abc" and ".ABC" both become
            // "ABC"; a file not in the current format has its loaded results cleared.
            if (Path.GetExtension(filePath)?.Replace(".", "").ToUpperInvariant() != Configuration.GetProjectFileExtension()
            )
            {
                Project.ActiveProject.ClearAllResults(true);
            }

            Project.ActiveProject.UpdateReferencesAfterProjectLoad();
            ts = DateTime.Now - dtBefore;
            dtBefore = DateTime.Now;
            Logger.Instance.Log(LogLevel.INFO,
                "Durée UpdateReferencesAfterProjectLoad : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
            // Upgrades run after references have been updated; the following "Sauvegarde" timing
            // covers UpgradeIfV3, which may save.
            UpgradeIfV2(filePath);
            ts = DateTime.Now - dtBefore;
            dtBefore = DateTime.Now;
            Logger.Instance.Log(LogLevel.INFO,
                "Durée UpgradeProject (si pas v4) : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
            UpgradeIfV3(filePath);
            ts = DateTime.Now - dtBefore;
            dtBefore = DateTime.Now;
            Logger.Instance.Log(LogLevel.INFO,
                "Durée Sauvegarde : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            // Results are decoded only when the result file exists and the project type is not
            // Ouvrage, and envelopes are built only if K0Decoder reports success.
            if (File.Exists(Project.ActiveProject.GetResultFilePath())
                && (Project.ActiveProject.ProjectOptions.TypeProjet != EnumTypeProjet.Ouvrage))
            {
                bool resultsLoaded = new K0Decoder().ChargeResultatsProjet(Project.ActiveProject);
                ts = DateTime.Now - dtBefore;
                dtBefore = DateTime.Now;
                Logger.Instance.Log(LogLevel.INFO,
                    "Durée chargement résultats : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

                if (resultsLoaded)
                {
                    Project.ActiveProject.CreateEnveloppes();
                    ts = DateTime.Now - dtBefore;
                    Logger.Instance.Log(LogLevel.INFO,
                        "Durée calcul enveloppes : " + ts.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                }
            }

            return true;
        }

        /// <summary>
        /// A V3 file is upgraded, repointed to the same name with the current extension and saved;
        /// a current-format file is saved only when the project's stored path differs from the
        /// opened path; a file with the old extension is not saved here.
        /// </summary>
        static void UpgradeIfV3(string filePath)
        {
            if (Path.GetExtension(filePath)?.Replace(".", "").ToUpperInvariant() == Configuration.GetV3ProjectFileExtension())
            {
                ProjectUpgrader.UpgradeProject(Project.ActiveProject);

                string filePathWithoutExtension = Tools.GetFilePathWithoutExtension(filePath);
                string newProjectFilePath = filePathWithoutExtension + "." +
                                            Configuration.GetProjectFileExtension();
                Project.ActiveProject.ProjectFilePath = newProjectFilePath;
                Project.ActiveProject.Save();
            }
            else if (Path.GetExtension(filePath)?.Replace(".", "").ToUpperInvariant() != Configuration.GetOldProjectFileExtension())
            {
                if (Project.ActiveProject.ProjectFilePath != filePath)
                {
                    Project.ActiveProject.ProjectFilePath = filePath;
                    Project.ActiveProject.Save();
                }
            }
        }
        /// <summary>
        /// Only files with the old extension are upgraded; nothing is saved here.
        /// </summary>
        static void UpgradeIfV2(string filePath)
        {
            if (Path.GetExtension(filePath)?.Replace(".", "").ToUpperInvariant() == Configuration.GetOldProjectFileExtension())
            {
                ProjectUpgrader.UpgradeProject(Project.ActiveProject);
            }
        }
    }
}
