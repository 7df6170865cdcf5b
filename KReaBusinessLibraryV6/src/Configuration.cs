/*
 * Centralises the library's fixed settings: file extensions chosen by program flavour, default
 * soil colours, display limits, data-folder names and path helpers. ProgramName is a static
 * readonly field set to KRea, and each program-dependent getter switches on it, so only its
 * AMRetain case differs from the default branch. All folder helpers except
 * GetDefaultProjectFilesFolder go through GetFilePath, which resolves a folder relative to the
 * directory of the executing assembly and can append a file name. Failures while building paths
 * are passed to ExceptionManager and come back as an empty or partial string instead of an
 * exception. Soil colours come from a fixed table that wraps around by index.
 */
using KReaBusinessLibraryV6.DonneesInitiales;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace KReaBusinessLibraryV6
{
    public static class Configuration
    {
        #region Constantes

        public const bool KRea3D = true;
        /// <summary>
        /// Program flavour read by the switching getters below; being static readonly and set here
        /// to KRea, it cannot change for the life of the process, so those getters take their
        /// default branch.
        /// </summary>
        public static readonly EnumProgram ProgramName = EnumProgram.KRea;

        /// <summary>
        /// Extensions are stored without a leading dot.
        /// </summary>
        private const string KReaOldProjectFileExtension = "KRP";
        private const string KReaOldRightProjectFileExtension = "KRD";
        private const string KReaOldLeftProjectFileExtension = "KRG";
        private const string AMRetainOldProjectFileExtension = "KPJ";
        private const string AMRetainOldRightProjectFileExtension = "P2D";
        private const string AMRetainOldLeftProjectFileExtension = "P2G";

        private const string KReaV3ProjectFileExtension = "K3P";
        private const string AMRetainV3ProjectFileExtension = "AMR";
        private const string KReaV4ProjectFileExtension = "K4P";
        private const string AMRetainV4ProjectFileExtension = "AM2";
        /// <summary>
        /// The script extension has the same value for both programs, so GetScriptFileExtension
        /// gives the same string either way.
        /// </summary>
        private const string KReaScriptFileExtension = "kreascript";
        private const string AMRetainScriptFileExtension = "kreascript";

        private const string KReaV5ProjectFileExtension = "K5P";
        private const string AMRetainProjectFileExtension = "AM3";

        private const string RightCalculFileExtension = "P20D";
        private const string LeftCalculFileExtension = "P20G";
        private const string RightResultFileExtension = "R2FD";
        private const string LeftResultFileExtension = "R2FG";
        private const string KReaCalculFileExtension = "K3C";
        private const string AMRetainCalculFileExtension = "AM2C";
        private const string KReaV5ResultFileExtension = "K5R";
        private const string AMRetainResultFileExtension = "AM3R";
        private const string KReaProjectFileExtension = "K6P";
        private const string KReaResultFileExtension = "K6R";

        public static object GetScriptFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainScriptFileExtension;
                default:
                    return KReaScriptFileExtension;
            }
        }

        public static string GetV3ProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainV3ProjectFileExtension;
                default:
                    return KReaV3ProjectFileExtension;
            }
        }

        public static string GetV5ProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainV3ProjectFileExtension;
                default:
                    return KReaV5ProjectFileExtension;
            }
        }

        public static string GetV4ProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainV4ProjectFileExtension;
                default:
                    return KReaV4ProjectFileExtension;
            }
        }

        public static string GetOldProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainOldProjectFileExtension;
                default:
                    return KReaOldProjectFileExtension;
            }
        }

        public static string GetOldLeftProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainOldLeftProjectFileExtension;
                default:
                    return KReaOldLeftProjectFileExtension;
            }
        }

        public static string GetOldRightProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainOldRightProjectFileExtension;
                default:
                    return KReaOldRightProjectFileExtension;
            }
        }

        /// <summary>
        /// The left/right result and calculation extensions do not depend on ProgramName; every
        /// program gets the same value.
        /// </summary>
        public static string GetRightResultFileExtension()
        {
            return RightResultFileExtension;
        }

        public static string GetLeftResultFileExtension()
        {
            return LeftResultFileExtension;
        }

        public static string GetRightCalculationFileExtension()
        {
            return RightCalculFileExtension;
        }

        public static string GetLeftCalculationFileExtension()
        {
            return LeftCalculFileExtension;
        }

        public static string GetProjectFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainProjectFileExtension;
                default:
                    return KReaProjectFileExtension;
            }
        }

        public static string GetCalculFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainCalculFileExtension;
                default:
                    return KReaCalculFileExtension;
            }
        }

        public static string GetResultFileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainResultFileExtension;
                default:
                    return KReaResultFileExtension;
            }
        }

        /// <summary>
        /// Differs from GetResultFileExtension only in the default branch; AMRetain gets the same
        /// result extension from both methods.
        /// </summary>
        public static string GetResultv5FileExtension()
        {
            switch (ProgramName)
            {
                case EnumProgram.AMRetain:
                    return AMRetainResultFileExtension;
                default:
                    return KReaV5ResultFileExtension;
            }
        }
        #endregion

        /// <summary>
        /// True only when ProgramName is KRea, which with the readonly value above is always the
        /// case.
        /// </summary>
        public static bool ActivateElastoplasticParameters
        {
            get
            {
                return ProgramName == EnumProgram.KRea;
            }
        }

        /// <summary>
        /// Maps an index onto a fixed 13-entry table so indices wrap: index 15 gives 15 % 13 = 2,
        /// the same colour as index 2.
        /// </summary>
        public static Color DefaultSoilColor(int index)
        {
            int[] intArray = {
                                 11655335, 11655335, 4227327, 4210816, 128, 16744576, 16711680, 32768, 12632256, 65280, 4259584, 4194432, 16744576
                             };

            // The % operator keeps the sign of a negative index, so callers must pass index >= 0
            // to stay inside the table.
            index = index % intArray.Length;
            // FromWin32 reads each int as a Win32 COLORREF, whose low byte is red, then green,
            // then blue.
            return ColorTranslator.FromWin32(intArray[index]);
        }

        #region URL et Mail

        //Liens du site de l'éditeur
        /// <summary>
        /// Lien web éditeur Français
        /// </summary>
        public const string SolnerexURLWeb = @"https://www.vendor.example";

        /// <summary>
        /// Lien web éditeur Anglais
        /// </summary>
        public const string SolnerexURLWebEN = @"https://www.vendor.example/en/";

        /// <summary>
        /// Lien page formation Français
        /// </summary>
        public const string SolnerexEducationPlanningFr = @"https://training.vendor.example/";

        /// <summary>
        /// Lien page formation Anglais
        /// </summary>
        public const string SolnerexEducationPlanningEn = @"https://training.vendor.example/";

        //Liens du site du partenaire

        /// <summary>
        /// Lien web partenaire
        /// </summary>
        public const string PriroNorURLWeb = @"https://piling.partner.example";

        /// <summary>
        /// Lien web partenaire, page palplanches
        /// </summary>
        public const string PriroNorSheetpilingURLWeb = @"https://www.partner.example/piling";

        /// <summary>
        /// Adresse mail de contact commercial de l'éditeur
        /// </summary>
        public const string SolnerexContactMail = @"sales@vendor.example";
        /// <summary>
        /// Adresse mail de l'éditeur pour les formations utilisateur des logiciels
        /// </summary>
        public const string SolnerexFormationsMail = @"training@vendor.example";

        /// <summary>
        /// Adresse mail de l'éditeur pour le support utilisateur des logiciels
        /// </summary>
        public const string SolnerexSupportMail = @"support@vendor.example";

        /// <summary>
        /// Adresse mail de contact du partenaire
        /// </summary>
        public const string PriroNorContactMail = @"contact@partner.example";
        #endregion

        public const int MaxLogFileRetentionInDays = 10;

        public const int MaxRecentOpenedProjectInList = 5;
        public const string ProgramOptionsFile = @"ProgramOptions.xml";
        public const string InterneModeFile = @"interne";
        public const string SoilsFile = @"Soils.xml";
        public const string SteelSectionsFile = @"SteelSections.xml";

        /// <summary>
        /// These folders are relative to the assembly directory, not the working directory, because
        /// GetFilePath combines them with that directory; the Ka and Kp folders sit below the KaKp
        /// folder.
        /// </summary>
        public const string ConfigurationFileFolder = @".\Config\";
        public const string DynamicLibraryFileFolder = @".\DynamicLibrary\";
        public const string PilesDataBaseFolder = @".\Piles\";
        public const string KaKpDataFilesFolder = @".\PB\";
        public const string KaDataFilesFolder = @".\PB\P\";
        public const string KpDataFilesFolder = @".\PB\B\";
        public const string MNPDataFilesFolder = @".\PB\MNP\";
        public const double KaKpResultTablesEmptyCellValue = 999d;

        public const int ToolTipMaxLength = 70;

        /// <summary>
        /// Nombre maximum de chiffres (hors décimales) avant de basculer vers une notation en puissance de 10.
        /// </summary>
        public const double LimitMaxBeforeScientificNotationUse = 9999999.000000;        //10000000 -1

        public const double LimitMinBeforeScientificNotationUse = 0.000001;

        /// <summary>
        /// Composite format string: {0} must be filled in, for example with string.Format, with the
        /// database file path before use; the second variant differs only in the OLE DB provider.
        /// </summary>
        public const string PilesDataBaseConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Mode=Read;Persist Security Info=False;Jet OLEDB:Database Password=YOUR_DATABASE_PASSWORD;Jet OLEDB:Encrypt Database=True";
        public const string PilesDataBaseConnectionString2 = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Mode=Read;Persist Security Info=False;Jet OLEDB:Database Password=YOUR_DATABASE_PASSWORD;Jet OLEDB:Encrypt Database=True";

        /// <summary>
        /// Eight values from 0.3 to 1 in steps of 0.1; readonly fixes only the array reference, so
        /// its elements can still be overwritten.
        /// </summary>
        public static readonly double[] BetaDValues = new double[] { .3, .4, .5, .6, .7, .8, .9, 1 };

        public const int PileTypeSerieIDWithBetaDModification = 2;

        public const int MaxAllowedPhaseCount = 100;

        /// <summary>
        /// Private and relative to the assembly directory, one level up and then into Examples;
        /// read only by GetDefaultProjectFilesFolder.
        /// </summary>
        private const string _RelativeDefaultProjectFilesFolder = @"..\Examples\";

        public const string KpIndexFile = @"Butee1.txt";
        public const string KaIndexFile = @"Poussee1.txt";
        public const string MNPIndexFile = @"Mnp1.txt";

        /// <summary>
        /// Mutable static field with no initializer, so it holds Interne, the enum's zero value,
        /// until a caller assigns it.
        /// </summary>
        public static EnumInterne ModeInterneExterne;

        public static string GetConfigurationFilePath(string fileName)
        {
            return GetFilePath(fileName, EnumFileType.ConfigurationFile);
        }

        public static string GetDynamicLibraryFilePath(string fileName)
        {
            return GetFilePath(fileName, EnumFileType.DynamicLibraryFile);
        }

        /// <summary>
        /// Unlike the other wrappers, the caller picks the file type, so any EnumFileType member is
        /// accepted here, not only the Ka/Kp ones.
        /// </summary>
        public static string GetKaKpFilePath(string fileName, EnumFileType fileType)
        {
            return GetFilePath(fileName, fileType);
        }

        /// <summary>
        /// Builds a path under the directory of the executing assembly: the folder comes from
        /// fileType, and fileName is appended and normalised when it is not empty.
        /// </summary>
        private static string GetFilePath(string fileName, EnumFileType fileType)
        {
            string relativeFolder = string.Empty;
            // Every EnumFileType member has a case; a value outside the enum would leave
            // relativeFolder empty, and the path would point at the assembly directory itself.
            switch (fileType)
            {
                case EnumFileType.ConfigurationFile:
                {
                    relativeFolder = ConfigurationFileFolder;
                    break;
                }
                case EnumFileType.DynamicLibraryFile:
                {
                    relativeFolder = DynamicLibraryFileFolder;
                    break;
                }
                case EnumFileType.PilesDataBaseFile: {
                    relativeFolder = PilesDataBaseFolder;
                    break;
                }
                case EnumFileType.KaKpIndexFile:
                {
                    relativeFolder = KaKpDataFilesFolder;
                    break;
                }
                case EnumFileType.KaFile:

                {
                    relativeFolder = KaDataFilesFolder;
                    break;
                }
                case EnumFileType.KpFile:
                {
                    relativeFolder = KpDataFilesFolder;
                    break;
                }
                case EnumFileType.MNPFile:
                {
                    relativeFolder = MNPDataFilesFolder;
                    break;
                }
            }

            // Stays empty if the first Path.Combine throws, and that empty string is what the
            // caller then receives.
            string filePath = string.Empty;
            try
            {
                // A null directory name is turned into an exception here, so that failure goes
                // through the same catch-and-log path as any other.
                filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new NullReferenceException(), relativeFolder);
                // With an empty name the folder path is returned as combined, still containing the
                // relative .\ segment, because GetFullPath runs only when a name is given.
                if (!string.IsNullOrEmpty(fileName))
                {
                    filePath = Path.Combine(filePath, fileName);
                    // GetFullPath collapses the .\ and ..\ segments; because Path.Combine returns
                    // a rooted fileName unchanged, an absolute file name bypasses the folder
                    // entirely.
                    filePath = Path.GetFullPath(filePath);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, LogLevel.Error);
            }
            // After a failure the partly built path, possibly just the folder, is returned; no
            // exception reaches the caller, and it is logged only if ExceptionManager.Manager is
            // set.
            return filePath;
        }


        /// <summary>
        /// Passes an empty name, so for ConfigurationFile the result is the assembly directory
        /// combined with .\Config\, not normalised.
        /// </summary>
        public static string GetFolderPath(EnumFileType fileType)
        {
            return GetFilePath(string.Empty, fileType);
        }

        /// <summary>
        /// Same base-directory logic as GetFilePath but without GetFullPath, so the ..\ segment
        /// stays in the result; logs any failure and then returns an empty string.
        /// </summary>
        public static string GetDefaultProjectFilesFolder()
        {
            try
            {
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new NullReferenceException(), _RelativeDefaultProjectFilesFolder);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, LogLevel.Error);
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a custom colour palette: twelve table colours converted with ToOle, preceded by
        /// each soil colour that is not already in the list.
        /// </summary>
        public static int[] GetCustomColorsFromSoilList(IReadOnlyList<Soil> soils)
        {
            List<int> listColors = new();
            // Starting at 1 leaves table entry 0 out, and stopping before 13 takes entries 1 to
            // 12.
            for (int i = 1; i < 13; i++)
            {
                listColors.Add(ColorTranslator.ToOle(DefaultSoilColor(i)));
            }

            foreach (Soil soil in soils)
            {
                // Contains also sees the colours inserted for earlier soils, so two soils sharing
                // a new colour add it only once.
                if (!listColors.Contains(soil.RgbCouleur))
                {
                    // Inserting at 0 puts later soils first: soils A then B with new colours give
                    // [B, A, defaults...].
                    listColors.Insert(0, soil.RgbCouleur);
                }
            }

            return listColors.ToArray();
        }

        public enum EnumInterne
        {
            Interne,
            Externe
        }

        /// <summary>
        /// Krea and KReaV5 are aliases with the same underlying value as KRea, so comparisons and
        /// switches treat them as KRea, and ToString on that value may return any of the three
        /// names.
        /// </summary>
        public enum EnumProgram
        {
            KRea,
            AMRetain,
            Soldyn,
            Fondations,
            // Other names of KRea.
            Krea = KRea,
            KReaV5 = KRea
        }

        /// <summary>
        /// One member for each folder handled by the switch in GetFilePath.
        /// </summary>
        public enum EnumFileType
        {
            ConfigurationFile,
            DynamicLibraryFile,
            PilesDataBaseFile,
            KaKpIndexFile,
            KaFile,
            KpFile,
            MNPFile
        }
    }
}
