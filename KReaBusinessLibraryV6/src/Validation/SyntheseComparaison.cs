/*
 * Loads a reference synthesis and a new-calculation synthesis from XML through the SyntheseContext
 * and compares them. The constructor runs Compare at once, so every property is final as soon as
 * the object exists. The project-kind flags come from the reference file and the error flag from
 * the new one. The comparison also adds a validation case to the supplied ProjectValidation. ToCSV
 * gives one summary row, and SaveToCSV writes the detailed comparison.
 */
using AutomaticValidation.Entities;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Validation.Donnees;

namespace KReaBusinessLibraryV6.Validation
{
    public class SyntheseComparaison
    {
        private readonly SyntheseContext _context;
        private readonly string _refFileName;
        private readonly string _newFileName;
        private readonly ProjectValidation _projectValidation;
        private readonly string _subDirectory;

        public bool ExistReferenceSyntheseFile { get; private set; } 
        public bool ExistNewCalculSyntheseFile { get; private set; }
        public bool DoubleRideaux { get;private set; }
        public bool VerifELU { get; private set; }
        public bool ProjetEnErreur { get; private set; }
        public bool Identiques { get; private set; }
        public double EcartsMax { get; private set; }
        public bool IsProject3D { get; private set; }

        private ProjectSyntheseResult _reference;
        private ProjectSyntheseResult _newCalc;
        public ProjectSyntheseResult Comparaison { get; private set; }

        public SyntheseComparaison(SyntheseContext contextSynth, string reffileNameWithoutExt, string newfileNameWithoutExt, ProjectValidation validation, string subDirectory = "")
        {
            _context = contextSynth;
            _refFileName = reffileNameWithoutExt;
            _newFileName = newfileNameWithoutExt;
            _projectValidation = validation;
            _subDirectory = subDirectory;
            Compare();
        }

        private void Compare()
        {
            // Both existence checks run first so that ToCSV can report them even when nothing is
            // loaded. Without a reference file, every other property stays false or 0 and
            // Comparaison stays null.
            ExistNewCalculSyntheseFile = _context.ExistNewCalculSyntheseFile(_newFileName, _subDirectory);
            ExistReferenceSyntheseFile = _context.ExistReferenceSyntheseFile(_refFileName, _subDirectory);
            if (ExistReferenceSyntheseFile)
            {
                _reference = ProjectSyntheseResult.LoadFromXML(_context.GetReferenceSyntheseFilePath(_refFileName, _subDirectory));
                IsProject3D = _reference.IsProject3D;
                DoubleRideaux = _reference.doublerideaux;
                VerifELU = _reference.verificationsELU;
                // When the reference exists but the new file does not, the project flags are set,
                // but Comparaison stays null and EcartsMax stays 0.
                if (ExistNewCalculSyntheseFile)
                {
                    
                    _newCalc = ProjectSyntheseResult.LoadFromXML(_context.GetNewCalculSyntheseFilePath(_newFileName, _subDirectory));
                    ProjetEnErreur = _newCalc.enErreur;
                    Identiques = true;
                    // The reference is the receiver and the new calculation is the argument. This
                    // call appends a CaseValidation to _projectValidation.Cases.
                    Comparaison = _reference.GetComparaisonResult(_context, _newCalc, _projectValidation);
                    EcartsMax = Comparaison.GetMaxValue();
                    

                }
            }
        }

        public void SaveToCSV(string csvFile)
        {
           // Writes nothing and creates no file when no comparison was made.
           if (ExistReferenceSyntheseFile && Comparaison != null)
            {
                Comparaison.SaveToCSV(csvFile);
            }
        }

        public string ToCSV()
        {
            return string.Format("{0};{1};{2};{3};{4};{5};{6};{7}", 
                _newFileName, ProjetEnErreur ? "oui" : "non", 
                ExistReferenceSyntheseFile ? "oui" : "non", 
                ExistNewCalculSyntheseFile ? "oui" : "non", 
                VerifELU ? "oui":"non", 
                DoubleRideaux ? "oui" : "non",
                IsProject3D ? "oui" : "non",
                EcartsMax);

        }
    }
}
