using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Assistants.Tassement;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KReaBusinessLibraryV6.DrawingSettings;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing.Configuration;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Resultats.Services;
using KReaBusinessLibraryV6.Serialization;
using KReaBusinessLibraryV6.Snapshots;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Classe représentant des projets
    /// </summary>
    public class Project : SerializableDataCenter<Project>, ITransposable
    {
        #region Local and Base Declarations

        #region Local and Base Declarations

        public Actions.KReaAction CurrentAction { get; set; }

        #endregion

        public List<Famille> GetActiveFamillies()
        {
            return ProjectOptions.CombinaisonsDeCharges.GetListeFamilles();
        }

        #region ProjectUpdated Event

        private event EventHandler ProjectUpdated;

        /// <summary>
        /// Subscribers receive FireProjectUpdatedEvent calls unless SuspendProjectUpdatedEvent is
        /// true.
        /// </summary>
        public void SuscribeToSource(EventHandler projectUpdatedMethod)
        {
            this.ProjectUpdated += projectUpdatedMethod;
        }

        public void UnsuscribeFromSource(EventHandler projectUpdatedMethod)
        {
            this.ProjectUpdated -= projectUpdatedMethod;
        }


        #endregion

        #endregion

        #region Public Members

        private DonneesInitiales.Structure3D _structure3D;
        public DonneesInitiales.Structure3D Structure3D
        {
            get
            {
                if (_structure3D == null)
                    _structure3D = new DonneesInitiales.Structure3D();
                return _structure3D;
            }
            set { _structure3D = value; }
        }

        [XmlIgnore]
        public bool HasError { get; private set; }


        /// <summary>
        /// Get or set the project file path
        /// </summary>
        public string ProjectFilePath { get; set; }

        /// <summary>
        /// Version du programme ayant sérialisé le fichier
        /// </summary>
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Le dernier Calcul effectué : None, SN, AMRetain, AMContinu
        /// </summary>
        public string LastCalculation { get; set; }

        public List<Snapshot> PrintSnapshots { get; private set; } = new List<Snapshot>();

        public PrintOptions3D PrintOptions3D = new PrintOptions3D();

        /// <summary>
        /// Récupère ou définit si le projet a été modifié depuis le dernier enregistrement
        /// </summary>
        [XmlIgnore]
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                _isModified = value;
                // Any modification invalidates the cached integrity check and discards every
                // calculation result, because results describe the state as it was before the
                // edit.
                if (IsModified == true)
                {
                    this.IsChecked = false;
                    this.ClearAllResults();
                }
            }
        }

        [XmlIgnore]
        public bool IsChecked { private get; set; }

        [XmlIgnore]
        public bool HasCalculationResults
        {
            get
            {
                // With only the initial phase there are no results. Results are read from phase 1,
                // or from any phase for 3D.
                if (PhasesCount > 1)
                {

                    // si projet 3D
                    if (ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
                        return DonneesProjet1.Phasage.Phases.Any(p => p.Resultats3D != null);

                    return DonneesProjet1.Phasage.Phases[1].HasResults(ProjectOptions.EffectuerVerificationsELU);
                }

                return false;
            }
        }

        [XmlIgnore]
        public bool HasEluResults { get; set; }

        [XmlIgnore]
        public bool HasKranzResults
        {
            get
            {
                bool result = false;
                if (HasCalculationResults)
                {
                    result = DonneesProjet1.HasKranzResult;
                    if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && !result)
                    {
                        result = DonneesProjet2.HasKranzResult;
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// Récupère ou définit les options du projet
        /// </summary>
        public ProjectOptions ProjectOptions { get; set; }

        /// <summary>
        /// Index de la phase actuellement affichée dans l'interface utilisateur
        /// </summary>
        public int SelectedPhaseIndex { get; set; }

        /// <summary>
        /// Get or set data affected to wall n°1
        /// </summary>
        public DonneesInitiales.DonneesProjet DonneesProjet1
        {
            get
            {
                return _donneesProjet1;
            }
            set
            {
                _donneesProjet1 = value;
                _donneesProjet1.ParentProject = this;
            }
        }

        /// <summary>
        /// Get or set data affected to wall n°2
        /// </summary>
        public DonneesInitiales.DonneesProjet DonneesProjet2
        {
            get
            {
                return _donneesProjet2;
            }
            set
            {
                _donneesProjet2 = value;
                if (_donneesProjet2 != null)
                    _donneesProjet2.ParentProject = this;
            }
        }

        /// <summary>
        /// Récupère ou définit la date du dernier calcul réalisé
        /// </summary>
        public DateTime DateDernierCalcul { get; set; }

        /// <summary>
        /// Etat de la convergence dans le cas d'un calcul AMRetain
        /// </summary>
        public bool Converge { get; set; } = true;

        /// <summary>
        /// Récupère ou définit les réglages de profilage du programme
        /// </summary>
        public DrawingSettings.DrawingSettings DrawingSettings
        {
            get
            {
                return _drawingSettings;
            }
            set
            {
                _drawingSettings = value;
                if (_drawingSettings != null)
                {
                    _drawingSettings.ParentProject = this;
                }
            }
        }


        /// <summary>
        /// Projet en enceinte cylindrique ?
        /// </summary>
        public bool EnceinteCylindrique
        {
            get
            {
                bool result = DonneesProjet1.ProprietesEcran.EnceinteCylindrique;
                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    result = result || DonneesProjet2.ProprietesEcran.EnceinteCylindrique;
                }

                return result;
            }
        }

        public AssistantTassementParameter AssistantTassementParameter { get; set; }

        [XmlIgnore]
        public ResultsService ResultsService
        {
            get
            {
                if (_resultService == null)
                    _resultService = new ResultsService();
                return _resultService;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        [Obsolete("Ne pas utiliser, présent uniquement pour sérialisation")]
        public Project()
        {
        }

        public void SetCodec(IProjectCodec codec)
        {
            _projectCodec = codec;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        /// <param name="options">The options.</param>
        public Project(ProjectOptions options, IProjectCodec codec)
        {
            ProjectFilePath = string.Empty;
            ProjectOptions = options;
            SetCodec(codec);

            // The backing field is set directly so that no result clearing runs before
            // DonneesProjet1 exists.
            _isModified = false;

            SelectedPhaseIndex = 0;

            // Instancier la première DonnéesProjet
            DonneesProjet1 = new DonneesProjet(this);

            // Par défaut, pas de deuxième écran
            // => DonneesProjet2 à null
            DonneesProjet2 = null;

            DateDernierCalcul = DateTime.MinValue;

            this.DrawingSettings = new KReaBusinessLibraryV6.DrawingSettings.DrawingSettings(this);

            // Setting IsModified here also clears any results, so a new project starts with none
            // and LastCalculation set to "None".
            IsModified = true;

            AssistantTassementParameter = new AssistantTassementParameter();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialise les sources de chaque phase en fonction des caractéristiques des sols définies dans l'interface utilisateur
        /// </summary>
        public void InitSource()
        {
            DonneesProjet1.InitSource();

            if (DonneesProjet2 != null)
                DonneesProjet2.InitSource();
        }

        public void SetExemple()
        {
            // Writes the field directly, so the project is marked modified without clearing its
            // results.
            _isModified = true;
        }

        #endregion

        public bool SuspendProjectUpdatedEvent { get; set; }

        public void FireProjectUpdatedEvent()
        {
            if (!SuspendProjectUpdatedEvent)
            {
                //Fire event
                if (ProjectUpdated != null)
                    ProjectUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Vérifie que le projet est cohérent
        /// </summary>
        public void CheckIntegrity()
        {
            Soil problematicSoil;

            // A 3D project forces metric kN units with ULS checks, load combinations and dynamic
            // phases all off. This runs on every check, not only when the cache is stale.
            if (ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                ProjectOptions.UnitSystem = ConvertibleData.EnumUnitSystem.MetricSystem1_KN;
                ProjectOptions.EffectuerVerificationsELU = false;
                ProjectOptions.CombinaisonsDeCharges.IsEnabled = false;
                for (var i = 0; i < DonneesProjet1.Phasage.Phases.Count; i++)
                {
                    SetPhaseDynamique(i, false);
                }
            }

            //Cache data
            if (!IsChecked)
            {
                HasError = false;

                #region ELU with settings

                // Vérifier si la justification ELU est prise en compte
                if (ProjectOptions.EffectuerVerificationsELU)
                {
                    // Si ce ne sont pas des coefficients personnalisés
                    //Il faut re-set la version originale des facteurs partiels
                    // Cas ci-dessous : changement de version de programme et les valeurs ne sont plus les mêmes
                    if (ProjectOptions.PartialCoefs.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
                    {
                        // Named partial coefficient sets are reloaded from the program's table, so
                        // a file saved with other values gets the current ones. Custom sets are
                        // left as they are.
                        ProjectOptions.PartialCoefs.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(ProjectOptions.PartialCoefs.CoefficientsPartielsName));
                    }

                    // Si on est en double écran
                    // Mettre la même nature de phase sur les deux
                    if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                    {
                        // Each wall 2 phase takes the nature of the wall 1 phase at its own index,
                        // so the two walls cannot diverge.
                        DonneesProjet2.Phasage.Phases.ForEach(n => n.NaturePhase = DonneesProjet1.Phasage.Phases[n.IndexInPhasageList].NaturePhase);
                    }

                    // On verifie si les coefficients partiels sont valides
                    HasError = HasError || !ProjectOptions.PartialCoefs.IsValid();
                }
                #endregion


                //Check project integrity
                HasError = (HasError || !DonneesProjet1.Phasage.CheckIntegrity());

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    HasError = !DonneesProjet2.Phasage.CheckIntegrity() || HasError;
                }

                IsChecked = true;
            }

            // Selected item Index in phases
            if (SelectedPhaseIndex < 0 || SelectedPhaseIndex >= PhasesCount)
            {
                SelectedPhaseIndex = 0;
            }

            // Load combinations are not supported with several branches and are turned off
            // silently.
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled && HasSeveralBranches)
            {
                ProjectOptions.CombinaisonsDeCharges.IsEnabled = false;
            }

            HasError |= !this.DonneesProjet1.CheckIntegrity(out problematicSoil);
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                HasError |= !this.DonneesProjet2.CheckIntegrity(out problematicSoil);
            }

            if (ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
                HasError |= !this.Structure3D.CheckIntegrity();

            // Cleaning obsolete snapshots
            List<Snapshot> newSnapshots = new List<Snapshot>();
            // Keep only snapshots whose phase GUID still exists in wall 1. Snapshots of deleted
            // phases are dropped.
            foreach (var snapshot in this.PrintSnapshots)
            {
                var phase = ActionHelper.GetPhaseInPhasageByGUID(
               this.DonneesProjet1.Phasage, snapshot.PhaseId);
                if (phase != null)
                    newSnapshots.Add(snapshot);
            }
            this.PrintSnapshots = newSnapshots;
        }


        /// <summary>
        /// Indique si le phasage comporte plusieurs branches
        /// </summary>
        [XmlIgnore]
        public bool HasSeveralBranches { get; private set; }

        /// <summary>
        /// Met à jour les informations liées au branches (nom, ordre, etc..)
        /// </summary>
        public void UpdateBranchInfos()
        {
            this.HasSeveralBranches = DonneesProjet1?.Phasage != null && DonneesProjet1.Phasage.HasSeveralBranches;
            DonneesProjet1.Phasage.UpdateBranchNames(DonneesProjet1.Phasage.InitialPhase, string.Empty, 0, 0);

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Branch names and in-branch numbers are copied by raw index. This assumes both
                // walls have the same phase count.
                for (int indexPhase = 0; indexPhase < this.PhasesCount; indexPhase++)
                {
                    this.DonneesProjet2.Phasage.Phases[indexPhase].BranchName = DonneesProjet1.Phasage.Phases[indexPhase].BranchName;
                    this.DonneesProjet2.Phasage.Phases[indexPhase].PhaseNumberInBranch = DonneesProjet1.Phasage.Phases[indexPhase].PhaseNumberInBranch;
                }
            }
        }
        /// <summary>
        /// Ajoute une phase en fin du projet. Si une phase parent n'est pas spécifiée,
        /// alors elle sera ajoutée à la suite de la dernière phase du projet
        /// </summary>
        /// <param name="parentPhase">Phase parent, par defaut la dernière phase du projet sera considérée</param>
        /// <param name="selectAddedPhase">Afficher la phase ajoutée</param>
        /// <returns>Phase ajoutée</returns>
        public Phase AddNewPhase(Phase parentPhase = null, bool selectAddedPhase = false)
        {
            // The number of phases is capped at 100. At the cap the method returns null instead of
            // adding.
            if (PhasesCount >= 100)
                return null;
            if (parentPhase == null)
                parentPhase = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().Last();

            if (!DonneesProjet1.Phasage.Phases.Contains(parentPhase))
                throw new Exception("The parentPhase does not exist in current phasage");

            //Adding phase in wall n°1
            #region Adding phase in wall n°1

            Phase p = new Phase(DonneesProjet1.Phasage);
            DonneesProjet1.Phasage.Phases.Add(p);
            // The parent link is set after Add, so the phase is already in the phasing when its
            // parent is resolved.
            p.PreviousPhaseID = parentPhase.Identifiant;

            if (p.CanSetEcranConsole)
            {
                p.EcranConsole = true;
            }
            #endregion

            //Wall 2 : just add a screen with the same nom phase
            #region Adding phase in wall 2
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                if (DonneesProjet2 != null)
                {
                    // Wall 2 gets a phase at the same raw index but with no parent link, since
                    // only wall 1 holds the branch structure. UpdateBranchInfos copies the names
                    // across.
                    Phase p2 = new Phase(DonneesProjet2.Phasage);
                    DonneesProjet2.Phasage.Phases.Add(p2);

                    if (p2.CanSetEcranConsole)
                    {
                        p2.EcranConsole = true;
                    }
                }
            }
            #endregion

            // Combinaisons de phases
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                ProjectOptions.CombinaisonsDeCharges.AddPhase();
            }

            this.UpdateBranchInfos();
            FireProjectUpdatedEvent();

            if (selectAddedPhase)
                this.SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(p);

            return p;
        }

        /// <summary>
        /// Supprimer une phase par son index dans le projet
        /// </summary>
        /// <param name="phaseIndex">index de la phase à supprimer</param>
        /// <returns>Si chaîne vide : OK. Si message d'erreur, phase non supprimée</returns>
        public string RemovePhase(int phaseIndex, Func<string, bool> confirmCascadeActionDesactivable) 
        {
            // Index 0 is the initial phase and can never be removed. Out-of-range indices are
            // ignored and return the empty success string.
            if (phaseIndex <= 0 || phaseIndex >= PhasesCount)
                return string.Empty;

            var orderedPhasesW1 = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();

            var phaseToRemove = orderedPhasesW1[phaseIndex];
            var wasPreviousPhaseID = phaseToRemove.PreviousPhaseID;

            //Reset ParentId of children
            var childrenList = phaseToRemove.GetChildren();

            //Delete all depening action des
            string errorMessage = "";
            // ToList takes a snapshot, because the cascade check can remove actions from phases
            // while this loop runs.
            foreach (var action in orderedPhasesW1[phaseIndex].Actions.Where(n => n is ActionDesactivable).Cast<ActionDesactivable>().ToList())
            {
                if (!this.CheckProjectIntegrityOnAction(action, false, confirmCascadeActionDesactivable, out errorMessage))
                {
                    return Project.Localizer[errorMessage, LocalizedGroup.Erreurs];
                }
            }
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
                foreach (var action in DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[phaseIndex].Actions.Where(n => n is ActionDesactivable).Cast<ActionDesactivable>().ToList())
                {
                    if (!this.CheckProjectIntegrityOnAction(action, false, confirmCascadeActionDesactivable, out errorMessage))
                    {
                        return Project.Localizer[errorMessage, LocalizedGroup.Erreurs];
                    }
                }

            // Remove the phase from wall 1 only after every cascade check has passed. An early
            // return above must leave both walls untouched.
            DonneesProjet1.Phasage.Phases.Remove(orderedPhasesW1[phaseIndex]);

            //Wall 2 : remove the phase at the same index
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                // Wall 2 is located by the same ordered index as wall 1. Both phasings must keep
                // the same ordering, or the wrong phase is removed.
                DonneesProjet2.Phasage.Phases.Remove(DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[phaseIndex]);
            }

            // Combinaisons de phases
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                // PhasageCombinaisons has no row for the initial phase, so phase index n maps to
                // row n-1. For example, removing phase 3 removes row 2, and the rows are then
                // renumbered 1..Count.
                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.RemoveAt(phaseIndex - 1);

                for (int i = 0; i < ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Count; i++)
                {
                    ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[i].NumPhase = i + 1;
                }
            }

            // Reattach the removed phase's children to its parent. Without this they would point
            // to an identifier that no longer exists.
            childrenList.ForEach(child => child.PreviousPhaseID = wasPreviousPhaseID);

            // Select the parent when no child exists, otherwise the first child. This must run
            // after the removal and reparenting so the ordered list is current.
            if (childrenList.Count == 0)
                SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(phaseToRemove.PreviousPhase);
            else
                SelectedPhaseIndex = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(childrenList[0]);

            // Update Branch info after removals
            this.UpdateBranchInfos();

            this.UpdateProjectForIntegrity();
            FireProjectUpdatedEvent();
            return string.Empty;
        }


        /// <summary>
        /// Déplace une action entre deux phases.
        /// </summary>
        /// <param name="action">A déplacer</param>
        /// <param name="toPhase">Phase dans la quelle sera déplacer l'action</param>
        public void MoveAction(Actions.KReaAction action, Phase toPhase)
        {
            var specialTypeAction = new EnumActions[] { EnumActions.AncrageLiaison, EnumActions.Dalle };

            // Anchors and slabs are shared objects that appear on both walls, so they are moved in
            // both phasings. ParentPhase is set to wall 1.
            if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && specialTypeAction.Contains(action.TypeAction))
            {

                var wall1FromPhase = GetSamePhaseOnWall(EnumEcran.Ecran1, action.ParentPhase);
                var wall2FromPhase = GetSamePhaseOnWall(EnumEcran.Ecran2, action.ParentPhase);

                var wall1ToPhase = GetSamePhaseOnWall(EnumEcran.Ecran1, toPhase);
                var wall2ToPhase = GetSamePhaseOnWall(EnumEcran.Ecran2, toPhase);

                // Déplacement de l'action sur les deux écrans
                wall1ToPhase.Actions.Add(action);
                wall1FromPhase.Actions.Remove(action);

                wall2ToPhase.Actions.Add(action);
                wall2FromPhase.Actions.Remove(action);

                action.ParentPhase = wall1ToPhase;
            }
            else
            {
                var fromphase = action.ParentPhase;
                toPhase.Actions.Add(action);
                fromphase.Actions.Remove(action);

                action.ParentPhase = toPhase;
            }
            // Re-check the action's integrity, because its validity can depend on its new phase.
            action.CheckIntegrity();
            FireProjectUpdatedEvent();
        }

        /// <summary>
        /// Déplace une pahse dans le projet
        /// </summary>
        /// <param name="phaseIndexStart">index départ</param>
        /// <param name="phaseIndexEnd">index arrivée</param>
        public void MovePhaseFromTo(int phaseIndexStart, int phaseIndexEnd)
        {
            //Indexs must be supperior to 0 
            if (phaseIndexStart <= 0 || phaseIndexStart >= PhasesCount || phaseIndexEnd <= 0 || phaseIndexEnd >= PhasesCount)
                return;

            DonneesProjet1.Phasage.MovePhase(phaseIndexStart, phaseIndexEnd);

            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
            {
                // Wall 2 receives the identical move so its phases stay index-aligned with wall 1.
                DonneesProjet2.Phasage.MovePhase(phaseIndexStart, phaseIndexEnd);
            }

            // Combinaisons de phases
            if (ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                // The combination rows are offset by one from phase indices because the initial
                // phase has no row. After the move, NumPhase is rewritten so row i carries i + 1.
                TableauPhasageRow temp = ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[phaseIndexStart - 1];
                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.RemoveAt(phaseIndexStart - 1);

                ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Insert(phaseIndexEnd - 1, temp);

                for (int i = 0; i < ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons.Count; i++)
                {
                    ProjectOptions.CombinaisonsDeCharges.PhasageCombinaisons[i].NumPhase = i + 1;
                }
            }

            this.SelectedPhaseIndex = phaseIndexEnd;

            FireProjectUpdatedEvent();
        }

        /// <summary>
        /// Initialise le phasage de l'écran 2 à partir de celui de l'écran 1 uniquement si la feuille de calcul a été définie en "double écran"
        /// </summary>
        public void InitPhasageEcran2FromEcran1()
        {
            if (DonneesProjet2 == null)
                return;

            // The event is held back while wall 2 is rebuilt. Every wall 1 phase gets a new empty
            // phase carrying the same name.
            SuspendProjectUpdatedEvent = true;
            DonneesProjet2.Phasage.Phases.Clear();

            Phase phase;

            foreach (Phase p in DonneesProjet1.Phasage.Phases)
            {
                phase = new Phase(DonneesProjet2.Phasage);

                DonneesProjet2.Phasage.Phases.Add(phase);
                //Internal naming so next block will always success
                phase.NomPhaseSaisi = p.NomPhase;
            }

            SuspendProjectUpdatedEvent = false;
        }

        /// <summary>
        /// Calcule les résultats des enveloppes ULS et SLS de tous les écrans
        /// </summary>
        public void CreateEnveloppes()
        {
            DonneesProjet1.Phasage.ResultatsEnveloppesELS.Clear();
            DonneesProjet1.Phasage.ResultatsEnveloppesELU.Clear();
            if (ProjectOptions.TypeProjet != EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet1.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELS);
                if (ProjectOptions.EffectuerVerificationsELU && HasEluResults)
                {
                    DonneesProjet1.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELU);
                }
            }

            else
            {
                DonneesProjet2.Phasage.ResultatsEnveloppesELS.Clear();
                DonneesProjet2.Phasage.ResultatsEnveloppesELU.Clear();

                // The envelope requests of wall 1 are imported into wall 2 before any envelope is
                // computed.
                DonneesProjet2.Phasage.ImportAskedEnv(DonneesProjet1.Phasage);

                DonneesProjet1.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELS);
                DonneesProjet2.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELS);
                if (ProjectOptions.EffectuerVerificationsELU && HasEluResults)
                {
                    DonneesProjet1.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELU);
                    DonneesProjet2.Phasage.UpdateResultatsEnveloppes(Resultats.EnumTypeVerification.ELU);
                }
            }
        }

        /// <summary>
        /// Vérifie que le projet disposes de résultats de calcul
        /// </summary>
        public bool HasAnyResults()
        {
            if (DonneesProjet1?.Phasage == null)
                return false;

            var orderedPhases = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            if (orderedPhases == null || orderedPhases.Count == 0)
                return false;

            // The ULS flag is read once and used for every phase on both walls.
            bool hasEluResults = this.HasEluResults;

            // Commencer à 1 pour éviter la phase initiale (souvent sans résultats significatifs)
            for (int i = 1; i < orderedPhases.Count; i++)
            {
                var phase = orderedPhases[i];

                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    // vérifier les deux écrans
                    var phaseW1 = this.GetSamePhaseOnWall(EnumEcran.Ecran1, phase);
                    var phaseW2 = this.GetSamePhaseOnWall(EnumEcran.Ecran2, phase);

                    if ((phaseW1 != null && phaseW1.HasResults(hasEluResults)) ||
                        (phaseW2 != null && phaseW2.HasResults(hasEluResults)))
                        return true;
                }
                else
                {
                    if (phase.HasResults(hasEluResults))
                        return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Supprime tous les résultats de calculs pour tous les écrans
        /// </summary>
        public void ClearAllResults(bool resetLastCalculation = true)
        {
            if (resetLastCalculation)
            {
                LastCalculation = "None";
            }
            DonneesProjet1.ClearAllResults();
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.ClearAllResults();
            }

            ResultsService.ClearResults();
        }

        /// <summary>
        /// Supprime tous les résultats de calcul ULS pour tous les écrans
        /// </summary>
        public void ClearULSResults()
        {
            DonneesProjet1.ClearULSResults();
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.ClearULSResults();
            }

            HasEluResults = false;
        }

        /// <summary>
        /// Vérifie les pieux sélectionnés pour chaque écran
        /// </summary>
        public void CheckSelectedPiles(out string errorMessageEcran1, out string errorMessageEcran2, bool isAmretain)
        {
            errorMessageEcran1 = DonneesProjet1.CheckSelectedPiles(EnumEcran.Ecran1, isAmretain);
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran && DonneesProjet2 != null)
                errorMessageEcran2 = DonneesProjet2.CheckSelectedPiles(EnumEcran.Ecran2, isAmretain);
            else
                errorMessageEcran2 = string.Empty;
        }

        /// <summary>
        /// Récupère le fichier à charger/sauvegarder pour les résultats de calcul
        /// </summary>
        public string GetResultFilePath()
        {
            return Tools.GetFilePathWithoutExtension(this.ProjectFilePath) + "." + Configuration.GetResultFileExtension();
        }


        /// <summary>
        /// Définit la nature d'une phase
        /// </summary>
        /// <param name="selectedPhaseIndex">Index de la phase pour laquelle mettre à jour la nature</param>
        /// <param name="naturePhase">Nature de la phase</param>
        public void SetPhaseNature(int selectedPhaseIndex, Phase.EnumNaturePhase naturePhase)
        {
            if (selectedPhaseIndex < this.PhasesCount)
            {
                this.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].NaturePhase = naturePhase;
                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    this.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].NaturePhase = naturePhase;
                }
            }
        }

        /// <summary>
        /// Définit si une phase ne travaille pas sur le même ecran en fonction des phases précédentes
        /// </summary>
        /// <param name="selectedPhaseIndex">Index de la phase pour laquelle mettre à jour la propriété</param>
        /// <param name="ecran">Ecran sur laquel tagguer la phase</param>
        /// <param name="estEnConsole">Etat du tagguage si l'on travaille à la cote enconsole ou non</param>
        public void SetPhaseEcranConsole(int selectedPhaseIndex, Project.EnumEcran ecran, bool estEnConsole)
        {
            DonneesProjet donneesProjet;
            if (ecran == EnumEcran.Ecran1)
            {
                donneesProjet = DonneesProjet1;
            }
            else
            {
                donneesProjet = this.DonneesProjet2;
            }

            if (donneesProjet != null)
            {
                if (selectedPhaseIndex < PhasesCount && donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].CanSetEcranConsole)
                {
                    donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EcranConsole = estEnConsole;
                }
            }
        }

        /// <summary>
        /// Définit si une phase est de type statique ou dynamique
        /// </summary>
        /// <param name="selectedPhaseIndex">Index de la phase pour laquelle mettre à jour la nature</param>
        /// <param name="estDynamique">Etat du tagguage du caractère Dynamique de la phase</param>
        public void SetPhaseDynamique(int selectedPhaseIndex, bool estDynamique)
        {
            if (selectedPhaseIndex < PhasesCount)
            {
                this.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EstDynamique = estDynamique;
                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    this.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].EstDynamique = estDynamique;
                }
            }
        }

        /// <summary>
        /// Set the accidental status of the current phase. If this parameter is true, only characteristic
        /// combinations of groupe 1 will be tested on this phase.
        /// </summary>
        /// <param name="selectedPhaseIndex">Index of the current phase</param>
        /// <param name="isAccidental">true if the phase is accidental, false otherwise</param>
        public void SetPhaseAccidental(int selectedPhaseIndex, bool isAccidental)
        {
            if (selectedPhaseIndex < PhasesCount)
            {
                DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].IsAccidental = isAccidental;
                if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                {
                    DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[selectedPhaseIndex].IsAccidental = isAccidental;
                }
            }
        }


        /// <summary>
        /// Donne à chaque action du deuxième écran la référence de l'action correspondante dans le premier écran.
        /// </summary>
        public void UpdateReferencesAfterProjectLoad()
        {
            #region Combinaisons de phases
            // If the load-case combinations cannot restore their references, they are dropped
            // entirely rather than kept inconsistent: an empty, disabled table takes their place.
            if (ProjectOptions.CombinaisonsDeCharges != null)
                if (!ProjectOptions.CombinaisonsDeCharges.CheckAndRestoreReferences())
                    ProjectOptions.CombinaisonsDeCharges = new TableauCombinaisons();
            #endregion

            #region Les donnees du projet
            DonneesProjet1?.UpdateReferencesAfterProjectLoad();

            if (this._donneesProjet2 != null)
            {
                this._donneesProjet2.UpdateReferencesAfterProjectLoad();

                // Merge duplicates only after wall 2 has restored its own references, so GUID
                // lookups find the loaded actions.
                this.RemoveActionsDoublonsBetweenEcran1Ecran2();

                this.CheckMissingDynamicPhases();

            }

            UpdateBranchInfos();

            #endregion
        }

        private void CheckMissingDynamicPhases()
        {
            // Si une phase n'est pas dynamique alors que le paramètre inverse est vrai sur l'autre pan ==> Mettre à jour
            if (DonneesProjet2 == null)
                return;

            // Phase 0 is skipped. The dynamic flag is OR-ed across walls, so if either wall has a
            // phase dynamic, both end up dynamic.
            for (int i = 1; i < PhasesCount; i++)
            {
                if (DonneesProjet1.Phasage.Phases[i].EstDynamique == true && DonneesProjet2.Phasage.Phases[i].EstDynamique == false)
                    DonneesProjet2.Phasage.Phases[i].EstDynamique = true;

                if (DonneesProjet1.Phasage.Phases[i].EstDynamique == false && DonneesProjet2.Phasage.Phases[i].EstDynamique == true)
                    DonneesProjet1.Phasage.Phases[i].EstDynamique = true;
            }
        }


        /// <summary>
        /// Save current project
        /// </summary>
        public override bool Save()
        {
            // With no file path the method returns false without trying to write.
            return (
                !string.IsNullOrEmpty(ProjectFilePath) && this.Save(ProjectFilePath));
        }

        /// <summary>
        /// Inverse le modèle :  le second écran devient le premier dans le projet
        /// </summary>
        public void InverseModele()
        {
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Anchor levels are inverted before the walls are swapped, while the anchors are
                // still in wall 1's phasing.
                foreach (ActionAncrageLiaison action in ActionHelper.GetAllActionsOfType(DonneesProjet1.Phasage, EnumActions.AncrageLiaison, false))
                {
                    action.InverseCotes();
                }

                var tempData = DonneesProjet1;
                DonneesProjet1 = DonneesProjet2;
                DonneesProjet2 = tempData;

                // Shared anchors and slabs keep their parent phase on wall 1, as MoveAction does,
                // so that the next inversion swaps their levels again.
                foreach (Phase phase in DonneesProjet1.Phasage.Phases)
                    foreach (Actions.KReaAction action in phase.Actions.Where(a => a.TypeAction == EnumActions.AncrageLiaison || a.TypeAction == EnumActions.Dalle))
                        action.ParentPhase = phase;

                DonneesProjet2.InverseActions();
            }
            // Actions are inverted on wall 1 for every project type. In double-wall projects the
            // swapped-in wall 2 is inverted too.
            DonneesProjet1.InverseActions();
        }


        /// <summary>
        /// Vérifie que le premier calcul qui sera launcher aura bien une phase avec des niveaux d'eau
        /// </summary>
        public bool CheckWaterPhaseInitial()
        {
            bool ok = DonneesProjet1.CheckWaterPhaseInitial();
            if (ok && ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                ok = DonneesProjet2.CheckWaterPhaseInitial();
            }
            return ok;
        }

        /// <summary>
        /// Vérifie que le premier calcul qui sera launcher aura bien une phase avec un sol initial
        /// </summary>
        public bool CheckSoilPhaseInitial()
        {
            bool ok = DonneesProjet1.CheckSoilPhaseInitial();
            if (ok && ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                ok = DonneesProjet2.CheckSoilPhaseInitial();
            }
            return ok;
        }

        public void SaveCopyAs(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // Writes a copy without changing ProjectFilePath or IsModified. Codec exceptions
                // are not caught here.
                _projectCodec.Save(this, filePath);
            }
        }
        protected override bool Save(string iStrFilePath)
        {
            var dateBegin = DateTime.Now;
            bool res;
            try
            {
                _projectCodec.Save(this, iStrFilePath);
                // IsModified is reset only after a successful write. Setting it to false clears no
                // results.
                IsModified = false;
                res = true;
                Logger.Instance?.Log(LogLevel.Info, "Projet sauvegardé : " + iStrFilePath);
            }
            catch (Exception ex)
            {
                Logger.Instance?.Log(LogLevel.Warning, "Echec de sauvegarde du projet : " + iStrFilePath);
                ExceptionManager.ManageException(ex);
                res = false;
            }

            var durée = DateTime.Now - dateBegin;
            Logger.Instance?.Log(LogLevel.Info, "Durée sauvegarde : " + durée.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            return res;
        }

        /// <summary>
        /// Check if deleting an action or adding one is not problematic for the project.
        /// </summary>
        /// <param name="isAddingAction">True if action is added, False if deleted</param>
        /// <returns>True if the operation can be done.</returns>
        public bool CheckProjectIntegrityOnAction(Actions.KReaAction action, bool isAddingAction, Func<string, bool> confirmCascadeActionDesactivable, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (isAddingAction)
            {
                switch (action.TypeAction)
                {
                    case EnumActions.SurchargeCaquot:
                    case EnumActions.PousseeReduite:
                    case EnumActions.PressionMaximale:
                    case EnumActions.GradientHydraulique:
                    // These actions need no cross-wall or prerequisite handling and are always
                    // accepted.
                    case EnumActions.ModificationFacteurBetaD: return string.IsNullOrEmpty(errorMessage);

                    case EnumActions.AncrageLiaison:
                    case EnumActions.Dalle:
                        if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            // Shared anchors and slabs are also added to wall 2 at the selected
                            // phase. This relies on SelectedPhaseIndex being the phase the action
                            // is added to.
                            DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex].Actions.Add(action);
                        }
                        return string.IsNullOrEmpty(errorMessage);
                    case EnumActions.PoseBlindage:
                        // Shoring needs a reduced-thrust action somewhere from the initial phase
                        // onward. Otherwise the add is rejected with a localisation key.
                        if (!ActionHelper.ExisteAction(action.ParentPhase.ParentPhasage.InitialPhase, EnumActions.PousseeReduite))
                        {
                            errorMessage = "MainForm.AddPoseBlindageActionMissPousseeReduite";
                        }
                        return string.IsNullOrEmpty(errorMessage);
                }
            }
            else if (action is ActionDesactivable && ((ActionDesactivable)action).TypeActivation != EnumActiverDesactiver.Desactiver)
            {

                //action is a deletion of an activation or modification that later actions may target :
                if (ActionHelper.CheckIfActionIsDesactiveOrModify(action.ParentPhase.ParentPhasage, action))
                {
                    // These are all actions in the phasing whose target matches this action's type
                    // and number. Their phase indices are listed in the confirmation message.
                    var actionsDesactivablesCiblantLAction = action.ParentPhase.ParentPhasage.Phases.SelectMany(itemPhase => itemPhase.Actions).OfType<ActionDesactivable>().Where(n => n.ActionCible?.TypeAction == action.TypeAction && n.ActionCible?.NumeroAction == action.NumeroAction).ToArray();

                    var actionsRedactivablesNumPhase = actionsDesactivablesCiblantLAction.Select(item => item.ParentPhase.IndexInOrderedPhaseList).ToList();

                    string phasesNums = string.Join(" ; ", actionsRedactivablesNumPhase);
                    string message = string.Format(Project.Localizer["MainForm.RemoveActionDesactivableDesactivee", LocalizedGroup.Erreurs],
                                                    $"{action.GetLocalizedActionName()} n° {action.NumeroAction}",
                                                    phasesNums);

                    // If the user confirms, the targeting actions are removed in cascade and the
                    // removal goes on below. If the user declines, the method returns false and the
                    // caller must abort.
                    if (confirmCascadeActionDesactivable(message))
                    {
                        //do the action
                        foreach (var actionDesactivable in actionsDesactivablesCiblantLAction)
                        {
                            actionDesactivable.ParentPhase.Actions.Remove(actionDesactivable);
                        }
                    }
                    else
                    {
                        //Aborting action
                        return false;
                    }
                }
            }

            if (string.IsNullOrEmpty(errorMessage))
                switch (action.TypeAction)
                {
                    case EnumActions.AncrageLiaison:
                        if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            // Removing a shared anchor from wall 1 also removes it from wall 2 at
                            // the selected phase.
                            DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex].Actions.Remove(action);
                        }
                        return string.IsNullOrEmpty(errorMessage);
                    case EnumActions.Dalle:
                        if (action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex].Actions.Remove(action);
                        }
                        return string.IsNullOrEmpty(errorMessage);
                }

            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Met à jour les propriété des actions automatiques (surchage caquot) & (blindage)
        /// </summary>
        public void UpdateProjectForIntegrity()
        {
            DonneesProjet1.Phasage.UpdateActionsAutomatiques();
            if (this.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                DonneesProjet2.Phasage.UpdateActionsAutomatiques();
            }
        }

        /// <summary>
        /// Supprime les actions doublons des pages 1 et 2 d'un projet double écran
        /// </summary>
        public void RemoveActionsDoublonsBetweenEcran1Ecran2()
        {
            // Only double-wall projects have duplicated shared actions to merge.
            if (this.DonneesProjet2 == null)
                return;

            foreach (Phase p1 in DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                foreach (var a1 in p1.Actions)
                {
                    // A wall 2 action with the same GUID as a wall 1 action is replaced by the
                    // wall 1 instance. After loading, both walls then share one object.
                    int index = ActionHelper.GetActionIndexByGUID(GetSamePhaseOnWall(EnumEcran.Ecran2, p1), a1.Identifiant);
                    if (index != -1)
                        GetSamePhaseOnWall(EnumEcran.Ecran2, p1).Actions[index] = a1;
                }
            }
        }


        public void Transpose(double refValue)
        {
            DonneesProjet1.Transpose(refValue);
            if (ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                // Shared anchors and slabs are transposed once through wall 1.
                // DonneesProjet2.Transpose is assumed to skip them, so they are not shifted twice.
                foreach (Actions.KReaAction action in ActionHelper.GetAllActionsOfType(DonneesProjet1.Phasage, EnumActions.AncrageLiaison, false))
                {
                    action.Transpose(refValue);
                }
                foreach (Actions.KReaAction action in ActionHelper.GetAllActionsOfType(DonneesProjet1.Phasage, EnumActions.Dalle, false))
                {
                    action.Transpose(refValue);
                }
                DonneesProjet2.Transpose(refValue);
            }
            else if (ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D)
                Structure3D.Transpose(refValue);

            // After Transposing, swap EnumTypeProjetCotesProfondeurs
            ProjectOptions.TypeProjetCotesProfondeurs = ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs
                ? EnumTypeProjetCotesProfondeurs.CotesNGF
                : EnumTypeProjetCotesProfondeurs.Profondeurs;

            IsModified = true;
        }


        /// <summary>
        /// Insert a new phase before a selected phase.
        /// </summary>
        /// <param name="beforePhase">selected phase</param>
        public Phase InsertPhaseBeforePhase(Phase beforePhase, bool selectInsertedPhase)
        {
            var phasage = this.DonneesProjet1.Phasage;
            Phase parent = beforePhase.PreviousPhase;
            // The initial phase has no parent, so nothing can be inserted before it.
            if (parent == null) return null;

            int indexPhaseToInsert = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(beforePhase);
            Phase newPhase = this.AddNewPhase(parent);
            // At the cap on phases, nothing was added and nothing is inserted.
            if (newPhase == null) return null;
            // AddNewPhase appends at the end of the ordered list, so the last index is moved to
            // where beforePhase was. beforePhase then shifts one place down.
            this.MovePhaseFromTo(this.PhasesCount - 1, indexPhaseToInsert);

            // Replace previous phase ID of the beforePhase
            beforePhase.PreviousPhaseID = newPhase.Identifiant;

            UpdateBranchInfos();

            if (selectInsertedPhase)
                this.SelectedPhaseIndex = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(newPhase);

            return newPhase;
        }

        /// <summary>
        /// Insert a new phase after a selected phase.
        /// </summary>
        /// <param name="afterPhase">selected phase</param>
        public Phase InsertPhaseAfterPhase(Phase afterPhase, bool selectInsertedPhase)
        {
            var phasage = this.DonneesProjet1.Phasage;

            int indexPhaseToInsert = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(afterPhase);
            indexPhaseToInsert += 1;

            // Capture the children before adding the new phase. Otherwise the new phase would be
            // in the list and get reparented to itself.
            var childrenPhases = afterPhase.GetChildren();

            // ### IMPORTANT : ordre que l'on veut sur la fin de liste
            // Ancienne phase
            // Puis nouvelle phase
            // Puis enfants de l'ancienne phase

            Phase insertedPhase = AddNewPhase(afterPhase);
            if (insertedPhase == null) return null;
            // The new phase lands right after afterPhase, ahead of afterPhase's former children.
            // For example, if afterPhase is at 4, the new phase goes to 5.
            MovePhaseFromTo(PhasesCount - 1, indexPhaseToInsert);

            // Children phases are reconnected to the inserted phase
            childrenPhases.ForEach(child => child.PreviousPhaseID = insertedPhase.Identifiant);

            UpdateBranchInfos();

            if (selectInsertedPhase)
                this.SelectedPhaseIndex = phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(insertedPhase);

            return insertedPhase;
        }

        internal bool CheckNiveau(Data niveau, out string errorMessage)
        {
            errorMessage = string.Empty;
            // En profondeur, forcer que les niveaux aient une cote positive
            if (this.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Profondeurs && !niveau.IsVoid && niveau.Value < 0)
            {
                errorMessage = "CommonErrors.NiveauNegatifProjetProfondeur";
                return false;
            }
            return true;
        }
        internal Phase GetSamePhaseOnWall(EnumEcran wall, Phase phase)
        {
            Phase phaseOnWall;
            // The index comes from the raw Phases list, not the ordered list. Both walls must
            // therefore keep their Phases lists in the same order.
            int indexPhase = phase.ParentPhasage.Phases.IndexOf(phase);
            if (wall == EnumEcran.Ecran1)
            {
                phaseOnWall = this.DonneesProjet1.Phasage.Phases[indexPhase];
            }
            else
            {
                phaseOnWall = this.DonneesProjet2.Phasage.Phases[indexPhase];
            }
            return phaseOnWall;
        }

        /// <summary>
        /// Get title with associated wall for given phase
        /// </summary>
        /// <param name="indexInOrderedPhaseList">Phase index</param>
        public string GetPhaseStringFromIndex(int indexInOrderedPhaseList)
        {
            return DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[indexInOrderedPhaseList].NomPhasePourOnglet;
        }

        /// <summary>
        /// Add an action to the current selected phase of the project
        /// </summary>
        /// <param name="actionType">type of the new action to add</param>
        public Tuple<Actions.KReaAction, string> AddActionInSelectedPhase(Actions.EnumActions actionType, Func<string, bool> confirmCascadeActionDesactivable)
        {
            var currentPhase = DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[SelectedPhaseIndex];
            var action = ActionFactory.CreateAction(actionType, currentPhase);
            string errorMessageResult = string.Empty;
            // The action is dropped only when the check failed with a message. A false result with
            // no message still keeps the action.
            if (!CheckProjectIntegrityOnAction(action, true, confirmCascadeActionDesactivable, out string errorMessage) && !string.IsNullOrEmpty(errorMessage))
            {
                errorMessageResult = Project.Localizer[errorMessage, LocalizedGroup.Erreurs];
                action = null;
            }

            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
            {
                if (actionType == EnumActions.ExcavationEau || actionType == EnumActions.Remblaiement)
                {
                    // For AMRetain, excavation or backfill copies the last earlier phasing
                    // surcharge into the current phase as an automatic action. If the check above
                    // set action to null, this dereference would throw.
                    var dernierSurcharge = ActionHelper.GetDerniereAction(EnumActions.SurchargeCaquotPhasage, action.CoteApplication, currentPhase, null);
                    if (dernierSurcharge != null && dernierSurcharge.ParentPhase.IndexInOrderedPhaseList < currentPhase.IndexInOrderedPhaseList)
                    {
                        var newSurcharge = (ActionSurchargeCaquotPhasage)ActionFactory.CreateAction(EnumActions.SurchargeCaquotPhasage, currentPhase);
                        newSurcharge.ValeurSurcharge.CopyFrom(((ActionSurchargeCaquotPhasage)dernierSurcharge).ValeurSurcharge);

                        newSurcharge.IsAutomaticallyGenerated = true;
                        currentPhase.Actions.Add(newSurcharge);
                    }
                }
            }
            if (action != null)
            {
                currentPhase.Actions.Add(action);
                // Automatic actions are recalculated after every add so they reflect the new
                // action.
                this.UpdateProjectForIntegrity();
            }

            return new Tuple<Actions.KReaAction, string>(action, errorMessageResult);
        }

        public string GetUnitLabel(EnumDataType dataType, bool isPerLinearUnit = false)
        {
            return ProgramDataTypes.Instance.GetUnitLabel(dataType, ProjectOptions.UnitSystem, isPerLinearUnit);
        }


        public static KReaBusinessLibraryV6.Localization.ILocalizer Localizer { get; set; } = new DesignerLocalizer();
        public enum EnumEcran
        {
            Ecran1 = 0,
            Ecran2 = 1
        }

        public int PhasesCount => DonneesProjet1?.Phasage?.Phases?.Count ?? 0;

        /// <summary>
        /// Retourne si oui ou non le projet nécessite d'avoir une licence package complète
        /// </summary>
        /// <returns></returns>
        public bool NeedCompleteVersion()
        {
            return ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran || ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D || ProjectOptions.EffectuerVerificationsELU;
        }

        public bool SpecialAMRetainConvergenceMessage { get; set; }

        #region Privates members

        private bool _isModified;
        private DonneesInitiales.DonneesProjet _donneesProjet1;
        private DonneesInitiales.DonneesProjet _donneesProjet2;
        private KReaBusinessLibraryV6.DrawingSettings.DrawingSettings _drawingSettings;
        private IProjectCodec _projectCodec;

        #endregion

        [XmlIgnore]
        public int CurrentWall { get; set; }

        #region Singleton
        private static Project activeProject;
        public static Project ActiveProject
        {
            get
            {
                return activeProject;
            }
            set
            {
                activeProject = value;
                // Repeated full collection releases the previous project and runs its finalizers
                // before the new one is used.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
        #endregion

        private ResultsService _resultService;

        private class DesignerLocalizer : ILocalizer
        {
            public string this[string code, LocalizedGroup group]
            {
                get
                {
                    // The fallback returns the key itself, so messages show raw codes until a real
                    // localizer is set.
                    return code;
                }
            }
        }
    }
}
