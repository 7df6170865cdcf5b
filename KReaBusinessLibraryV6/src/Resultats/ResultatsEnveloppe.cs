using data = KReaBusinessLibraryV6.ConvertibleData.Data;
using dataHelper = KReaBusinessLibraryV6.ConvertibleData.DataHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
	/// <summary>
	/// Représente un résultat regroupé/enveloppe (minimum maximum) sur un certain nombre de phases choisies par l'utilisateur
	/// par ex : la valeur de X qu'on trouve pour la phase 3 peut être la valeur min ou max de X regroupées depuis la phase 1 et la phase 3.
	/// C'est une reproduction des données brutes qui prennent en compte les facteurs de pondération et autres (les données du ResultatsPhase sont elles aussi régularisées)
	/// </summary>
	public class ResultatsEnveloppe
	{
		/// <summary>
		/// Set only by InitFromResultats through InitializeEnvelopePhaseList, so HideIfELS and
		/// GetEnveloppePhaseName need a prior InitFromResultats call.
		/// </summary>
		List<Phase> _phaseList;
		/// <summary>
		/// Subset of _phaseList for which the selected combination was requested, in the same order
		/// as the result lists built from it.
		/// </summary>
		List<Phase> _combinationPhaseList;
		List<ResultatsELS> _phasesELSResultList;
		List<ResultatsELU> _phasesELUResultList;
		List<Combinaison> _combinaisonList;

		public List<LigneResultatsEnveloppe> LignesResultatsEnveloppe { get; set; }

		/// <summary>
		/// 1ere phase incluse dans l'enveloppe.
		/// </summary>
		public Phase PhaseDebut { get; set; }
		/// <summary>
		/// derniere phase incluse dans l'enveloppe.
		/// </summary>
		public Phase PhaseFin { get; set; }

		public data GlobalValeurCaracteristiqueDeplacementMin { get; set; }
		public data GlobalValeurCaracteristiqueDeplacementMax { get; set; }
		public data GlobalValeurCaracteristiqueMomentFlechissantMin { get; set; }
		public data GlobalValeurCaracteristiqueMomentFlechissantMax { get; set; }
		public data GlobalValeurCaracteristiqueEffortTranchantMin { get; set; }
		public data GlobalValeurCaracteristiqueEffortTranchantMax { get; set; }
		public data GlobalValeurCalculMomentFlechissantMin { get; set; }
		public data GlobalValeurCalculMomentFlechissantMax { get; set; }
		public data GlobalValeurCalculEffortTranchantMin { get; set; }
		public data GlobalValeurCalculEffortTranchantMax { get; set; }

		/// <summary>
		/// Readonly and never reassigned, so it stays -999: the early return in InitFromResultats
		/// only fires for a negative indexCombination equal to -999, and GetEnveloppePhaseName
		/// always returns the names from _phaseList.
		/// </summary>
		private readonly int _currentIndexCombination = -999;

		public ResultatsEnveloppe()
		{
			InitializeFields();

			PhaseFin = null;
			PhaseDebut = null;
		}

		private void InitializeFields()
		{
			LignesResultatsEnveloppe = new List<LigneResultatsEnveloppe>();

			GlobalValeurCaracteristiqueDeplacementMin =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueDeplacementMin, "d", EnumDataType.PetiteDistance, false);
			GlobalValeurCaracteristiqueDeplacementMax =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueDeplacementMax, "d", EnumDataType.PetiteDistance, false);
			GlobalValeurCaracteristiqueMomentFlechissantMin =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueMomentFlechissantMin, "M,k", EnumDataType.Moment, true);
			GlobalValeurCaracteristiqueMomentFlechissantMax =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueMomentFlechissantMax, "M,k", EnumDataType.Moment, true);
			GlobalValeurCaracteristiqueEffortTranchantMin =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueEffortTranchantMin, "V,k", EnumDataType.Effort, true);
			GlobalValeurCaracteristiqueEffortTranchantMax =
				dataHelper.GetInitializedData(GlobalValeurCaracteristiqueEffortTranchantMax, "V,k", EnumDataType.Effort, true);
			GlobalValeurCalculMomentFlechissantMin =
				dataHelper.GetInitializedData(GlobalValeurCalculMomentFlechissantMin, "M,d", EnumDataType.Moment, true);
			GlobalValeurCalculMomentFlechissantMax =
				dataHelper.GetInitializedData(GlobalValeurCalculMomentFlechissantMax, "M,d", EnumDataType.Moment, true);
			GlobalValeurCalculEffortTranchantMin =
				dataHelper.GetInitializedData(GlobalValeurCalculEffortTranchantMin, "V,d", EnumDataType.Effort, true);
			GlobalValeurCalculEffortTranchantMax =
				dataHelper.GetInitializedData(GlobalValeurCalculEffortTranchantMax, "V,d", EnumDataType.Effort, true);

			_phasesELSResultList = new List<ResultatsELS>();
			_phasesELUResultList = new List<ResultatsELU>();
			_combinaisonList = new List<Combinaison>();
			_combinationPhaseList = new List<Phase>();
		}

		public ResultatsEnveloppe(Phase debut, Phase fin)
			: this()
		{
			PhaseDebut = debut;
			PhaseFin = fin;
		}

		/// <summary>
		/// True when every phase in the envelope hides ELS, and also when the list is empty.
		/// </summary>
		public bool HideIfELS => !_phaseList.Any(n => !n.HideELS);

		/// <summary>
		/// Methode appelée par ProjectLoader après la deserialization du projet
		/// </summary>
		public void UpdateReferencesAfterProjectLoad(Phasage phasage)
		{
			// The deserialized phases are copies, so they are swapped for the instances in the
			// loaded Phasage by identifier; otherwise the PreviousPhase walk would not end on
			// PhaseDebut.
			PhaseDebut = ActionHelper.GetPhaseInPhasageByGUID(phasage, PhaseDebut.Identifiant);
			PhaseFin = ActionHelper.GetPhaseInPhasageByGUID(phasage, PhaseFin.Identifiant);
		}

		#region public methods

		public List<string> GetEnveloppePhaseName()
		{
			// Always false while _currentIndexCombination keeps its initial value of -999.
			if (_currentIndexCombination > -1)
			{
				return _combinationPhaseList.Select(p => p.NomPhasePourOnglet).ToList();
			}
			else
			{
				return _phaseList.Select(p => p.NomPhasePourOnglet).ToList();
			}

		}

		public List<ResultatsELS> GetPhasesELSResultList()
		{
			// Shallow copies, so a caller can add or remove entries without changing the
			// envelope's own lists.
			return new List<ResultatsELS>(_phasesELSResultList);
		}

		public List<ResultatsELU> GetPhasesELUResultList()
		{
			return new List<ResultatsELU>(_phasesELUResultList);
		}

		public List<Combinaison> GetAvailableCombinations()
		{
			return new List<Combinaison>(_combinaisonList);
		}

		#endregion

		#region private methods
		/// <summary>
		/// Initialisation de la liste de phase de l'enveloppe à partir des informations sur la PhaseDebut et la PhaseFin
		/// </summary>
		private void InitializeEnvelopePhaseList()
		{
			var tmpList = new List<Phase>();
			// Walks backwards from PhaseFin through PreviousPhase until it reaches PhaseDebut by
			// reference, inserting at the front to keep chronological order. PhaseDebut must
			// precede PhaseFin in the chain, otherwise the walk hits null and throws.
			for (var n = PhaseFin; n != PhaseDebut; n = n.PreviousPhase)
			{
				// phasedebut est le premier seulement si ce sont des phases consecutives
				tmpList.Insert(0, n);
			}

			// PhaseDebut stops the loop, so it is added here. When PhaseDebut equals PhaseFin, the
			// list holds that single phase.
			tmpList.Insert(0, PhaseDebut);
			_phaseList = tmpList;
		}

		private void InitializeCombinationList(Project project)
		{

			var tmpList = new List<Combinaison>();
			if (project.ProjectOptions.CombinaisonsDeCharges.IsEnabled)
			{
				//On exclue la phase 0 de la liste
				foreach (var phase in _phaseList.Where(n => n.IndexInOrderedPhaseList > 0))
				{
					tmpList.AddRange(project.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList));
				}
				// The same combination can be requested for several phases, so duplicates are
				// removed and the rest sorted by Numero. The index the caller passes refers to
				// this order.
				tmpList = tmpList.Distinct().OrderBy(comb => comb.Numero).ToList();

			}

			_combinaisonList = tmpList;

		}

		#endregion

		/// <summary>
		/// Initialise les résultats depuis un Resultats pour les metre à jour apres un calcul
		/// </summary>
		/// <param name="project"></param>
		/// <param name="typeResultat"></param>
		/// <param name="indexCombination">valeurs entieres negatives si aucune combinaison ne doit etre choisie</param>
		/// <param name="selectedWall"></param>
		public void InitFromResultats(Project project, EnumTypeVerification typeResultat, int indexCombination, ICombinaisonsDecoder decoder = null, Project.EnumEcran selectedWall = Project.EnumEcran.Ecran1)
		{

			// Short-circuit that only fires for ELS, Ecran1 and indexCombination equal to -999,
			// since the stored index never changes.
			if ((typeResultat == EnumTypeVerification.ELS) && (_currentIndexCombination == indexCombination) && (selectedWall == Project.EnumEcran.Ecran1))
			{
				return;
			}

			//RAZ de toutes les variables.
			InitializeFields();
			
			//Récupération de la liste des phases comprises entre la phase debut et la phase fin de l'enveloppe
			InitializeEnvelopePhaseList();
			//Récupération de la liste des combinaisons choisies pour chacune des phases comprises entre
			//la phase debut et la phase fin de l'enveloppe
			InitializeCombinationList(project);

			// Only the upper bound is checked, because negative values mean no combination. With 3
			// combinations, index 3 throws and -1 falls back to the plain phase results.
			if (indexCombination > _combinaisonList.Count - 1)
			{
				throw new Exception("Selection d'une combinaison qui n'existe pas pour cette enveloppe");
			}
			
			//Récupération du résultat ELS pour chacune des phases comprises entre la phase debut et la phase fin de l'enveloppe
			InitializeResultList(project, typeResultat, indexCombination, decoder, selectedWall);

			//Récupération de la liste des niveaux de la première phase à partir du résultat pour itérer sur cette liste de niveaux

			var niveaux = (typeResultat == EnumTypeVerification.ELS
					   ? (_phasesELSResultList.Count > 0 ? _phasesELSResultList[0].LignesResultats.Select(n => n.Niveau).ToList() : new List<data>())
					   : (_phasesELUResultList.Count > 0 ? _phasesELUResultList[0].LignesResultats.Select(n => n.Niveau).ToList() : new List<data>()));

			// NaN never compares equal to anything, so the first level is always processed. After
			// that, a level repeated consecutively (for example, both sides of a discontinuity)
			// yields only one envelope line.
			double niveauPrecedent = double.NaN;

			// The initialized data may carry NaN. Starting at 0 means the global min never rises
			// above 0 and the global max never drops below 0.
			if (niveaux.Count > 0)
			{
				GlobalValeurCaracteristiqueDeplacementMin.Value = 0;
				GlobalValeurCaracteristiqueDeplacementMax.Value = 0;
				GlobalValeurCaracteristiqueMomentFlechissantMin.Value = 0;
				GlobalValeurCaracteristiqueMomentFlechissantMax.Value = 0;
				GlobalValeurCaracteristiqueEffortTranchantMin.Value = 0;
				GlobalValeurCaracteristiqueEffortTranchantMax.Value = 0;
				GlobalValeurCalculMomentFlechissantMin.Value = 0;
				GlobalValeurCalculMomentFlechissantMax.Value = 0;
				GlobalValeurCalculEffortTranchantMin.Value = 0;
				GlobalValeurCalculEffortTranchantMax.Value = 0;
			}

			/* POUR CHAQUE NIVEAU DE LA PREMIERE PHASE, ON VA ITERER SUR CHAQUE PHASE COMPRISE ENTRE LA PREMIERE ET LA DERNIERE
			 * POUR ENSUITE TROUVER LES VALEURS MIN ET MAX DE CHACUNE DE CES PHASES. ON FAIT LA COMPARAISON ET ON AJOUTE LES 
			 * LES RESULTATS ENVELOPPE SUR LE MEME NIVEAU.
			 * 
			 * ON A DONC :
			 * UNE BOUCLE SUR NIVEAU
			 * UNE BOUCLE SUR PHASE (POUR TROUVER LA VALEUR MIN ET MAX)
			 * UNE BOUCLE SUR LIGNE RESULTATS. Si une phase n'a aucune ligne résultat
			 * au niveau en cours, ce niveau ne fait pas parti des niveaux possibles pour l'enveloppe.
			 */

			foreach (var niveau in niveaux)
			{
				double niveauCourant = niveau.Value;

				//Si le niveau est différent du niveau de la ligne de résultat précédent, on crée un nouveau résultat synthèse dans la liste LignesResultats
				if (niveauPrecedent != niveauCourant)
				{
					data deplacementMin = new data(GlobalValeurCaracteristiqueDeplacementMin);
					data deplacementMax = new data(GlobalValeurCaracteristiqueDeplacementMax);
					data momentFlechissantMin = new data(GlobalValeurCaracteristiqueMomentFlechissantMin);
					data momentFlechissantMax = new data(GlobalValeurCaracteristiqueMomentFlechissantMax);
					data effortTranchantMin = new data(GlobalValeurCaracteristiqueEffortTranchantMin);
					data effortTranchantMax = new data(GlobalValeurCaracteristiqueEffortTranchantMax);

					data momentFlechissantElsMinCalculMin = new data(GlobalValeurCalculMomentFlechissantMin);
					data momentFlechissantElsMinCalculMax = new data(GlobalValeurCalculMomentFlechissantMax);
					data effortTranchantElsMinCalculMin = new data(GlobalValeurCalculEffortTranchantMin);
					data effortTranchantElsMinCalculMax = new data(GlobalValeurCalculEffortTranchantMax);

					// Per-level extrema also start at 0, so a level whose values are all positive
					// gets a min of 0, not its smallest value.
					deplacementMin.Value = 0;
					deplacementMax.Value = 0;
					momentFlechissantMin.Value = 0;
					momentFlechissantMax.Value = 0;
					effortTranchantMin.Value = 0;
					effortTranchantMax.Value = 0;

					momentFlechissantElsMinCalculMin.Value = 0;
					momentFlechissantElsMinCalculMax.Value = 0;
					effortTranchantElsMinCalculMin.Value = 0;
					effortTranchantElsMinCalculMax.Value = 0;

					var ligneResultats = new List<LigneResultatsELS>();

					bool ligneResultatValide = true;

					// Must match the list InitializeResultList used, so that index i reaches the
					// result of the same phase. With a combination, phase 0 is kept only if the
					// combination was requested for it.
					var listePhases = (indexCombination > -1) ? _combinationPhaseList : _phaseList.Where(n => n.IndexInOrderedPhaseList > 0).ToList();

					for (int i = 0; i < listePhases.Count; i++)
					{
						//NOTE IMPORTANTE : la liste des phases inclut toujours la phase de modélisation
						//Dans le cas présent des résultats des enveloppes, on ne doit pas en tenir
						//compte. Pour cette raison, les listes de résultats ne contiennent que les phases
						//dont la propriété IndexInOrderedPhaseList est différente de 0
						int countAdded = ligneResultats.Count;
						if (typeResultat == EnumTypeVerification.ELS)
						{
							ligneResultats.AddRange(_phasesELSResultList[i].GetAllLigneResultatAtZ(niveau));
						}
						else
						{
							ligneResultats.AddRange(_phasesELUResultList[i].GetAllLigneResultatAtZ(niveau));
						}

						// A phase with no line at this level invalidates the level for the whole
						// envelope, so every reported level exists in every phase.
						if (ligneResultats.Count == countAdded)
						{
							ligneResultatValide = false; //La phase traitée a 0 lignes résultat au niveau encours.
						}
					}

                    if (ligneResultatValide == true)
					{
						foreach (var r in ligneResultats)
						{
							// Any null line returned for the level likewise drops the level,
							// instead of failing later in GetDataColonne.
							if (r == null)
							{
								ligneResultatValide = false;
								break;
							}
						}
					}
					
					if (ligneResultatValide)
					{
						foreach (var ligne in ligneResultats)
						{
							// Locals are reassigned to the winning Data instance, which may be the
							// phase's own cell. They are copied with CopyFrom below so the
							// envelope never shares those instances.
							deplacementMin = GetDataMinOrMax(deplacementMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.Deplacement), true);
							deplacementMax = GetDataMinOrMax(deplacementMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.Deplacement), false);
							momentFlechissantMin = GetDataMinOrMax(momentFlechissantMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissant), true);
							momentFlechissantMax = GetDataMinOrMax(momentFlechissantMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissant), false);
							effortTranchantMin = GetDataMinOrMax(effortTranchantMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueEffortTranchant), true);
							effortTranchantMax = GetDataMinOrMax(effortTranchantMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueEffortTranchant), false);


							//Seulement en présence d'un résultat ELU, on ajoute à la liste des valeurs de la ligne résultat enveloppe
							if (ligne is LigneResultatsELU)
							{
								// Guards against NaN, since Math.Min and Math.Max propagate NaN
								// and every later comparison would then return NaN.
								if (double.IsNaN(momentFlechissantElsMinCalculMin.Value))
								{
									momentFlechissantElsMinCalculMin.Value = 0;
								}
								if (double.IsNaN(momentFlechissantElsMinCalculMax.Value))
								{
									momentFlechissantElsMinCalculMax.Value = 0;
								}
								if (double.IsNaN(effortTranchantElsMinCalculMin.Value))
								{
									effortTranchantElsMinCalculMin.Value = 0;
								}
								if (double.IsNaN(effortTranchantElsMinCalculMax.Value))
								{
									effortTranchantElsMinCalculMax.Value = 0;
								}

								momentFlechissantElsMinCalculMin = GetDataMinOrMax(momentFlechissantElsMinCalculMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCalculMomentFlechissant), true);
								momentFlechissantElsMinCalculMax = GetDataMinOrMax(momentFlechissantElsMinCalculMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCalculMomentFlechissant), false);
								effortTranchantElsMinCalculMin = GetDataMinOrMax(effortTranchantElsMinCalculMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCalculEffortTranchant), true);
								effortTranchantElsMinCalculMax = GetDataMinOrMax(effortTranchantElsMinCalculMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.ValeurCalculEffortTranchant), false);


								// The MISS/MEL columns are folded into the same design extrema as
								// the design moment and shear, so each envelope value covers both
								// kinds of design output.
								momentFlechissantElsMinCalculMin = GetDataMinOrMax(momentFlechissantElsMinCalculMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.MMissMEL), true);
								momentFlechissantElsMinCalculMax = GetDataMinOrMax(momentFlechissantElsMinCalculMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.MMissMEL), false);
								effortTranchantElsMinCalculMin = GetDataMinOrMax(effortTranchantElsMinCalculMin, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.VMissMEL), true);
								effortTranchantElsMinCalculMax = GetDataMinOrMax(effortTranchantElsMinCalculMax, ligne.GetDataColonne(LigneResultatsELS.EnumColonnesResultats.VMissMEL), false);
							}
						}

						var ligneEnveloppe = new LigneResultatsEnveloppe();

						ligneEnveloppe.Niveau.Value = niveau.Value;

						ligneEnveloppe.ValeurCaracteristiqueDeplacementMin.CopyFrom(deplacementMin);
						ligneEnveloppe.ValeurCaracteristiqueDeplacementMax.CopyFrom(deplacementMax);
						ligneEnveloppe.ValeurCaracteristiqueMomentFlechissantMin.CopyFrom(momentFlechissantMin);
						ligneEnveloppe.ValeurCaracteristiqueMomentFlechissantMax.CopyFrom(momentFlechissantMax);
						ligneEnveloppe.ValeurCaracteristiqueEffortTranchantMin.CopyFrom(effortTranchantMin);
						ligneEnveloppe.ValeurCaracteristiqueEffortTranchantMax.CopyFrom(effortTranchantMax);

						ligneEnveloppe.ValeurCalculMomentFlechissantMin.CopyFrom(momentFlechissantElsMinCalculMin);
						ligneEnveloppe.ValeurCalculMomentFlechissantMax.CopyFrom(momentFlechissantElsMinCalculMax);
						ligneEnveloppe.ValeurCalculEffortTranchantMin.CopyFrom(effortTranchantElsMinCalculMin);
						ligneEnveloppe.ValeurCalculEffortTranchantMax.CopyFrom(effortTranchantElsMinCalculMax);

						LignesResultatsEnveloppe.Add(ligneEnveloppe);

						// Global extrema are reduced from the per-level values only after those
						// values are final for this level.
						GlobalValeurCaracteristiqueDeplacementMin = GetDataMinOrMax(GlobalValeurCaracteristiqueDeplacementMin, deplacementMin, true);
						GlobalValeurCaracteristiqueDeplacementMax = GetDataMinOrMax(GlobalValeurCaracteristiqueDeplacementMax, deplacementMax, false);
						GlobalValeurCaracteristiqueMomentFlechissantMin = GetDataMinOrMax(GlobalValeurCaracteristiqueMomentFlechissantMin, momentFlechissantMin, true);
						GlobalValeurCaracteristiqueMomentFlechissantMax = GetDataMinOrMax(GlobalValeurCaracteristiqueMomentFlechissantMax, momentFlechissantMax, false);
						GlobalValeurCaracteristiqueEffortTranchantMin = GetDataMinOrMax(GlobalValeurCaracteristiqueEffortTranchantMin, effortTranchantMin, true);
						GlobalValeurCaracteristiqueEffortTranchantMax = GetDataMinOrMax(GlobalValeurCaracteristiqueEffortTranchantMax, effortTranchantMax, false);

						GlobalValeurCalculMomentFlechissantMin = GetDataMinOrMax(GlobalValeurCalculMomentFlechissantMin, momentFlechissantElsMinCalculMin, true);
						GlobalValeurCalculMomentFlechissantMax = GetDataMinOrMax(GlobalValeurCalculMomentFlechissantMax, momentFlechissantElsMinCalculMax, false);
						GlobalValeurCalculEffortTranchantMin = GetDataMinOrMax(GlobalValeurCalculEffortTranchantMin, effortTranchantElsMinCalculMin, true);
						GlobalValeurCalculEffortTranchantMax = GetDataMinOrMax(GlobalValeurCalculEffortTranchantMax, effortTranchantElsMinCalculMax, false);
					}
					// Updated only inside the branch, so it always holds the last level actually
					// processed.
					niveauPrecedent = niveauCourant;
				}
			}
			// Levels where every column stays at its starting 0 carry no information and are
			// dropped. A genuinely all-zero level, such as a free wall head, is dropped as well.
			LignesResultatsEnveloppe.RemoveAll(n =>
														n.ValeurCaracteristiqueEffortTranchantMax.Value == 0 &&
														n.ValeurCaracteristiqueEffortTranchantMin.Value == 0 &&
														n.ValeurCaracteristiqueMomentFlechissantMax.Value == 0 &&
														n.ValeurCaracteristiqueMomentFlechissantMin.Value == 0 &&
														n.ValeurCaracteristiqueDeplacementMax.Value == 0 &&
														n.ValeurCaracteristiqueDeplacementMin.Value == 0 &&
														n.ValeurCalculEffortTranchantMax.Value == 0 &&
														n.ValeurCalculEffortTranchantMin.Value == 0 &&
														n.ValeurCalculMomentFlechissantMax.Value == 0 &&
														n.ValeurCalculMomentFlechissantMin.Value == 0);
		}

		private void InitializeResultList(Project project, EnumTypeVerification typeResultat, int indexCombination, ICombinaisonsDecoder combinaisonDecoder, Project.EnumEcran selectedWall)
		{
			//Aucune combinaison disponible et/ou choisie par l'utilisateur
			if ((!project.ProjectOptions.CombinaisonsDeCharges.IsEnabled || indexCombination < 0))
			{
				// Without a combination, phase 0 (modelling) is excluded, which is why the
				// caller's phase loop assumes the results line up by index.
				_phasesELSResultList = (typeResultat == EnumTypeVerification.ELS) ?
											_phaseList.Where(n => n.IndexInOrderedPhaseList > 0).Select(o => o.ResultatsELS).ToList() :
																													new List<ResultatsELS>();

				_phasesELUResultList = (typeResultat == EnumTypeVerification.ELU) ?
											_phaseList.Where(n => n.IndexInOrderedPhaseList > 0).Select(o => o.ResultatsELU).ToList() :
																													new List<ResultatsELU>();
				return;
			}

			//Combinaison choisies par l'utilisateur
			_phasesELSResultList.Clear();
			_phasesELSResultList.Clear();
			var tabCombinaisons = project.ProjectOptions.CombinaisonsDeCharges;
			// indexCombination has already been checked as at most Count - 1 by the caller and is
			// non-negative on this path.
			var currentCombination = _combinaisonList[indexCombination];

			_combinationPhaseList.Clear();
			foreach (var phase in _phaseList)
			{
				// The index of the combination within that phase's requested list is also the
				// index into that phase's decoded ResultatsELS and ResultatsELU arrays, so both
				// lists must share the same order.
				var index = tabCombinaisons.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList).FindIndex(i => i.Numero == currentCombination.Numero);
				if (index != -1)
				{
					//La combinaison actuelle a été demandée pour cette phase, on la récupère !
					_combinationPhaseList.Add(phase);
					var resultsForPhase = combinaisonDecoder.GetResultatsCombinaisonsForPhase(phase);
					// Any value other than Ecran1 selects the second wall's results.
					var resultsForPhaseWall = (selectedWall == Project.EnumEcran.Ecran1) ? resultsForPhase.ResultatEcran1 : resultsForPhase.ResultatEcran2;
					if (typeResultat == EnumTypeVerification.ELS)
					{
						_phasesELSResultList.Add(resultsForPhaseWall.ResultatsELS[index]);
					}
					else
					{
						_phasesELUResultList.Add(resultsForPhaseWall.ResultatsELU[index]);
					}
				}
			}
		}

		#region Gestion des charts

		public double[][] GetDataDictionaryForchart(LigneResultatsEnveloppe.EnumColonnesResultats dataToReturn)
		{
			// Each row is a pair of level and value for the chart control. An empty envelope gives
			// an empty array.
			var toReturn = new double[LignesResultatsEnveloppe.Count][];
			int i = 0;
			foreach (var ligne in LignesResultatsEnveloppe)
			{
				toReturn[i] = new double[2];
				toReturn[i][0] = ligne.Niveau.ValueForChartControl;
				toReturn[i][1] = ligne.GetDataColonne(dataToReturn).ValueForChartControl;
				i++;
			}
			return toReturn;
		}

		#endregion
		/// <summary>
		/// Ties return value1, so an accumulator keeps its own instance. If either value is NaN,
		/// the comparisons fail and value2 is returned.
		/// </summary>
		private data GetDataMinOrMax(data value1, data value2, bool isMinValue = false)
		{
			if (isMinValue)
			{
				if (Math.Min(value1.Value, value2.Value) == value1.Value)
				{
					return value1;
				}
				return value2;

			}
			if (Math.Max(value1.Value, value2.Value) == value1.Value)
			{
				return value1;
			}
			return value2;
		}

	}
}
