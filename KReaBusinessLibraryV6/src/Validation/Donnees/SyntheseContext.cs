/*
 * Holds the folders and extension used to find reference and new-calculation synthesis files. It
 * also holds two public flags read by the comparison classes: Inverse for SLS lines and Transpose
 * for 3D and ULS lines.
 */
using System.IO;

namespace KReaBusinessLibraryV6.Validation.Donnees
{
    //La classe SyntheseContext contient le contexte de la synthèse :
    //les différents chemins "reference", "new calcul" ou les extensions
    //notamment.
    public class SyntheseContext
    {
        private readonly string _refPath;
        private readonly string _newPath;
        private readonly string _refExt;
        public bool Inverse;
        public double Transpose;

        public SyntheseContext(string referencePath, string newCalculPath, string referenceExtension)
        {
            _refPath = referencePath;
            _newPath = newCalculPath;
            _refExt = referenceExtension;

        }

        internal string GetReferenceSyntheseFilePath(string fileName, string subDirectory = "")
        {
            // For fileName "Case1" and no subDirectory, Path.Combine skips the empty segment and
            // joins the reference folder with "Case1_SYNTHESE.xml".
            return Path.Combine(_refPath, subDirectory, fileName + "_SYNTHESE.xml");
        }

        internal bool ExistReferenceSyntheseFile(string fileName, string subDirectory = "")
        {
            return (File.Exists(GetReferenceSyntheseFilePath(fileName, subDirectory)));
        }

        internal string GetNewCalculSyntheseFilePath(string fileName, string subDirectory = "")
        {
            // Builds the same name as the reference path, but under the new-calculation folder, so
            // both files can be paired by fileName.
            return Path.Combine(_newPath, subDirectory, fileName + "_SYNTHESE.xml");
        }

        internal bool ExistNewCalculSyntheseFile(string fileName, string subDirectory = "")
        {
            return (File.Exists(GetNewCalculSyntheseFilePath(fileName, subDirectory)));
        }

        internal string[] GetRefProjectFilesList()
        {
            // Lists only the top folder. The extension is expected without a leading dot, since
            // the pattern is "*." followed by it.
            return Directory.GetFiles(_refPath, "*." + _refExt);
        }


    }
}
