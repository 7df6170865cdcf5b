using System;
using KReaBusinessLibraryV6.Localization;
using System.IO;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Les informations de paramétrage de l'export dans un fichier excel sont regroupées dans cette classe.
    /// </summary>
    public class AssistantExport : Assistant
    {
        /// <summary>
        /// Type d'export excel ou image
        /// </summary>
        public EnumTypeExport SelectedExport { get; set; }

        /// <summary>
        /// Nom du fichier PNG
        /// </summary>
        public string ImgFile { get; set; }

        /// <summary>
        /// Nom du fichier Excel
        /// </summary>
        public string ExcelFile { get; set; }

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public AssistantExport()
        {
            // The image-to-buffer export is the default. With it, neither file path is checked for
            // an existing directory or an extension.
            this.SelectedExport = EnumTypeExport.ImgBuffer;
        }

        /// <summary>
        /// Copie des propriétés de l'objet passé en paramètre à l'objet courant
        /// </summary>
        public void CopyFrom(AssistantExport source)
        {
            // Plain value copies. The strings and the enum are assigned directly.
            this.ExcelFile = source.ExcelFile;
            this.ImgFile = source.ImgFile;
            this.SelectedExport = source.SelectedExport;

            this.ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Try and get the directory name of the path
        /// </summary>
        /// <param name="pathToNormalize"></param>
        /// <returns>null if fail, directory name if succeed</returns>
        static string GetNormalizedPath(string pathToNormalize)
        {
            // Path.GetDirectoryName returns null for a null path. An ArgumentException from
            // invalid characters is also turned into null, so callers only need to test for null.
            try
            {
                return Path.GetDirectoryName(pathToNormalize);
            }
            catch(ArgumentException)
            {
                //Path contains invalid caracters
                return null;
            }
        }

        /// <summary>
        /// Vérifie la validité et la cohérence des données de l'objet.
        /// </summary>
        /// <returns>Vrai si ok, Faux sinon</returns>
        public override bool CheckIntegrity()
        {
            // Cleared first so that repeated checks do not accumulate messages.
            this.ErrorMessages.Clear();

            // Both paths are normalized whatever the export type. A malformed path that is not
            // selected has no effect because the result is unused.
            string excelDirectoryName = GetNormalizedPath(ExcelFile);
            string imgDirectoryName = GetNormalizedPath(ImgFile);

            //File name isn't checked, because we want to export image into stream buffer
            if (this.SelectedExport == EnumTypeExport.ExcelFile)
            {
                // The directory must exist already. This check does not create it.
                if (this.ExcelFile == string.Empty || excelDirectoryName == null || !Directory.Exists(excelDirectoryName))
                    this.ErrorMessages.Add(Project.Localizer["AssistantExport.Directory", LocalizedGroup.Erreurs]);
            }
            if (this.SelectedExport == EnumTypeExport.ImgFile)
            {
                // The same directory rule as the Excel file, applied to the PNG path.
                if (imgDirectoryName == null || this.ImgFile == string.Empty || !Directory.Exists(imgDirectoryName))
                    this.ErrorMessages.Add(Project.Localizer["AssistantExport.Directory", LocalizedGroup.Erreurs]);
            }

            //Extension stuff
            string excelExtension = ExcelFile == null || excelDirectoryName == null ? null : Path.GetExtension(ExcelFile).ToLowerInvariant();


            // For an Excel export only, a null ExcelFile adds the file-name error. The extension
            // test, which allows only .xls or .xlsx in any case, applies only to an Excel export.
            if (SelectedExport == EnumTypeExport.ExcelFile && (ExcelFile == null ||
                (
                //Accept also .xlsx
                    !(excelExtension == ".xls" || excelExtension == ".xlsx") ||
                    //What if path is like /dir/subdir/.xls
                    Path.GetFileNameWithoutExtension(ExcelFile) == string.Empty
                ))
            )
            {
                // Adds the same message key as the image branch. The two branches are exclusive,
                // so at most one file-name error is added per check.
                this.ErrorMessages.Add(Project.Localizer["AssistantExport.FileName", LocalizedGroup.Erreurs]);
            }
            else if (SelectedExport == EnumTypeExport.ImgFile && (ImgFile == null || imgDirectoryName == null ||
                (
                    Path.GetExtension(ImgFile).ToLowerInvariant() != ".png" ||
                    //What if path is like /dir/subdir/.png
                    Path.GetFileNameWithoutExtension(ImgFile) == string.Empty
                ))
            )
            {
                // Reached only when the Excel condition did not fire. For an image export, a null
                // ImgFile adds the error. Otherwise an image export requires a .png
                // extension and a non-empty base name.
                this.ErrorMessages.Add(Project.Localizer["AssistantExport.FileName", LocalizedGroup.Erreurs]);
            }
            //If everything all is checked
            return !HasError;
        }
    }
}
