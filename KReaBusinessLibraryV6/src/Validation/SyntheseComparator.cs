/*
 * Compares every reference project on a BackgroundWorker and writes one CSV summary row per
 * project to an output file. DemarreComparaison sets the output path and starts the worker. The
 * worker's progress and completion events are passed on to this class's ProgressChanged and
 * ComparaisonCompleted events, and CancelAsync stops the loop before the next project.
 */
using System.ComponentModel;
using System.IO;
using AutomaticValidation.Entities;
using KReaBusinessLibraryV6.Validation.Donnees;

namespace KReaBusinessLibraryV6.Validation
{
    public class SyntheseComparator
    {
        private readonly SyntheseContext _context;
        private readonly BackgroundWorker _bgw;
        private string _outputFileName;

        public bool IsBusy
        {
            get { return _bgw.IsBusy; }
        }

        public event ProgressChangedEventHandler ProgressChanged;

        public event System.EventHandler ComparaisonCompleted;

        public SyntheseComparator(SyntheseContext contextSynth)
        {
            _context = contextSynth;
            _bgw = new BackgroundWorker();
            _bgw.WorkerReportsProgress = true;
            _bgw.WorkerSupportsCancellation = true;
            _bgw.DoWork += DoComparaison;
            _bgw.ProgressChanged += OnProgressChanged;
            _bgw.RunWorkerCompleted += OnComplete;
        }

        private void OnComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (ComparaisonCompleted != null)
                ComparaisonCompleted(sender, e);
        }

        private void DoComparaison(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The file is deleted and then opened in append mode, so each run starts from an empty
            // file holding only the header and this run's rows.
            if (File.Exists(_outputFileName))
                File.Delete(_outputFileName);

            using (StreamWriter sw = File.AppendText(_outputFileName))
            {
                Log(sw, "Nom fichier; En erreur; Calcul de ref abouti; Nouveau calcul abouti; Verif ELU; Double rideau; Projet 3D; Ecart max (%)");

                string[] projectNames = _context.GetRefProjectFilesList();
                int i = 0;
                foreach (string projectfileName in projectNames)
                {
                    // Cancellation is checked before each project, so a project already started is
                    // still finished and logged.
                    if (_bgw.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    string fileNameWithoutExt = Path.GetFileNameWithoutExtension(projectfileName);
                    // The reference and new files share the project's base name. The fresh
                    // ProjectValidation receives the comparison case, but nothing keeps it after
                    // the row is written.
                    var comparaison = new SyntheseComparaison(_context, fileNameWithoutExt, fileNameWithoutExt, new ProjectValidation());
                    Log(sw, comparaison.ToCSV());
                    // This is integer division: with 3 projects the reported values are 33, 66 and
                    // 100. An empty list never enters the loop, so there is no division by zero.
                    var progressPercentage = ((i + 1) * 100 / (projectNames.Length));
                    _bgw.ReportProgress(progressPercentage);
                    i++;
                }
            }
        }

        private void Log(TextWriter w, string text)
        {
            w.WriteLine(text);
        }

        private void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(sender, e);
        }

        /// <summary>
        /// The path must be stored before RunWorkerAsync because DoComparaison reads it.
        /// RunWorkerAsync throws if the worker is still busy, which callers can check with IsBusy.
        /// </summary>
        public void DemarreComparaison(string outputFile)
        {
            _outputFileName = outputFile;
            _bgw.RunWorkerAsync();
        }

        public void CancelAsync()
        {
            if (_bgw.WorkerSupportsCancellation)
            {
                _bgw.CancelAsync();
            }
        }
    }
}
