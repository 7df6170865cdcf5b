/*
 * Keeps the user-level settings that apply across projects: the recent project list, default unit
 * system, interface language, last protection mode and key id, and the path of an external
 * executable. Each of these setters raises Updated on assignment. AddRecentOpenedProject writes to
 * disk at once through Save, which targets ProgramOptions.xml in the configuration folder and uses
 * SaveToFile inherited from SerializableDataCenter. Event sinks reach the object through
 * OnNeedSaveTo and OnDies, and a shared instance can be held in the static CurrentProgramOptions.
 */
using System;
using System.Collections.Generic;
using Hasp4KRea.Connectors;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Serialization;
using KReaBusinessLibraryV6.Validation;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class ProgramOptions : SerializableDataCenter<ProgramOptions>, IEventSource<ProgramOptions>
    {
        private List<string> _recentOpenedProjects = new List<string>();
        private EnumUnitSystem _defaultUnitSystem;
        private EnumProgramLanguage _activeLanguage = EnumProgramLanguage.English;
        private ModeConnexion _lastProtectionMode = ModeConnexion.Local;
        private string _scagePath = @"C:\Program Files (x86)\Terrasol\Scage\bin\Scage.exe";
        private long _lastKeyId;
        public event Action<ProgramOptions> Updated;
        public event Action<ProgramOptions> SaveTo;
        public event Action<ProgramOptions> ShallUnsubscribe;

        public void OnNeedSaveTo(IEventSinkBase i_mySinkObject)
        {
            // SaveTo is invoked without a null check, so a sink must have subscribed before this
            // runs; Updated is raised afterwards.
            SaveTo(this); // Send event to IEventSinkBase
            Updated?.Invoke(this);
        }

        public void OnDies(IEventSinkBase i_mySinkObject, Type i_mySourceType)
        {
            // A null source type matches every source; otherwise only a notice aimed at this exact
            // runtime type triggers the unsubscribe.
            if (!(i_mySourceType == null || i_mySourceType == GetType()))
            {
                return;
            }

            ShallUnsubscribe?.Invoke(this); // Send unsubscribe to IEventSinkBase
        }

        [Obsolete]
        public string ProjectFilesFolder { get; set; }

        public List<string> RecentOpenedProjects
        {
            get { return _recentOpenedProjects; }
            set { _recentOpenedProjects = value; Updated?.Invoke(this); }
        }
        public string SupportMailAdress { get; set; } = @"mailto:sales@vendor.example";
        public string QuotationUrl { get; set; } = "https://www.vendor.example/demande-de-devis-logiciel/";
        public string EvaluationRequestAddress { get; set; } = "https://www.vendor.example/licence-evaluation/";
        /// <summary>
        /// Like the setters below it, this raises Updated on every assignment, even when the value
        /// does not change.
        /// </summary>
        public EnumUnitSystem DefaultUnitSystem { get => _defaultUnitSystem; set { _defaultUnitSystem = value; Updated?.Invoke(this); } }
        public string ScagePath { get => _scagePath; set { _scagePath = value; Updated?.Invoke(this); } }
        public EnumProgramLanguage ActiveLanguage { get => _activeLanguage; set { _activeLanguage = value; Updated?.Invoke(this); } }
        public ModeConnexion LastProtectionMode { get => _lastProtectionMode; set { _lastProtectionMode = value; Updated?.Invoke(this); } }
        public long LastKeyId { get => _lastKeyId; set { _lastKeyId = value; Updated?.Invoke(this); } }

        public static ProgramOptions CurrentProgramOptions { get; set; }

        public ProgramOptions()
        {
        }

        /// <summary>
        /// Keeps at most five paths, most recent first: a known path moves to the front, and a new
        /// path evicts the last entry when the list is full. Example: [a,b,c,d,e] plus f gives
        /// [f,a,b,c,d], while adding c gives [c,a,b,d,e]. Null or empty paths are ignored, and the
        /// list is edited in place, so Updated is not raised.
        /// </summary>
        public void AddRecentOpenedProject(string projectFilePath)
        {
            if (string.IsNullOrEmpty(projectFilePath))
            {
                return;
            }

            if (_recentOpenedProjects.Contains(projectFilePath))
            {
                var index = _recentOpenedProjects.FindIndex((myString) => myString == projectFilePath);
                if (index >= 0)
                {
                    _recentOpenedProjects.RemoveAt(index);
                }
            }
            else
            {
                if (_recentOpenedProjects.Count >= 5)
                {
                    _recentOpenedProjects.RemoveAt(_recentOpenedProjects.Count - 1);
                }
            }

            _recentOpenedProjects.Insert(0, projectFilePath);

            // Every accepted path is persisted immediately instead of waiting for a later save.
            Save();
        }

        public override bool Save()
        {
            return Save(Configuration.GetConfigurationFilePath("ProgramOptions.xml"));
        }

        /// <summary>
        /// Returns SaveToFile's result unchanged, and the outcome is only logged, so callers must
        /// check the return value to detect a failure. When Logger.Instance is null, nothing is
        /// logged.
        /// </summary>
        protected override bool Save(string iStrFilePath)
        {
            var lBooSuccess = SaveToFile(iStrFilePath);

            if (lBooSuccess)
            {
                Logger.Instance?.Log(LogLevel.Info, $"Sauvegarde des options du programme avec succès.");
            }
            else
            {
                Logger.Instance?.Log(LogLevel.Warning, $"Echec de la sauvegarde des options du programme.");
            }

            return lBooSuccess;
        }
    }
}
