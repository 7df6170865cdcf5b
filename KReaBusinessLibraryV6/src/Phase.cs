/*
 * Models one step of a wall's construction sequence: its flags, its ordered list of actions, its
 * link to a previous phase and the results computed for it. The previous phase is resolved lazily
 * and cached, from a stored ID or else by position, skipping dynamic phases. On the second wall of
 * a two-wall project, links and some lookups are copied from the matching first-wall phase via
 * GetSamePhaseOnWall. Flag setters keep the automatic actions (CoefficientMEL or OptionsKranz,
 * Seisme, partial coefficients) in step through UpdateActionsAutomatiques, then raise the
 * project's update event. Validation, error listing and anchoring checks read actions from the
 * initial phase up to this one.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Resultats.Resultats3D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6
{
	public class Phase : ITransposable
	{
		public enum EnumNaturePhase
		{
			Provisoire,
			Durable
		}
		public bool HasResultats3D { get => Resultats3D?.HasData ?? false; }
		/// <summary>
		/// Only the ID is serialized; _previousPhase is a cache rebuilt from it by PreviousPhase.
		/// </summary>
		private System.Guid _previousPhaseID;
		private Phase _previousPhase;
		private string _nomPhaseSaisi;
		private EnumNaturePhase _naturePhase;
		private bool _ecranConsole;
		private bool _estDynamique;
		private bool _isAccidental;
		private bool _enveloppe;
		private string _commentaire;

		/// <summary>
		/// These runtime links are not serialized. Many members dereference ParentPhasage without a
		/// null check, so it must be set before they are used.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore] public Phasage ParentPhasage { get; set; }
		[System.Xml.Serialization.XmlIgnore] public string BranchName { get; set; }
		[System.Xml.Serialization.XmlIgnore] public int PhaseNumberInBranch { get; set; }
		[System.Xml.Serialization.XmlIgnore] public int ParentNodeId { get; set; }

		public override string ToString()
		{
			// Example: branch "B", number 2, no previous phase gives "B-P2 - <name> (parent : -)".
			return NomPhasePourOnglet + " - " + NomPhase + " (parent : " + (PreviousPhase?.NomPhasePourOnglet ?? "-") + ")";
		}

		public System.Guid PreviousPhaseID
		{
			get => _previousPhaseID;
			// The cache is cleared only when the ID really changes, so PreviousPhase resolves the
			// link again on its next read.
			set
			{
				if (_previousPhaseID != value)
				{
					_previousPhaseID = value;
					_previousPhase = null;
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public Phase PreviousPhase
		{
			// On the second wall, the link is copied from the first-wall twin, but only if that
			// twin's cache is already filled. Otherwise the cached value is used, then a lookup by
			// stored ID. Last comes a backward walk to the nearest non-dynamic phase. Assigning
			// PreviousPhaseID with a new value clears the cache again, so the ID lookup further
			// down finds it.
			get
			{
				Project project = ParentPhasage?.ParentDonneesProjet?.ParentProject;
				if (project != null && ParentPhasage.ParentDonneesProjet == project.DonneesProjet2)
				{
					Phase ecran1 = project.GetSamePhaseOnWall(Project.EnumEcran.Ecran1, this);
					if (ecran1._previousPhase != null)
					{
						_previousPhase = project.GetSamePhaseOnWall(Project.EnumEcran.Ecran2, ecran1._previousPhase);
						if (_previousPhase != null)
						{
							PreviousPhaseID = _previousPhase.Identifiant;
						}
					}
				}

				if (_previousPhase != null)
				{
					return _previousPhase;
				}

				if (ParentPhasage == null)
				{
					return null;
				}

				if (PreviousPhaseID != System.Guid.Empty)
				{
					_previousPhase = ParentPhasage.Phases.FindFirst(p => p.Identifiant == PreviousPhaseID);
				}
				if (_previousPhase == null)
				{
					// An index below 1 means this is the first phase or is not in the list;
					// neither has a previous phase.
					int index = ParentPhasage.Phases.IndexOf(this);
					if (index < 1)
					{
						return null;
					}

					// Example: phases [Init, A, B(dynamic), C]. For C (index 3), step 1 hits B,
					// which is dynamic, and step 2 hits A. For A (index 1), step 1 reaches index
					// 0, so InitialPhase is used. Index 0 itself is never read from the list.
					bool found = false;
					int step = 1;
					while (!found)
					{
						if (index - step <= 0)
						{
							// The ID is set before the field because the ID setter clears the
							// field.
							PreviousPhaseID = ParentPhasage.InitialPhase.Identifiant;
							_previousPhase = ParentPhasage.InitialPhase;
							found = true;
						}
						else if (!ParentPhasage.Phases[index - step].EstDynamique)
						{
							PreviousPhaseID = ParentPhasage.Phases[index - step].Identifiant;
							_previousPhase = ParentPhasage.Phases[index - step];
							found = true;
						}
						step++;
					}
				}

				return _previousPhase;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public string NomPhase => NomPhaseSaisi ?? NomAutomatiquePhase;

		[System.Xml.Serialization.XmlIgnore]
		public string NomPhasePourOnglet =>
			string.IsNullOrEmpty(BranchName) ?
			string.Format("P{0}", PhaseNumberInBranch) :
			string.Format("{0}-P{1}", BranchName, PhaseNumberInBranch);

		[System.Xml.Serialization.XmlIgnore]
		public string NomAutomatiquePhase =>
			IndexInOrderedPhaseList == 0 ? Project.Localizer["MainForm.Control.lblPhaseInitiale", LocalizedGroup.Controls] : string.Format("{0} {1}", Project.Localizer["CommonMessages.Phase", LocalizedGroup.Messages], NomPhasePourOnglet);

		public string NomPhaseSaisi
		{
			get => _nomPhaseSaisi;
			// A value equal to the automatic name is stored as null, so the name keeps following
			// renumbering. The update event fires even when nothing changed.
			set
			{
				if (value != NomAutomatiquePhase)
				{
					_nomPhaseSaisi = value;
				}
				else
				{
					_nomPhaseSaisi = null;
				}
				FireProjectUpdatedEvent();
			}
		}

		/// <summary>
		/// Compares the right- and left-side ground levels for this phase under the project's depth
		/// convention. Returns Droite when the right level is below the left one, Gauche otherwise.
		/// </summary>
		internal Actions.EnumCoteParoi GetCoteFouille()
		{
			ConvertibleData.Data niveauSolE = ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(KReaBusinessLibraryV6.Actions.EnumCoteParoi.Droite, this, true);
			ConvertibleData.Data niveauSolS = ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(KReaBusinessLibraryV6.Actions.EnumCoteParoi.Gauche, this, true);
			return SoilHelper.Point1EstEnDessousDePoint2(niveauSolE, niveauSolS, ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs) ? KReaBusinessLibraryV6.Actions.EnumCoteParoi.Droite : KReaBusinessLibraryV6.Actions.EnumCoteParoi.Gauche;
		}

		public System.Guid Identifiant { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public int IndexInPhasageList
		{
			get
			{
				return ParentPhasage != null ? ParentPhasage.Phases.IndexOf(this) : -1;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public int IndexInOrderedPhaseList
		{
			get
			{
				return ParentPhasage != null ? ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this) : -1;
			}
		}

		public EnumNaturePhase NaturePhase
		{
			get => _naturePhase;
			set
			{
				if (_naturePhase != value)
				{
					_naturePhase = value;
					FireProjectUpdatedEvent();
				}
			}
		}

		public bool EcranConsole
		{
			get => _ecranConsole;
			// Rebuilds the automatic actions before notifying. UpdateActionsAutomatiques may set
			// this back to false when cantilever is not allowed.
			set
			{
				if (_ecranConsole != value)
				{
					_ecranConsole = value;
					UpdateActionsAutomatiques();
					FireProjectUpdatedEvent();
				}
			}
		}
		public bool EstDynamique
		{
			get => _estDynamique;
			// Switching on is ignored when CanSetDynamique is false; switching off is always
			// allowed. Example with chain A <- B <- C: making B dynamic re-points C to A and
			// forces B's partial coefficients to Unitaires. Making B non-dynamic again re-points
			// every other phase whose previous is A to B. Both steps need a previous phase, so the
			// first phase only changes flag and actions.
			set
			{
				if (_estDynamique != value)
				{
					if (!CanSetDynamique && value)
					{
						return;
					}
					_estDynamique = value;
					if (PreviousPhase != null)
					{
						if (_estDynamique)
						{
							ParentPhasage.Phases.FindAll(p => p != this && p.PreviousPhase?.Identifiant == Identifiant).ForEach(p => p.PreviousPhaseID = PreviousPhase.Identifiant);
							if (!ActionHelper.ExisteAction(this, EnumActions.CoefficientPartiels))
							{
								ActionCoefficientPartiels actionCoefficientPartiels = new ActionCoefficientPartiels(this) { SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Unitaires };
								Actions.Add(actionCoefficientPartiels);
							}
							else
							{
								foreach (ActionCoefficientPartiels af in ActionHelper.GetListeDesActionsDuType(this, EnumActions.CoefficientPartiels).Cast<ActionCoefficientPartiels>())
								{
									af.SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Unitaires;
								}
							}
						}
						else
						{
							ParentPhasage.Phases.FindAll(p => p != this && p.PreviousPhase?.Identifiant == PreviousPhase.Identifiant).ForEach(p => p.PreviousPhaseID = Identifiant);
						}
					}
					UpdateActionsAutomatiques();
					FireProjectUpdatedEvent();
				}
			}
		}

		public bool IsAccidental
		{
			// The stored flag is kept for any program, but reads as true only when running KRea.
			get => _isAccidental && Configuration.ProgramName == Configuration.EnumProgram.KRea;
			set
			{
				if (_isAccidental != value)
				{
					_isAccidental = value;
					// Clearing the flag leaves existing coefficient actions as they are.
					if (PreviousPhase != null)
					{
						// Existing coefficient actions are reinitialised to the accidental values
						// only when the accidental flag is set.
						if (_isAccidental && !ActionHelper.ExisteAction(this, EnumActions.CoefficientPartiels))
						{
							ActionCoefficientPartiels actionCoefficientPartiels = new ActionCoefficientPartiels(this);
							InitActionCoefficientPartiels(actionCoefficientPartiels);
							Actions.Add(actionCoefficientPartiels);
						}
						else if (_isAccidental)
						{
							foreach (ActionCoefficientPartiels af in ActionHelper.GetListeDesActionsDuType(this, EnumActions.CoefficientPartiels).Cast<ActionCoefficientPartiels>())
							{
								InitActionCoefficientPartiels(af);
							}
						}
					}
					UpdateActionsAutomatiques();
					FireProjectUpdatedEvent();
				}
			}
		}

		/// <summary>
		/// Switches the action to personalised values, copies the Unitaires set for the current
		/// program's norm, then sets the four passive soil pressure coefficients to 1.1. These
		/// cover the MEL and standard sets, for both durable and provisional phases.
		/// </summary>
		private void InitActionCoefficientPartiels(ActionCoefficientPartiels actionCoefficientPartiels)
		{
			actionCoefficientPartiels.SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises;
			actionCoefficientPartiels.PersonalizedPartialCoef.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Unitaires));
			actionCoefficientPartiels.PersonalizedPartialCoef.CoefficientsMEL.PressionPassiveSolPhaseDurable.Value = 1.1d;
			actionCoefficientPartiels.PersonalizedPartialCoef.CoefficientsMEL.PressionPassiveSolPhaseProvisoire.Value = 1.1d;
			actionCoefficientPartiels.PersonalizedPartialCoef.Coefficients.PressionPassiveSolPhaseDurable.Value = 1.1d;
			actionCoefficientPartiels.PersonalizedPartialCoef.Coefficients.PressionPassiveSolPhaseProvisoire.Value = 1.1d;
		}

		/// <summary>
		/// Refused for the first raw phase, for accidental phases, for phases with any listed
		/// action type, and for phases with two or more children. Dynamic children count here.
		/// </summary>
		public bool CanSetDynamique => IndexInPhasageList != 0 && !IsAccidental && !Actions.Any(n => n.TypeAction == EnumActions.ActionHydraulique
										|| n.TypeAction == EnumActions.ExcavationEau
										|| n.TypeAction == EnumActions.Remblaiement
										|| n.TypeAction == EnumActions.PoseBlindage
										|| n.TypeAction == EnumActions.RehausseEcran
										|| n.TypeAction == EnumActions.PousseeButeeImposee)
									&& GetChildren().Count < 2;

		[System.Xml.Serialization.XmlIgnore]
		public bool EcranAncre
		{
			// Checks the support types in this order and stops at the first match. Each search
			// covers the actions from the initial phase up to this one, and the tie-back check
			// comes last.
			get
			{
				bool ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.Buton);
				if (!ret)
				{
					ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.AncrageLiaison);
				}
				if (!ret)
				{
					ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.Dalle);
				}
				if (!ret)
				{
					ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.AppuiSurfacique);
				}
				if (!ret)
				{
					ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.Lierne);
				}
				if (!ret)
				{
					ret = ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions.Encastrement);
				}
				if (!ret)
				{
					ret = CheckAncrageEcranWithTirant();
				}
				return ret;
			}
		}

		private bool ExisteActionDuTypeDansPhasage(KReaBusinessLibraryV6.Actions.EnumActions typeAction)
		{
			bool ret;
			// AncrageLiaison and Dalle are searched on the first-wall twin, so both walls of a
			// two-wall project give the same answer. A phase missing from the ordered list gets
			// false.
			if (typeAction == KReaBusinessLibraryV6.Actions.EnumActions.AncrageLiaison || typeAction == KReaBusinessLibraryV6.Actions.EnumActions.Dalle)
			{
				if (IndexInOrderedPhaseList >= 0)
				{
					Project project = ParentPhasage.ParentDonneesProjet.ParentProject;
					List<KReaBusinessLibraryV6.Actions.KReaAction> result = ActionHelper.GetActionsFromInitialPhaseToPhase(typeAction, project.GetSamePhaseOnWall(Project.EnumEcran.Ecran1, this), true, true);
					ret = result != null && result.Count != 0;
				}
				else
				{
					return false;
				}
			}
			else
			{
				List<KReaBusinessLibraryV6.Actions.KReaAction> result = ActionHelper.GetActionsFromInitialPhaseToPhase(typeAction, this, true, true);
				ret = result != null && result.Count != 0;
			}
			return ret;
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool CanSetEcranConsole => IndexInPhasageList != 0 && !EcranAncre;

		public bool Enveloppe
		{
			get => _enveloppe;
			set
			{
				if (_enveloppe != value)
				{
					_enveloppe = value;
					FireProjectUpdatedEvent();
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool CanSetEnveloppe => IndexInOrderedPhaseList > 1 && GetChildren().Count > 0;

		public string Commentaire
		{
			get => _commentaire;
			set
			{
				if (_commentaire != value)
				{
					_commentaire = value;
					FireProjectUpdatedEvent();
				}
			}
		}

		/// <summary>
		/// Order matters: automatic actions are inserted at index 0, and RemoveAllActionsBut keeps
		/// the earliest ones.
		/// </summary>
		public List<KReaBusinessLibraryV6.Actions.KReaAction> Actions { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public ErrorMessages ErrorMessages
		{
			// The list is rebuilt on every read. In a two-wall project the empty-phase error
			// appears only when both twins are empty. Each failing action adds one line per
			// message, prefixed with its localized name.
			get
			{
				ErrorMessages ret = new ErrorMessages();

				Project project = ParentPhasage.ParentDonneesProjet.ParentProject;
				if (project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
				{
					if (project.GetSamePhaseOnWall(Project.EnumEcran.Ecran1, this).IsEmptyOrWithOnlyStressLessAnchors() && project.GetSamePhaseOnWall(Project.EnumEcran.Ecran2, this).IsEmptyOrWithOnlyStressLessAnchors())
					{
						ret.Add(Project.Localizer["MainForm.ErrorPhaseIsEmptyOrWithOnlyStressLessAnchors", LocalizedGroup.Erreurs]);
					}
				}
				else
				{
					if (IsEmptyOrWithOnlyStressLessAnchors())
					{
						ret.Add(Project.Localizer["MainForm.ErrorPhaseIsEmptyOrWithOnlyStressLessAnchors", LocalizedGroup.Erreurs]);
					}
				}

				foreach (KReaBusinessLibraryV6.Actions.KReaAction action in Actions)
				{
					if (action.HasError)
					{
						foreach (string errorMsg in action.ErrorMessages)
						{
							ret.Add(string.Format("{0}: {1}", action.GetLocalizedActionName(), Project.Localizer[errorMsg, LocalizedGroup.Erreurs]));
						}
					}
				}

				Phasage phasage = ParentPhasage;
				// On wall 1 of a two-wall project, errors from the wall-2 twin's actions are added
				// too. This happens only while the ordered index is below the project's phase
				// count.
				if (phasage.ParentDonneesProjet == phasage.ParentDonneesProjet.ParentProject.DonneesProjet1 && phasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
				{
					if (phasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this) < phasage.ParentDonneesProjet.ParentProject.PhasesCount)
					{
						Phase phaseOnWall2 = phasage.ParentDonneesProjet.ParentProject.GetSamePhaseOnWall(Project.EnumEcran.Ecran2, this);
						foreach (KReaBusinessLibraryV6.Actions.KReaAction action in phaseOnWall2.Actions)
						{
							if (action.HasError)
							{
								foreach (string errorMsg in action.ErrorMessages)
								{
									ret.Add(string.Format("{0}: {1}", action.GetLocalizedActionName(), Project.Localizer[errorMsg, LocalizedGroup.Erreurs]));
								}
							}
						}
					}
				}
				return ret;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool HasError
		{
			// Each read rebuilds ErrorMessages, then also checks HasError on every action.
			get
			{
				if (ErrorMessages.HasError)
				{
					return true;
				}

				bool ret = false;
				foreach (KReaBusinessLibraryV6.Actions.KReaAction action in Actions)
				{
					if (action.HasError)
					{
						ret = true;
						break;
					}
				}
				return ret;
			}
		}

		public bool HasResults(bool eLU = false)
		{
			// Example: with eLU true but no ELU results in the project, only the ELS lines are
			// checked.
			if (eLU && ParentPhasage.ParentDonneesProjet.ParentProject.HasEluResults)
			{
				return ResultatsELS != null && ResultatsELS.LignesResultats.Count > 0 && ResultatsELU != null && ResultatsELU.LignesResultats.Count > 0;
			}
			else
			{
				return ResultatsELS != null && ResultatsELS.LignesResultats.Count > 0;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public ResultatsELS ResultatsELS { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public ResultatsELU ResultatsELU { get; set; }
		[System.Xml.Serialization.XmlIgnore]
		public Resultats3D Resultats3D { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public bool HideELS => (EstDynamique && !ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.CalculateSLSPhaseSeismic)
				   || (IsAccidental && !ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.CalculateSLSPhaseAccidental);

		/// <summary>
		/// Gives a new Guid and default values without touching any parent, so no event fires here.
		/// </summary>
		private Phase()
		{
			Identifiant = System.Guid.NewGuid();
			_nomPhaseSaisi = null;
			_naturePhase = EnumNaturePhase.Provisoire;
			_ecranConsole = false;
			_commentaire = string.Empty;
			Actions = new List<Actions.KReaAction>();
			_enveloppe = false;
			this.ResultatsELS = null;
			this.ResultatsELU = null;
		}

		public Phase(Phasage parentPhasage)
			: this()
		{
			// The parent is set first because EcranAncre reads it. Cantilever is turned on through
			// the field when nothing anchors the wall and the enclosure is not cylindrical, so no
			// automatic actions or event follow.
			ParentPhasage = parentPhasage;
			if (!EcranAncre && !ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique)
			{
				_ecranConsole = true;
			}
		}

		private bool IsEmptyOrWithOnlyStressLessAnchors()
		{
			// An active cantilever phase, or the first ordered phase, never counts as empty.
			if (CanSetEcranConsole && EcranConsole)
			{
				return false;
			}

			if (IndexInOrderedPhaseList == 0)
			{
				return false;
			}

			// An empty action list returns true. Any action that is not a zero-over-excavation
			// MEL/Kranz action and not an unchanged support ends the scan with false.
			bool skipConsole = false;
			foreach (Actions.KReaAction action in Actions)
			{
				bool cdt1 = action.TypeAction == EnumActions.OptionsKranz && ((Actions.ActionOptionKranz)action).SurExcavationGauche.Value == 0 && ((Actions.ActionOptionKranz)action).SurExcavationDroite.Value == 0;
				bool cdt2 = action.TypeAction == EnumActions.CoefficientMEL && ((Actions.ActionCoefficientMEL)action).SurExcavationGauche.Value == 0 && ((Actions.ActionCoefficientMEL)action).SurExcavationDroite.Value == 0;
				if (cdt1 || cdt2)
				{
					continue;
				}
				if (action.TypeAction == EnumActions.Seisme)
				{
					skipConsole = true;
					break;
				}
				if (action.TypeAction != EnumActions.Tirant && action.TypeAction != EnumActions.Buton
						&& action.TypeAction != EnumActions.AncrageLiaison && action.TypeAction != EnumActions.Dalle
						&& action.TypeAction != EnumActions.Encastrement && action.TypeAction != EnumActions.Lierne && action.TypeAction != EnumActions.AppuiSurfacique)
				{
					skipConsole = true;
					break;
				}

				// Every support type reaching here is cast to ActionDesactivable. Modifying or
				// deactivating a support makes the phase count as non-empty.
				if (((Actions.ActionDesactivable)action).TypeActivation == EnumActiverDesactiver.Modifier
					|| ((Actions.ActionDesactivable)action).TypeActivation == EnumActiverDesactiver.Desactiver)
				{
					skipConsole = true;
					break;
				}
				if (((Actions.ActionDesactivable)action).TypeActivation == EnumActiverDesactiver.Activer)
				{
					// An activated Tirant counts with any non-zero prestress. The other supports
					// also need their change flag. Example: an activated Buton with Precontrainte
					// 50 and ChangePrecontrainte true makes the phase non-empty, while
					// Precontrainte 0 leaves it empty.
					if (action.TypeAction == EnumActions.Tirant && ((Actions.ActionTirant)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionTirant)action).Precontrainte.Value != 0)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.Buton && ((Actions.ActionButon)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionButon)action).Precontrainte.Value != 0 && ((Actions.ActionButon)action).ChangePrecontrainte)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.AncrageLiaison && ((Actions.ActionAncrageLiaison)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionAncrageLiaison)action).Precontrainte.Value != 0 && ((Actions.ActionAncrageLiaison)action).ChangePrecontrainte)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.Dalle && ((Actions.ActionDalle)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionDalle)action).PrecontrainteSurfacique.Value != 0 && ((Actions.ActionDalle)action).ChangePrecontrainte)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.Encastrement && ((Actions.ActionEncastrement)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionEncastrement)action).MomentInitial.Value != 0 && ((Actions.ActionEncastrement)action).ChangeMinitial)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.Lierne && ((Actions.ActionLierne)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionLierne)action).Precontrainte.Value != 0 && ((Actions.ActionLierne)action).ChangePrecontrainte)
					{
						skipConsole = true;
						break;
					}
					if (action.TypeAction == EnumActions.AppuiSurfacique && ((Actions.ActionAppuiSurfacique)action).TypeActivation == EnumActiverDesactiver.Activer && ((Actions.ActionAppuiSurfacique)action).Precontrainte.Value != 0 && ((Actions.ActionAppuiSurfacique)action).ChangePrecontrainte)
					{
						skipConsole = true;
						break;
					}
				}
			}
			return !skipConsole;
		}

		public bool CheckIntegrity()
		{
			bool ret = true;
			// The setter is used so that clearing the flag also relinks child phases and updates
			// the automatic actions.
			if (EstDynamique && !CanSetDynamique)
			{
				EstDynamique = false;
			}

			if (ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
			{
				if (ParentPhasage.ParentDonneesProjet.ParentProject.GetSamePhaseOnWall(Project.EnumEcran.Ecran1, this).IsEmptyOrWithOnlyStressLessAnchors() && ParentPhasage.ParentDonneesProjet.ParentProject.GetSamePhaseOnWall(Project.EnumEcran.Ecran2, this).IsEmptyOrWithOnlyStressLessAnchors())
				{
					ret = false;
				}
			}
			else
			{
				if (IsEmptyOrWithOnlyStressLessAnchors())
				{
					ret = false;
				}
			}

			// Every action is checked, with no early exit, before the project-wide update runs.
			foreach (Actions.KReaAction action in Actions)
			{
				if (!action.CheckIntegrity())
				{
					ret = false;
				}
			}
			ParentPhasage.ParentDonneesProjet.ParentProject.UpdateProjectForIntegrity();

			return ret;
		}

		public bool CheckExistRemblaiExcavationOnBothSide()
		{
			List<KReaBusinessLibraryV6.Actions.KReaAction> remb = ActionHelper.GetListeDesActionsDuType(this, KReaBusinessLibraryV6.Actions.EnumActions.Remblaiement);
			List<KReaBusinessLibraryV6.Actions.KReaAction> eau = ActionHelper.GetListeDesActionsDuType(this, KReaBusinessLibraryV6.Actions.EnumActions.ExcavationEau);
			// Exactly two backfill/excavation actions pass without a side check. Otherwise at
			// least one is needed on each side. Example: three actions, two left and one right,
			// passes.
			if (remb.Count + eau.Count == 2)
			{
				return true;
			}

			bool hasGauc = ActionHelper.ExisteAction(this, KReaBusinessLibraryV6.Actions.EnumActions.Remblaiement, KReaBusinessLibraryV6.Actions.EnumCoteParoi.Gauche) || ActionHelper.ExisteAction(this, KReaBusinessLibraryV6.Actions.EnumActions.ExcavationEau, KReaBusinessLibraryV6.Actions.EnumCoteParoi.Gauche);
			bool hasDroi = ActionHelper.ExisteAction(this, KReaBusinessLibraryV6.Actions.EnumActions.Remblaiement, KReaBusinessLibraryV6.Actions.EnumCoteParoi.Droite) || ActionHelper.ExisteAction(this, KReaBusinessLibraryV6.Actions.EnumActions.ExcavationEau, KReaBusinessLibraryV6.Actions.EnumCoteParoi.Droite);

			return hasGauc && hasDroi;
		}

		public bool CheckAncrageEcranWithTirant()
		{
			// A tie-back from an earlier phase anchors the wall. One created in this phase counts
			// only with a valid, non-zero prestress. Failing both, any AncrageLiaison up to this
			// phase counts.
			List<KReaBusinessLibraryV6.Actions.KReaAction> tirants = ActionHelper.GetActionsFromInitialPhaseToPhase(KReaBusinessLibraryV6.Actions.EnumActions.Tirant, this, true, true);
			if (tirants == null || tirants.Count == 0)
			{
				return false;
			}

			foreach (KReaBusinessLibraryV6.Actions.ActionTirant action in tirants.Cast<KReaBusinessLibraryV6.Actions.ActionTirant>())
			{
				if (action.ParentPhase.IndexInOrderedPhaseList != IndexInOrderedPhaseList) // tirants que l'on n'a pas créé dans cette phase
				{
					return true;
				}
				else
				{
					if (!DataHelper.IsNullOrVoid(action.Precontrainte) && !action.Precontrainte.HasErrors && action.Precontrainte.Value != 0)
					{
						return true;
					}
				}
			}
			List<KReaBusinessLibraryV6.Actions.KReaAction> liaisons = ActionHelper.GetActionsFromInitialPhaseToPhase(KReaBusinessLibraryV6.Actions.EnumActions.AncrageLiaison, this, true, true);
			if (liaisons != null && liaisons.Count != 0)
			{
				return true;
			}
			return false;
		}

		public void UpdateActionsAutomatiques()
		{
			if (ParentPhasage == null)
			{
				return;
			}

			// These lists are taken before any removal, so later loops work on snapshots and not
			// on Actions itself.
			List<KReaBusinessLibraryV6.Actions.KReaAction> coefs = ActionHelper.GetListeDesActionsDuType(this, EnumActions.CoefficientMEL);
			List<KReaBusinessLibraryV6.Actions.KReaAction> opts = ActionHelper.GetListeDesActionsDuType(this, EnumActions.OptionsKranz);
			List<KReaBusinessLibraryV6.Actions.KReaAction> seisme = ActionHelper.GetListeDesActionsDuType(this, EnumActions.Seisme);
			// The first raw phase never keeps automatic actions.
			if (IndexInPhasageList == 0)
			{
				// la phase Initiale
				Actions.RemoveAll(n => n.TypeAction == EnumActions.CoefficientMEL);
				Actions.RemoveAll(n => n.TypeAction == EnumActions.OptionsKranz);
				Actions.RemoveAll(n => n.TypeAction == EnumActions.Seisme);
			}
			else
			{
				// Cantilever: any OptionsKranz actions become a single CoefficientMEL that keeps
				// the last removed action's over-excavation values. The else branch does the
				// reverse swap.
				if (CanSetEcranConsole && EcranConsole)
				{
					Data exG = null;
					Data exD = null;
					foreach (ActionOptionKranz item in opts.Cast<ActionOptionKranz>())
					{
						exG = new Data(item.SurExcavationGauche);
						exD = new Data(item.SurExcavationDroite);
						Actions.Remove(item);
					}

					if (coefs.Count == 0)
					{
						AddNewActionCoefficientMEL(exG, exD);
					}
					else
					{
						// Keeps the first CoefficientMEL, drops the extras and refreshes the kept
						// one.
						RemoveAllActionsBut(EnumActions.CoefficientMEL, 1);
						((ActionCoefficientMEL)coefs[0]).Update();
					}
				}
				else
				{
					// Forces the flag off when cantilever is no longer allowed. This setter calls
					// back into this method and fires an update, but only when the value changes;
					// that call then does the remaining work.
					if (EcranConsole)
					{
						EcranConsole = false;
						return;
					}
					Data exG = null;
					Data exD = null;
					foreach (ActionCoefficientMEL item in coefs.Cast<ActionCoefficientMEL>())
					{
						exG = new Data(item.SurExcavationGauche);
						exD = new Data(item.SurExcavationDroite);
						Actions.Remove(item);
					}

					if (opts.Count == 0)
					{
						AddNewActionOptionsKranz(exG, exD);
					}
					else
					{
						RemoveAllActionsBut(EnumActions.OptionsKranz, 1);
					}
				}

				// A dynamic phase keeps exactly one Seisme action; a non-dynamic phase keeps none.
				if (EstDynamique)
				{
					if (seisme.Count == 0)
					{
						AddNewActionSeisme();
						// A newly added Seisme action is validated at once.
						CheckIntegrity();
					}
					else
					{
						RemoveAllActionsBut(EnumActions.Seisme, 1);
						((ActionSeisme)seisme[0]).Update();
					}
				}
				else
				{
					RemoveAllActionsBut(EnumActions.Seisme, 0);
				}
			}
		}

		internal void InverseAction()
		{
			// Each action in the list is asked to invert itself.
			foreach (Actions.KReaAction action in Actions)
			{
				action.InverseAction();
			}
		}

		public void Transpose(double refValue)
		{
			// Each action in the list is asked to transpose itself with the same reference value.
			foreach (Actions.KReaAction action in Actions)
			{
				action.Transpose(refValue);
			}
		}

		/// <summary>
		/// Removes from the end of the helper's list, keeping its first nToKeepAtStart entries.
		/// Example: three Seisme actions with 1 kept removes the third, then the second. A negative
		/// count acts as 0.
		/// </summary>
		private void RemoveAllActionsBut(EnumActions typeAction, int nToKeepAtStart)
		{
			if (nToKeepAtStart < 0)
			{
				nToKeepAtStart = 0;
			}

			List<Actions.KReaAction> actions = ActionHelper.GetListeDesActionsDuType(this, typeAction, null);
			int j = actions.Count;
			while (j > nToKeepAtStart)
			{
				j--;
				Actions.Remove(actions[j]);
			}
		}

		/// <summary>
		/// Values are copied only when supplied, and the action goes to the front of the list.
		/// </summary>
		private void AddNewActionOptionsKranz(Data surExG, Data surExD)
		{
			ActionOptionKranz newAction = new ActionOptionKranz(this);
			if (surExG != null)
			{
				newAction.SurExcavationGauche.Value = surExG.Value;
			}
			if (surExD != null)
			{
				newAction.SurExcavationDroite.Value = surExD.Value;
			}
			Actions.Insert(0, newAction);
		}

		private void AddNewActionSeisme()
		{
			ActionSeisme newAction = new ActionSeisme(this);
			Actions.Insert(0, newAction);
		}

		private void AddNewActionCoefficientMEL(Data surExG, Data surExD)
		{
			// GlobalInit runs first so that the carried-over values replace the defaults.
			ActionCoefficientMEL newAction = new ActionCoefficientMEL(this);
			newAction.GlobalInit();
			if (surExG != null)
			{
				newAction.SurExcavationGauche.Value = surExG.Value;
			}
			if (surExD != null)
			{
				newAction.SurExcavationDroite.Value = surExD.Value;
			}
			Actions.Insert(0, newAction);
		}

		public Data GetNiveauNappe(Actions.EnumCoteParoi duCote)
		{
			// Uses the ordered index, not the raw one.
			return ParentPhasage.GetNiveauNappe(IndexInOrderedPhaseList, duCote);
		}

		private void FireProjectUpdatedEvent()
		{
			// Does nothing while the phase is not attached to a project.
			if (ParentPhasage != null && ParentPhasage.ParentDonneesProjet != null && ParentPhasage.ParentDonneesProjet.ParentProject != null)
			{
				ParentPhasage.ParentDonneesProjet.ParentProject.FireProjectUpdatedEvent();
			}
		}

		/// <summary>
		/// Returned root first. Example: chain Init &lt;- A &lt;- B gives [Init, A, B] for B. A
		/// wall-2 phase maps its wall-1 twin's chain back to wall 2. A wall-2 phase missing from
		/// the ordered list gets only itself when includeThisPhase is true.
		/// </summary>
		public List<Phase> GetAllParentPhases(bool includeThisPhase = true)
		{
			List<Phase> parents = new List<Phase>();
			if (ParentPhasage.ParentDonneesProjet == ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1)
			{
				parents = GetAllParentPhases(this);
			}
			else
			{
				if (ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this) > -1)
				{
					Phase ecran1 = ParentPhasage.ParentDonneesProjet.ParentProject.GetSamePhaseOnWall(Project.EnumEcran.Ecran1, this);
					List<Phase> tmp = GetAllParentPhases(ecran1);
					foreach (Phase a in tmp)
					{
						parents.Add(ParentPhasage.ParentDonneesProjet.ParentProject.GetSamePhaseOnWall(Project.EnumEcran.Ecran2, a));
					}
				}
			}

			if (includeThisPhase)
			{
				parents.Add(this);
			}

			return parents;
		}

		/// <summary>
		/// Inserts at index 0 while walking up, so the root comes first, and stops at the first
		/// phase with no previous phase.
		/// </summary>
		private List<Phase> GetAllParentPhases(Phase phase)
		{
			List<Phase> parents = new List<Phase>();

			Phase tmp = phase;
			while (tmp.PreviousPhase != null)
			{
				parents.Insert(0, tmp.PreviousPhase);
				tmp = tmp.PreviousPhase;
			}

			return parents;
		}

		/// <summary>
		/// Reading PreviousPhase on each phase may fill that phase's cached link and stored ID.
		/// </summary>
		public List<Phase> GetChildren(bool includeDynamic = true)
		{
			if (ParentPhasage == null)
			{
				return new List<Phase>();
			}
			else
			{
				if (includeDynamic)
				{
					return ParentPhasage.Phases.FindAll(p => p.PreviousPhase == this);
				}
				else
				{
					return ParentPhasage.Phases.FindAll(p => !p.EstDynamique && p.PreviousPhase == this);
				}
			}
		}
	}
}
