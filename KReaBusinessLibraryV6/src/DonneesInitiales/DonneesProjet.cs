/*
 * Holds one wall's project data: the initial soil layers, the phasing, the wall properties and the
 * initial water-table level. From these it derives the soil geometry, the water level and the
 * result summaries at any phase. Most queries take a phase and all of its parent phases, then
 * replay soil redefinitions, backfills and excavations in order on top of the initial layers. The
 * soil list is sorted by top level and numbered from 1 whenever it is replaced, appended to or
 * checked. Back-references to this object are written by the property setters and, after loading,
 * by UpdateReferencesAfterProjectLoad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Meshers;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Resultats.Resultats3D;
using KReaBusinessLibraryV6.Serialization;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    ///     Contient les d√©finitions des h√©terog√©n√©it√©s du mod√®le, ainsi que les donn√©es du phasage.
    /// </summary>
    public class DonneesProjet : IEventSource<DonneesProjet>, ITransposable
    {
        #region Priv√©es

        /// <summary>
        /// Initial soil layers. The setter and AddSoil re-sort and renumber this list, while
        /// InsertCouchesSol and RemoveSoil only renumber it, so its order follows the comparer only
        /// after a sorting path has run.
        /// </summary>
        private List<Soil> _couchesSol;
        /// <summary>
        /// Written only through the Phasage setter, which also points the phasing back at this
        /// object.
        /// </summary>
        private Phasage _phasage;
        /// <summary>
        /// Written only through the ProprietesEcran setter, which also points the wall properties
        /// back at this object.
        /// </summary>
        private ProprietesEcran _proprietesEcran;

        #endregion

        #region Publiques

        /// <summary>
        ///     La ref√©rence de Project auquel les donn√©es projet est attach√©e.
        /// </summary>
        [XmlIgnore]
        public Project ParentProject { get; set; }

        /// <summary>
        /// The setter stores the value and writes this object into its ParentDonneesProjet, so a
        /// null value cannot be assigned without an exception. Assigning the same object to two
        /// DonneesProjet leaves it pointing at the last one.
        /// </summary>
        public ProprietesEcran ProprietesEcran
        {
            get => _proprietesEcran;
            set
            {
                _proprietesEcran = value;
                _proprietesEcran.ParentDonneesProjet = this;
            }
        }

        /// <summary>
        /// Appends the soil, then re-sorts the whole list by top level and renumbers it. The new
        /// soil therefore lands at its level position, not at the end, and any Numero may shift.
        /// For example, a soil that sorts between layers 1 and 2 becomes number 2, and the old
        /// number 2 becomes 3.
        /// </summary>
        public void AddSoil(Soil soil)
        {
            _couchesSol.Add(soil);
            SortSoilAndCalculateIndexes();
        }

        /// <summary>
        /// Sorting uses Soil.CompareSoilDataByNiveauToit with ParentProject, so the order depends
        /// on the project as it stands at the time of the call. List.Sort is not stable, so soils
        /// that compare equal may change places between calls. Renumbering always follows, keeping
        /// Numero equal to position plus one.
        /// </summary>
        private void SortSoilAndCalculateIndexes()
        {
            _couchesSol.Sort((a, b) => Soil.CompareSoilDataByNiveauToit(ParentProject, a, b));

            CalculateSoilIndexes();
        }

        private void CalculateSoilIndexes()
        {
            // Numero is 1-based: the first layer in list order gets 1 and the n-th gets n. An
            // empty list leaves nothing to number.
            var index = 1;
            foreach (var soil in _couchesSol)
            {
                soil.Numero = index;
                index++;
            }
        }

        /// <summary>
        ///     Un tableau de sol par ordre d√©croissant de cote du toit du sol.
        /// </summary>
        public List<Soil> CouchesSol
        {
            get => _couchesSol;
            // Replacing the list sorts the given list object in place and renumbers its soils, so
            // the caller's own list is reordered too.
            set
            {
                _couchesSol = value;
                SortSoilAndCalculateIndexes();
            }
        }

        /// <summary>
        ///     Le phasage de l'ouvrage (phase initiales et ses actions).
        /// </summary>
        public Phasage Phasage
        {
            get => _phasage;
            // The setter writes this object into the phasing's ParentDonneesProjet. Queries that
            // go from a phase back up to the project, such as the level comparisons in
            // GetGeometrieSol through atPhase.ParentPhasage.ParentDonneesProjet, reach this
            // instance through that link.
            set
            {
                _phasage = value;
                _phasage.ParentDonneesProjet = this;
            }
        }

        /// <summary>
        ///     Donn√©e de la cote du niveau de la nappe √† t=t0.
        /// </summary>
        public Data NiveauPhreatique { get; set; }

        /// <summary>
        /// Computed on each read and not serialized. It walks the phases in branch-hierarchy order
        /// and returns true at the first phase whose ELU results are of the MISS kind and hold a
        /// Kranz check with at least one line. MEL results, missing results and empty Kranz lists
        /// all count as absent, so a project without such a phase yields false.
        /// </summary>
        [XmlIgnore]
        public bool HasKranzResult
        {
            get
            {
                foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    if (phase.ResultatsELU is ResultatsELUMISS resultatsMiss)
                    {
                        if (resultatsMiss.VerifBilanKranz != null &&
                            resultatsMiss.VerifBilanKranz.LignesVerifBilanKranz.Count > 0)
                            return true;
                    }
                }

                return false;
            }
        }

        #endregion

        /// <summary>
        ///     Constructeur avec initialisation des membres.
        /// </summary>
        private DonneesProjet()
        {
            // Phasage and ProprietesEcran go through their setters so their back-references point
            // here. The soil list is assigned to the field directly, so no sort runs before
            // ParentProject exists. The water level starts as a new Data named "zw" of elevation
            // type, with no value passed.
            Phasage = new Phasage(this);
            ProprietesEcran = new ProprietesEcran();
            _couchesSol = new List<Soil>();
            NiveauPhreatique = new Data("zw", EnumDataType.DistanceCote);
        }

        /// <summary>
        /// Delegates to the phasing; the soil list and the water level are not touched here.
        /// </summary>
        internal void InverseActions()
        {
            Phasage.InverseAction();
        }

        /// <summary>
        ///     Transposition totale de l'objet DonneesProjet et ses enfants de ref a zero
        /// </summary>
        /// <param name="refValue"></param>
        public void Transpose(double refValue)
        {
            // Every level-bearing part is shifted with the same refValue: the water table, the
            // phasing, the wall properties and each initial soil. The soil list is not re-sorted
            // or renumbered afterwards.
            ExtensionMethods.Transpose(NiveauPhreatique, refValue);
            Phasage.Transpose(refValue);
            ProprietesEcran.Transpose(refValue);

            foreach (var sol in CouchesSol)
            {
                sol.Transpose(refValue);
            }
        }

        /// <summary>
        ///     Constructeur avec passage de ref vers le project.
        /// </summary>
        /// <param name="project"></param>
        public DonneesProjet(Project project) : this()
        {
            // ParentProject is set only after the private constructor has built the children, so
            // nothing in that constructor can use the project.
            ParentProject = project;
        }

        /// <summary>
        ///     Initialise les proprietes source.
        /// </summary>
        public void InitSource()
        {
            // Delegates to the phasing; the soils and the water level are left as they are.
            Phasage.InitSource();
        }

        /// <summary>
        ///     V√©rifie si les d√©finitions hydrologiques et des sols et remblais sont les m√™mes √† gauche et √† droite.
        /// </summary>
        /// <returns></returns>
        public bool CheckSoilPhaseInitial()
        {
            // With no phases the check passes. Otherwise it compares the ground level in the
            // initial phase on the left and on the right. Each level is the top of the uppermost
            // layer from GetGeometrieSol, computed with slopes at their base and with erroneous
            // actions included. The doubles are compared exactly, so 12.0 and 12.0000001 differ.
            // If neither side has any layer, both values stay as created and are compared as such.
            var result = true;

            if (ParentProject.PhasesCount > 0)
            {
                var coteData = GetNiveauSolDroitEcran(EnumCoteParoi.Gauche, Phasage.InitialPhase);
                var coteData2 = GetNiveauSolDroitEcran(EnumCoteParoi.Droite, Phasage.InitialPhase);
                result = coteData.Value == coteData2.Value;
            }

            return result;
        }

        /// <summary>
        ///     V√©rifie si les d√©finitions hydrologiques et des sols et remblais sont les m√™mes √† gauche et √† droite.
        /// </summary>
        /// <returns></returns>
        public bool CheckWaterPhaseInitial()
        {
            // Looks at the last hydraulic action of each side in ordered phase 0. Actions whose
            // side is GaucheEtDroite match neither lookup, because GetLastActionDutype compares
            // sides for equality. No action on either side passes. Actions on both sides pass only
            // when IsIdenticalTo holds. An action on one side only fails.
            var result = true;

            var actionLeft = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique,
                                                                    EnumCoteParoi.Gauche, 0);
            var actionRight = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique,
                                                                     EnumCoteParoi.Droite, 0);

            if (actionRight == null && actionLeft == null)
                return true;

            if (actionRight != null && actionLeft != null)
                return actionRight.IsIdenticalTo(actionLeft);

            result = false;
            return result;
        }


        /// <summary>
        /// Restores links between loaded objects: each phase gets its phasing, and each action,
        /// including each sub-action of a multiple action, gets its phase. Phases are handled in
        /// stored order. A phase's own links are written before the soil lookup for that phase
        /// runs, so GetListeSols can walk from it through its parents. Each phase's result objects
        /// and the envelope results are then relinked against the same phasing.
        /// </summary>
        public void UpdateReferencesAfterProjectLoad()
        {
            foreach (var phase in _phasage.Phases)
            {
                phase.ParentPhasage = _phasage;

                foreach (var kreaAction in phase.Actions)
                {
                    kreaAction.ParentPhase = phase;

                    if (kreaAction is IKReaActionMultiple provider)
                    {
                        foreach (var action in provider.GetActions())
                        {
                            action.ParentPhase = phase;
                        }
                    }

                    // A soil redefinition's SolAModifier is replaced by the soil with the same
                    // Identifiant from this side's soil list at the phase, computed without
                    // redefinitions. The action then refers to the object the lists hold rather
                    // than an equal copy. If several soils share the identifier, the last match in
                    // list order wins. With no match, the loaded object is kept.
                    if (kreaAction is ActionRedefinitionCouchesSols redefinitionCouchesSols &&
                        redefinitionCouchesSols.SolAModifier != null)
                    {
                        foreach (var soil in GetListeSols(kreaAction.CoteApplication,
                                                          phase, inclureRedefinitions: false))
                        {
                            if (soil.Identifiant == redefinitionCouchesSols.SolAModifier.Identifiant)
                            {
                                redefinitionCouchesSols.SolAModifier = soil;
                            }
                        }
                    }
                }

                // ELS and ELU results are relinked only when present; a phase without results is
                // left as it is.
                if (phase.ResultatsELS != null)
                {
                    phase.ResultatsELS.UpdateReferencesAfterProjectLoad(Phasage);
                }

                if (phase.ResultatsELU != null)
                {
                    phase.ResultatsELU.UpdateReferencesAfterProjectLoad(Phasage);
                }
            }

            // Each envelope list is checked for null before its entries are relinked against the
            // phasing.
            if (_phasage.ResultatsEnveloppesELS != null)
            {
                foreach (var resultEnveloppe in _phasage.ResultatsEnveloppesELS)
                {
                    resultEnveloppe.UpdateReferencesAfterProjectLoad(Phasage);
                }
            }

            if (_phasage.ResultatsEnveloppesELU != null)
            {
                foreach (var resultEnveloppe in _phasage.ResultatsEnveloppesELU)
                {
                    resultEnveloppe.UpdateReferencesAfterProjectLoad(Phasage);
                }
            }
        }

        /// <summary>
        ///     Copie des couches de sols depuis un autre donnees projet.
        /// </summary>
        /// <param name="source">DonneesProjet source.</param>
        /// <param name="copieIdentifiantsSols"></param>
        public void CopySoilsAndWaterLevelFrom(DonneesProjet source, bool copieIdentifiantsSols)
        {
            // A null source leaves this object unchanged. Otherwise the current layers are
            // discarded before copying.
            if (source == null)
                return;

            _couchesSol.Clear();

            foreach (Soil soil in source.CouchesSol)
            {
                // Each layer becomes a new Soil filled by CopyFrom(soil, true, true), so this list
                // holds its own Soil objects rather than the source's. Identifiers are carried
                // over only on request; otherwise each copy keeps the identifier the new Soil got.
                // This matters because redefinitions and geometry queries find soils by
                // Identifiant.
                var newSoil = new Soil();

                newSoil.CopyFrom(soil, true, true);

                if (copieIdentifiantsSols)
                    newSoil.Identifiant = soil.Identifiant;

                // AddSoil re-sorts and renumbers after each copy, so the final order and numbering
                // follow this project's comparer, not the order of the source list.
                AddSoil(newSoil);
            }

            // The level is copied into the existing NiveauPhreatique object rather than replacing
            // it, so anything already holding that Data sees the new value.
            NiveauPhreatique.CopyFrom(source.NiveauPhreatique);
        }

        /// <summary>
        /// An empty soil list makes the result false from the start, but the water level is still
        /// checked. The list is sorted and renumbered first because each soil's check receives the
        /// whole list. firstErrorSoil reports the first failing soil in that sorted order. Later
        /// failures still make the result false but do not replace it.
        /// </summary>
        public bool CheckIntegrity(out Soil firstErrorSoil)
        {
            firstErrorSoil = null;
            var tousValides = _couchesSol.Count > 0;

            SortSoilAndCalculateIndexes();
            
            foreach (var soil in _couchesSol)
            {
                if (!soil.CheckIntegrity(ParentProject, _couchesSol, true))
                {
                    tousValides = false;
                    firstErrorSoil = firstErrorSoil ?? soil;
                }
            }

            // CheckDataFormat returns a checked version of the water level, and a null or void
            // result marks the data as invalid. Otherwise that value is written back into
            // NiveauPhreatique before the project's level check. A failed check adds its message
            // to that Data's ErrorMessages and makes the result false.
            var nappe = DataHelper.CheckDataFormat(NiveauPhreatique);
            if (!DataHelper.IsNullOrVoid(nappe))
            {
                NiveauPhreatique.CopyFrom(nappe);

                string errorMessage;
                if (!ParentProject.CheckNiveau(nappe, out errorMessage))
                {
                    NiveauPhreatique.ErrorMessages.Add(errorMessage);
                    tousValides = false;
                }
            }
            else
                tousValides = false;

            return tousValides;
        }

        /// <summary>
        ///     Renvoit une liste contenant les r√©sultats de synth√®se.
        /// </summary>
        /// <returns></returns>
        public List<LigneResultatSynthese> GetListResultatsSynthese(bool forElu, bool includeCombination = false, ICombinaisonsDecoder combinaisonDecoder = null)
        {
            // Builds one summary row for each non-initial phase that has results, in
            // branch-hierarchy order. Each may be followed by one row per requested load
            // combination of that phase. A final overall row numbered 0 holds the extremes. With
            // no phases the list is empty. In 2D, forElu selects ELU instead of ELS values. A 3D
            // project takes its anchorage forces from the 3D results whatever forElu says.
            var result = new List<LigneResultatSynthese>();
            var threeDimensions = ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D;

            if (ParentProject.PhasesCount > 0)
            {
                var numLigne = 0;

                var deplMaxD = new Data();
                var deplMaxG = new Data();
                var momFlMaxG = new Data();
                var normMaxG = new Data();
                var effortTranchMaxG = new Data();
                var validRatioButee = new Data();
                var momFlMaxMel = new Data();
                var normMaxMel = new Data();
                var effortTranchMaxMel = new Data();

                // First pass: gathers every anchorage action found in any phase's results, each
                // with an empty placeholder from GetEmpty. Every row receives a copy of this
                // dictionary, so all rows share the same keys. The final maximum loop indexes each
                // row by every key and would throw KeyNotFoundException if a row lacked one.
                var effortAncrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();

                foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    // The phase at index 0 of the phasing list is skipped here and in the second
                    // pass, so it never gets a row.
                    if (phase.IndexInPhasageList == 0)
                    {
                        continue;
                    }

                    // In 2D, placeholders come from the ELS or the ELU results depending on
                    // forElu. Phases for which HasResults is false contribute nothing; HasResults
                    // is given the project's ELU-check option.
                    if (!forElu && !threeDimensions)
                    {
                        var resEls = phase.ResultatsELS;
                        if (phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU) && resEls.ResultatsEffortsAncrages != null)
                        {
                            foreach (var r in resEls.ResultatsEffortsAncrages)
                            {
                                if (!effortAncrages.ContainsKey(r.Key))
                                {
                                    effortAncrages.Add(r.Key, ResultatsEffortsAncrage.GetEmpty(r.Value));
                                }
                            }
                        }
                    }
                    else if (!threeDimensions)
                    {
                        // ELU counterpart of the ELS branch above; only keys not yet seen get a
                        // placeholder, so the first phase that lists an action fixes its
                        // placeholder.
                        var resElu = phase.ResultatsELU;
                        if (phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU) && resElu.ResultatsEffortsAncrages != null)
                        {
                            foreach (var r in resElu.ResultatsEffortsAncrages)
                            {
                                if (!effortAncrages.ContainsKey(r.Key))
                                {
                                    effortAncrages.Add(r.Key, ResultatsEffortsAncrage.GetEmpty(r.Value));
                                }
                            }
                        }
                    }
                    else
                    {
                        // 3D branch: covers sealed tie-backs, struts and link tie-backs returned
                        // for the phase that are not set to deactivate. For these, the geometry
                        // reference from the mesh results is a 1-based index into TirantsForces.
                        // For example, reference 3 with five forces reads TirantsForces[2], while
                        // 0 or 6 is skipped. Unlike 2D, the stored entry holds the real force, and
                        // the first phase in order that yields a force for an action fixes it.
                        var res3D = phase.Resultats3D;
                        var meshResult = ParentProject.Structure3D.MeshResults;
                        var coupesResult = meshResult?.ActionGeometries;
                        if (phase.HasResultats3D && res3D.TirantsForces != null)
                        {
                            var typesActions = new List<EnumActions>(3);
                            typesActions.Add(EnumActions.ActionTirantScelle3D);
                            typesActions.Add(EnumActions.ActionButon3D);
                            typesActions.Add(EnumActions.ActionTirantLiaison3D);

                            foreach (var action3Denum in typesActions)
                            {
                                foreach (var action in ActionHelper.GetListeDesActionsDuType(phase, action3Denum, null))
                                {
                                    var action3D = action as ActionDesactivable;
                                    if (action3D != null && action3D.TypeActivation != EnumActiverDesactiver.Desactiver &&
                                        meshResult != null)
                                    {
                                        var numGeom = coupesResult.GetActionKernelRef(action);

                                        if (numGeom > 0 && numGeom <= phase.Resultats3D.TirantsForces.Count)
                                        {
                                            var efforts = phase.Resultats3D.TirantsForces[numGeom - 1];

                                            if (!effortAncrages.ContainsKey(action))
                                            {
                                                // The force value is placed in a new Effort-type
                                                // Data rather than reusing the 3D result's Data
                                                // object. The other two parts of the anchorage
                                                // result stay null.
                                                var effort = DataHelper.GetInitializedData(null, "", EnumDataType.Effort);
                                                effort.Value = efforts.ForceKn.Value;

                                                effortAncrages.Add(action, new ResultatsEffortsAncrage(effort, null, null));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Second pass: each eligible phase's row is built by GetLigneResultatSynthese,
                // with the phase's position in the ordered list as its number. The running
                // extremes pass the flag true for displacements and forces and false for the
                // passive-earth ratio, so the ratio keeps the opposite extreme. Only phase rows
                // feed these extremes; combination rows do not.
                foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    if (phase.IndexInPhasageList != 0 && phase.HasResults(ParentProject.ProjectOptions.EffectuerVerificationsELU))
                    {
                        var finalRes = GetLigneResultatSynthese(forElu, phase.IndexInOrderedPhaseList, phase.ResultatsELS, phase.ResultatsELU, effortAncrages);
                        deplMaxD = DataHelper.GetMinOrMaxData(deplMaxD, finalRes.DeplacementEnTete, true);
                        deplMaxG = DataHelper.GetMinOrMaxData(deplMaxG, finalRes.DeplacementMax, true);
                        momFlMaxG = DataHelper.GetMinOrMaxData(momFlMaxG, finalRes.MomentMax, true);
                        normMaxG = DataHelper.GetMinOrMaxData(normMaxG, finalRes.NormalMax, true);
                        effortTranchMaxG = DataHelper.GetMinOrMaxData(effortTranchMaxG, finalRes.EffortTranchantMax, true);
                        validRatioButee = DataHelper.GetMinOrMaxData(validRatioButee, finalRes.RapportButee, false);
                        momFlMaxMel = DataHelper.GetMinOrMaxData(momFlMaxMel, finalRes.ValeurCalculMomentMax, true);
                        normMaxMel = DataHelper.GetMinOrMaxData(normMaxMel, finalRes.ValeurCalculNormalMax, true);
                        effortTranchMaxMel = DataHelper.GetMinOrMaxData(effortTranchMaxMel, finalRes.ValeurCalculEffortTranchantMax, true);

                        result.Add(finalRes);

                        // When combinations are disabled, the combination list is empty and no
                        // rows are added, yet the decoder is still queried, so a decoder must be
                        // passed whenever includeCombination is true. The decoder's results are
                        // split per wall. This object picks the first or second wall by comparing
                        // itself with the project's DonneesProjet1. The ELS and ELU lists are read
                        // at the same index i as the requested combination, and each row carries
                        // that combination's number.
                        if (includeCombination)
                        {
                            var combinaisons = ParentProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled
                                ? ParentProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList)
                                : new List<Combinaison>();

                            var combinaisonsResults = combinaisonDecoder.GetResultatsCombinaisonsForPhase(Phasage.GetPhasesOrderedByBranchHierarchy()[phase.IndexInOrderedPhaseList]);
                            var ecranCombinaison = ParentProject.DonneesProjet1 == this ? combinaisonsResults.ResultatEcran1 : combinaisonsResults.ResultatEcran2;
                            for (var i = 0; i < combinaisons.Count; i++)
                            {
                                var resultats = GetLigneResultatSynthese(forElu, phase.IndexInOrderedPhaseList, ecranCombinaison.ResultatsELS[i], ecranCombinaison.ResultatsELU[i], effortAncrages);

                                resultats.NumeroCombinaison = combinaisons[i].Numero;

                                result.Add(resultats);
                            }
                        }
                    }
                }

                // Overall anchorage values start from a copy of the first-pass dictionary. Each
                // action's entry then becomes the GetMax fold, starting from null, over all rows
                // added so far, combination rows included. If no row was added, every entry ends
                // up null.
                var lastRes = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
                foreach (var kpv in effortAncrages)
                {
                    lastRes.Add(kpv.Key, kpv.Value);
                }
                foreach (var ancrage in effortAncrages.Keys)
                {
                    ResultatsEffortsAncrage maxR = null;
                    foreach (var ligne in result)
                    {
                        maxR = ligne.ListEffortsAncrages[ancrage].GetMax(maxR);
                    }
                    lastRes[ancrage] = maxR;
                }

                // The overall row is numbered 0, since numLigne never changes. It is added last,
                // after every phase and combination row.
                var ligneRes = new LigneResultatSynthese(numLigne, deplMaxD, deplMaxG, momFlMaxG, normMaxG,
                                                         effortTranchMaxG, validRatioButee,
                                                         momFlMaxMel, normMaxMel, effortTranchMaxMel, lastRes);
                result.Add(ligneRes);
            }

            return result;
        }


        /// <summary>
        /// Builds the summary row for one phase from its ELS results or, with forElu, from its ELU
        /// results of the MEL or MISS kind. numeroPhase is an index into the branch-ordered phase
        /// list. When forElu is set but the ELU results are of neither kind, the row keeps the
        /// empty Data values, type MEL, a false passive-earth flag and a passing vertical balance.
        /// </summary>
        private LigneResultatSynthese GetLigneResultatSynthese(bool forElu, int numeroPhase, ResultatsELS resultatsEls,
                                                               ResultatsELU resultatsElu,
                                                               SerializableDictionary<KReaAction, ResultatsEffortsAncrage> dicEffortsAncragesSrc)
        {
            var deplacement = new Data("d", 0.0, EnumDataType.PetiteDistance);
            var deplacementMax = new Data();
            var momentFlMaxG = new Data();
            var effortNormMaxG = new Data();
            var effortTranchMaxG = new Data();
            var rapportButee = new Data();
            var type = ResultatsELU.EnumTypeResultatELU.MEL;
            var momentFlMaxD = new Data();
            var effortNormMaxD = new Data();
            var effortTranchMaxD = new Data();
            var validRatioButee = false;
            var effortVertResultant = new Data();
            var verifBilanVertOk = true;

            //new recopie des efforts d'ancrages
            var dicAncrages = new SerializableDictionary<KReaAction, ResultatsEffortsAncrage>();
            // The dictionary is new but its ResultatsEffortsAncrage values are the same objects.
            // Rows therefore differ from the shared placeholders only where an entry is reassigned
            // below.
            foreach (var effortAncrage in dicEffortsAncragesSrc)
            {
                dicAncrages.Add(effortAncrage.Key, effortAncrage.Value);
            }

            if (!forElu)
            {
                //test si on affiche par rapport √† l'√©tat vraiment actif √† la phase ou l'√©tat net.
                var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];
                // An anchorage result replaces its placeholder only if an action of the same type
                // with the same NumeroAction is active at this phase. Otherwise the row keeps the
                // empty placeholder, so inactive anchorages show no force.
                foreach (var kpv in resultatsEls.ResultatsEffortsAncrages)
                {
                    if (ActionHelper.GetActionsActivesAtPhase(kpv.Key.TypeAction, phase, true).Any(n => n.NumeroAction == kpv.Key.NumeroAction))
                    {
                        dicAncrages[kpv.Key] = kpv.Value;
                    }
                }

                // The head displacement is that of the first line, in list order, whose
                // displacement is not exactly 0.0. It stays 0.0 when all lines are zero or the
                // found Data is void. For example, lines with 0, 0, 0.012 and 0.010 give 0.012.
                // The MEL and MISS branches apply the same rule.
                var firstRes = resultatsEls.LignesResultats.Find(n => n.Deplacement.Value != 0.0);
                if (firstRes != null && !firstRes.Deplacement.IsVoid)
                    deplacement.Value = firstRes.Deplacement.Value;

                // Extremes over all lines use the characteristic values and go into the fields
                // ending in G. The ELU branches fill the fields ending in D with design values
                // instead. The passive-earth ratio is taken directly from the ELS results.
                foreach (var ligneResultat in resultatsEls.LignesResultats)
                {
                    deplacementMax = DataHelper.GetMinOrMaxData(deplacementMax, ligneResultat.Deplacement, true);
                    momentFlMaxG = DataHelper.GetMinOrMaxData(momentFlMaxG, ligneResultat.ValeurCaracteristiqueMomentFlechissant, true);
                    effortNormMaxG = DataHelper.GetMinOrMaxData(effortNormMaxG, ligneResultat.ValeurCaracteristiqueEffortNormal, true);
                    effortTranchMaxG = DataHelper.GetMinOrMaxData(effortTranchMaxG, ligneResultat.ValeurCaracteristiqueEffortTranchant, true);
                }

                rapportButee = resultatsEls.RapportDesButeesCaracteristiques;

            }
            else if (resultatsElu is ResultatsELUMEL mel)
            {
                //test si on affiche par rapport √† l'√©tat vraiment actif √† la phase ou l'√©tat net.
                var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];
                // MEL branch: uses the same activity filter and head-displacement rule as ELS, but
                // the extremes use design values and the type is MEL.
                foreach (var kpv in mel.ResultatsEffortsAncrages)
                {
                    if(ActionHelper.GetActionsActivesAtPhase(kpv.Key.TypeAction, phase, true).Any(n => n.NumeroAction == kpv.Key.NumeroAction))
                    {
                        dicAncrages[kpv.Key] = kpv.Value;
                    }
                }

                var firstRes = mel.LignesResultats.Find(n => n.Deplacement.Value != 0.0);
                if (firstRes != null && !firstRes.Deplacement.IsVoid)
                    deplacement.Value = firstRes.Deplacement.Value;

                type = ResultatsELU.EnumTypeResultatELU.MEL;
                foreach (var ligneResultat in mel.LignesResultats)
                {
                    deplacementMax = DataHelper.GetMinOrMaxData(deplacementMax, ligneResultat.Deplacement, true);
                    momentFlMaxD = DataHelper.GetMinOrMaxData(momentFlMaxD, ligneResultat.ValeurCalculMomentFlechissant, true);
                    effortNormMaxD = DataHelper.GetMinOrMaxData(effortNormMaxD, ligneResultat.ValeurCalculEffortNormal, true);
                    effortTranchMaxD = DataHelper.GetMinOrMaxData(effortTranchMaxD, ligneResultat.ValeurCalculEffortTranchant, true);
                    // When ActionHelper.IsMelWithSsimResult holds for the phase, each line's
                    // MMiss, N_Miss and V_Miss values join the same running extremes, so each D
                    // field covers both sets of values.
                    if (ActionHelper.IsMelWithSsimResult(phase))
                    {
                        momentFlMaxD = DataHelper.GetMinOrMaxData(momentFlMaxD, ligneResultat.MMiss, true);
                        effortNormMaxD = DataHelper.GetMinOrMaxData(effortNormMaxD, ligneResultat.N_Miss, true);
                        effortTranchMaxD = DataHelper.GetMinOrMaxData(effortTranchMaxD, ligneResultat.V_Miss, true);
                    }
                }

                // The passive-earth flag and the vertical resultant come from the MEL-specific
                // checks, which are read without null checks, so MEL results must carry them.
                validRatioButee = mel.VerifDefButMEL.EstJustifie;
                effortVertResultant = mel.VerifBilanVertMEL.ResultanteEffortsVerticaux;
            }
            else if (resultatsElu is ResultatsELUMISS miss)
            {
                //test si on affiche par rapport √† l'√©tat vraiment actif √† la phase ou l'√©tat net.
                var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];
                foreach (var kpv in miss.ResultatsEffortsAncrages)
                {
                    if (ActionHelper.GetActionsActivesAtPhase(kpv.Key.TypeAction, phase, true).Any(n => n.NumeroAction == kpv.Key.NumeroAction))
                    {
                        dicAncrages[kpv.Key] = kpv.Value;
                    }
                }

                var firstRes = miss.LignesResultats.Find(n => n.Deplacement.Value != 0.0);
                if (firstRes != null && !firstRes.Deplacement.IsVoid)
                {
                    deplacement.Value = firstRes.Deplacement.Value;
                }

                type = ResultatsELU.EnumTypeResultatELU.MISS;
                foreach (var ligneResultat in miss.LignesResultats)
                {
                    deplacementMax = DataHelper.GetMinOrMaxData(deplacementMax, ligneResultat.Deplacement, true);
                    momentFlMaxD = DataHelper.GetMinOrMaxData(momentFlMaxD, ligneResultat.ValeurCalculMomentFlechissant, true);
                    effortNormMaxD = DataHelper.GetMinOrMaxData(effortNormMaxD, ligneResultat.ValeurCalculEffortNormal, true);
                    effortTranchMaxD = DataHelper.GetMinOrMaxData(effortTranchMaxD, ligneResultat.ValeurCalculEffortTranchant, true);
                }

                validRatioButee = miss.VerifDefButMISS.EstJustifie;
                effortVertResultant = miss.VerifBilanVertMISS.ResultanteEffortsVerticaux;
                // The vertical balance passes only if every Kranz check line is OK. One failing
                // line marks it false, and an empty list leaves it true.
                foreach (var ligneResultat in miss.VerifBilanKranz.LignesVerifBilanKranz)
                {
                    if (!ligneResultat.IsOk)
                        verifBilanVertOk = false;
                }
            }

            // The row always receives both the G and the D slots. Slots not filled by the chosen
            // branch stay as the empty Data created above.
            var ligne = new LigneResultatSynthese(numeroPhase, deplacement, deplacementMax, momentFlMaxG, effortNormMaxG,
                                                  effortTranchMaxG, rapportButee, type,
                                                  momentFlMaxD, effortNormMaxD, effortTranchMaxD, dicAncrages, validRatioButee,
                                                  effortVertResultant, verifBilanVertOk);
            return ligne;
        }

        /// <summary>
        ///     Renvoit une liste de couches de sols ou remblais.
        /// </summary>
        /// <returns></returns>
        public List<Soil> GetSolsEtRemblaisInitiaux()
        {
            // Lists the backfill soil of each action returned by GetAllActionsOfType for
            // backfills, followed by the initial layers. These are the original soil objects, not
            // copies, and no level sorting or phase filtering is applied.
            var result = new List<Soil>();
            var remblais = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.Remblaiement, false);
            foreach (ActionRemblaiement actionRemblaiement in remblais)
            {
                result.Add(actionRemblaiement.SolRemblai);
            }

            result.AddRange(CouchesSol);

            return result;
        }

        /// <summary>
        ///     Renvoit une liste de couches de sol a une phase √† partir des sols initiaux avec config.
        /// </summary>
        /// <param name="coteParoi"></param>
        /// <param name="atPhase">Phase depuis laquelle calculer la g√©om√©trie du sol.</param>
        /// <param name="inclureSolsInitiaux">Inclut les sols initiaux.</param>
        /// <param name="inclureRemblais">Inclut les modification remblais</param>
        /// <param name="forceNiveauHautTalus">
        ///     force le haut du talus quelque soit les actions hydrologiques apr√®s le remblai √©ventuel.
        /// </param>
        /// <param name="inclureSolExcaves"></param>
        /// <param name="forceNiveauBasTalus"></param>
        /// <param name="ignoreError"></param>
        /// <param name="inclureRedef">
        ///     Defini si cette methode traite aussi les redefinitions de sols dans le calcul
        ///     de la g√©om√©trie du sol.
        /// </param>
        /// <param name="numeroEcran">num√©ro de l'√©cran pour R√©definition 3D</param>
        /// <returns></returns>
        public List<Soil> GetGeometrieSol(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true,
                                          bool inclureRemblais = true, bool forceNiveauHautTalus = false,
                                          bool inclureSolExcaves = false, bool forceNiveauBasTalus = false,
                                          bool ignoreError = false, bool inclureRedef = true, int numeroEcran = 0)
        {
            // Returns working copies of the layers on one side at a phase, with their levels
            // adjusted. Backfills are inserted on top, redefinitions change a layer's properties,
            // and excavations lower or remove layers. Copies are used because this method rewrites
            // NiveauToitCouche values, and these edits must not reach the soils held by the
            // project or by actions.
            var couches = new List<Soil>();
            // For both sides together, the result is the left side's copies that also appear on
            // the right according to Soil.IsSolInListSols. With inclureSolsInitiaux false, this
            // case returns an empty list.
            if (coteParoi == EnumCoteParoi.GaucheEtDroite)
            {
                if (inclureSolsInitiaux)
                {
                    var gaucheCouches = GetGeometrieSol(EnumCoteParoi.Gauche, atPhase,
                                                        inclureSolsInitiaux, inclureRemblais, forceNiveauHautTalus,
                                                        inclureSolExcaves, forceNiveauBasTalus, ignoreError,
                                                        inclureRedef, numeroEcran);
                    var droiteCouches = GetGeometrieSol(EnumCoteParoi.Droite, atPhase,
                                                        inclureSolsInitiaux, inclureRemblais, forceNiveauHautTalus,
                                                        inclureSolExcaves, forceNiveauBasTalus, ignoreError,
                                                        inclureRedef, numeroEcran);

                    foreach (var gaucheCouche in gaucheCouches)
                    {
                        if (Soil.IsSolInListSols(gaucheCouche, droiteCouches))
                        {
                            couches.Add(gaucheCouche);
                        }
                    }

                    droiteCouches = null;
                }
            }
            else
            {
                // The starting layers come from GetListeSols with the same flags and no excluded
                // action, so its excavation trimming has already run. Each layer is copied with
                // its identifier kept, because the later steps find layers by Identifiant.
                foreach (var soil in GetListeSols(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, inclureRedef, null, numeroEcran))
                {
                    couches.Add(new Soil());
                    couches[couches.Count - 1].CopyFrom(soil, true, true);
                    couches[couches.Count - 1].Identifiant = soil.Identifiant;
                }

                // Actions are then replayed over the phase and all its parents, in the order
                // GetAllParentPhases(true) gives, with each phase's actions in stored order.
                // Actions with errors are skipped unless ignoreError is set. Order matters: a
                // backfill inserted earlier in this walk can be trimmed by a later excavation.
                foreach (var parentPhase in atPhase.GetAllParentPhases(true))
                {
                    foreach (var action in parentPhase.Actions)
                    {
                        if (!action.HasError || ignoreError)
                        {
                            // A 2D redefinition on this side or on both sides searches from the
                            // bottom of the list upward and rewrites the first layer whose
                            // Identifiant matches SolAModifier. That layer's properties and
                            // identifier become those of SolApresModifications and IsModified is
                            // set, but its top level is restored, so a redefinition never moves a
                            // layer boundary.
                            if (action.TypeAction == EnumActions.RedefinitionCouchesSols && inclureRedef)
                            {
                                if (action.CoteApplication == coteParoi || action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                {
                                    var found = false;
                                    for (var i = (couches.Count - 1); !found && i >= 0; i--)
                                    {
                                        if (((ActionRedefinitionCouchesSols) action).SolAModifier != null &&
                                            couches[i].Identifiant ==
                                            ((ActionRedefinitionCouchesSols) action).SolAModifier.Identifiant)
                                        {
                                            var niveauToitSoilBackup = couches[i].NiveauToitCouche.Value;
                                            couches[i].CopyFrom(
                                                ((ActionRedefinitionCouchesSols) action).SolApresModifications,
                                                true, true);
                                            couches[i].Identifiant =
                                                ((ActionRedefinitionCouchesSols) action).SolApresModifications
                                                .Identifiant;
                                            couches[i].IsModified = true;

                                            couches[i].NiveauToitCouche.Value = niveauToitSoilBackup;
                                            found = true;
                                        }
                                    }
                                }
                            }
                            // The 3D variant applies the same rewrite, limited to redefinitions
                            // whose NumeroEcran is TousLesEcrans or equals numeroEcran.
                            if (action.TypeAction == EnumActions.RedefinitionCouchesSols3D && inclureRedef)
                            {
                                var actionRedefinitionCouchesSols3D = ((ActionRedefinitionCouchesSols3D)action);
                                var predicateNumeroEcran = actionRedefinitionCouchesSols3D.NumeroEcran == TousLesEcrans || actionRedefinitionCouchesSols3D.NumeroEcran == numeroEcran;

                                if ((action.CoteApplication == coteParoi || action.CoteApplication == EnumCoteParoi.GaucheEtDroite) && predicateNumeroEcran)
                                {
                                    var found = false;
                                    for (var i = (couches.Count - 1); !found && i >= 0; i--)
                                    {
                                        if (((ActionRedefinitionCouchesSols3D)action).SolAModifier != null &&
                                            couches[i].Identifiant ==
                                            ((ActionRedefinitionCouchesSols3D)action).SolAModifier.Identifiant)
                                        {
                                            var niveauToitSoilBackup = couches[i].NiveauToitCouche.Value;
                                            couches[i].CopyFrom(
                                                ((ActionRedefinitionCouchesSols3D)action).SolApresModifications,
                                                true, true);
                                            couches[i].Identifiant =
                                                ((ActionRedefinitionCouchesSols3D)action).SolApresModifications
                                                .Identifiant;
                                            couches[i].IsModified = true;

                                            couches[i].NiveauToitCouche.Value = niveauToitSoilBackup;
                                            found = true;
                                        }
                                    }
                                }
                            }
                            // A 2D backfill on exactly this side, with a top level set, is
                            // inserted as a copy at index 0, the top of the list. With an active
                            // slope or berm option, its top comes from that option. A berm always
                            // uses ZTete. Otherwise forceNiveauBasTalus picks ZBase.
                            // forceNiveauHautTalus picks ZTete, unless another backfill on this
                            // side comes later, in which case it picks ZBase. The default is
                            // ZBase.
                            if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais &&
                                action.CoteApplication == coteParoi && !((ActionRemblaiement) action).SolRemblai.NiveauToitCouche.IsVoid)
                            {
                                couches.Insert(0, new Soil());
                                couches[0].CopyFrom(((ActionRemblaiement) action).SolRemblai, true, true);
                                couches[0].Identifiant = ((ActionRemblaiement)action).SolRemblai.Identifiant;

                                if (((ActionRemblaiement) action).OptionTalusRisberme != null &&
                                    ((ActionRemblaiement) action).OptionTalusRisberme.IsActif)
                                {
                                    if (((ActionRemblaiement) action).OptionTalusRisberme.TypeTalusRisberme ==
                                        OptionTalusRisberme.EnumTalusRisberme.Risberme)
                                    {
                                        couches[0].NiveauToitCouche.Value =
                                            ((ActionRemblaiement) action).OptionTalusRisberme.ZTete.Value;
                                    }
                                    else if (forceNiveauBasTalus)
                                    {
                                        couches[0].NiveauToitCouche.Value =
                                            ((ActionRemblaiement) action).OptionTalusRisberme.ZBase.Value;
                                    }
                                    else if (forceNiveauHautTalus)
                                    {
                                        if (ExisteRembApresAction(atPhase, coteParoi, action))
                                        {
                                            couches[0].NiveauToitCouche.Value =
                                                ((ActionRemblaiement) action).OptionTalusRisberme.ZBase.Value;
                                        }
                                        else
                                        {
                                            couches[0].NiveauToitCouche.Value =
                                                ((ActionRemblaiement) action).OptionTalusRisberme.ZTete.Value;
                                        }
                                    }
                                    else
                                    {
                                        couches[0].NiveauToitCouche.Value =
                                            ((ActionRemblaiement) action).OptionTalusRisberme.ZBase.Value;
                                    }
                                }
                            }
                            // 3D backfills are inserted the same way and filtered by screen
                            // number, but without slope or berm adjustment, so their top level
                            // stays as defined.
                            if (action.TypeAction == EnumActions.Remblaiement3D && inclureRemblais)
                            {
                                var remblai3D = action as ActionRemblaiement3D;
                                var predicateNumeroEcran = remblai3D.NumeroEcran == TousLesEcrans || (remblai3D.NumeroEcran == numeroEcran);
                                if ((action.CoteApplication == coteParoi && !remblai3D.SolRemblai.NiveauToitCouche.IsVoid) && predicateNumeroEcran)
                                {
                                    couches.Insert(0, new Soil());
                                    couches[0].CopyFrom(((ActionRemblaiement3D)action).SolRemblai, true, true);
                                    couches[0].Identifiant = ((ActionRemblaiement3D)action).SolRemblai.Identifiant;
                                }
                            }
                            // Applies unless inclureSolExcaves is set, to an excavation on this
                            // side with a set level. The cut level follows the same berm, base and
                            // top rules as backfills, or is NiveauExcavation without an active
                            // option. Walking from the bottom up, each layer whose top is at or
                            // above the cut is lowered to it. A lowered layer whose top now equals
                            // the one just below is removed. For example, tops 10, 6 and 2 with a
                            // cut at 5, where the test holds for 10 and 6, leave 5 and 2.
                            if (action.TypeAction == EnumActions.ExcavationEau && !inclureSolExcaves &&
                                action.CoteApplication == coteParoi
                                && !((ActionExcavationEau) action).NiveauExcavation.IsVoid)
                            {
                                var countTempBis = couches.Count;
                                for (var i = countTempBis - 1; i >= 0; i--)
                                {
                                    Data niveau;
                                    if (((ActionExcavationEau) action).OptionTalusRisberme != null &&
                                        ((ActionExcavationEau) action).OptionTalusRisberme.IsActif)
                                    {
                                        if (((ActionExcavationEau) action).OptionTalusRisberme.TypeTalusRisberme ==
                                            OptionTalusRisberme.EnumTalusRisberme.Risberme)
                                        {
                                            niveau = new Data(
                                                ((ActionExcavationEau) action).OptionTalusRisberme.ZTete);
                                        }
                                        else if (forceNiveauBasTalus)
                                        {
                                            niveau = new Data(
                                                ((ActionExcavationEau) action).OptionTalusRisberme.ZBase);
                                        }
                                        else if (forceNiveauHautTalus)
                                        {
                                            if (ExisteRembApresAction(atPhase, coteParoi, action))
                                            {
                                                niveau = new Data(
                                                    ((ActionExcavationEau) action).OptionTalusRisberme.ZBase);
                                            }
                                            else
                                            {
                                                niveau = new Data(
                                                    ((ActionExcavationEau) action).OptionTalusRisberme.ZTete);
                                            }
                                        }
                                        else
                                        {
                                            niveau = new Data(
                                                ((ActionExcavationEau) action).OptionTalusRisberme.ZBase);
                                        }
                                    }
                                    else
                                    {
                                        niveau = new Data(((ActionExcavationEau) action).NiveauExcavation);
                                    }

                                    // The comparison takes the project's
                                    // TypeProjetCotesProfondeurs setting, so the same numbers can
                                    // compare differently in an elevation project and in a depth
                                    // project.
                                    if (SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(couches[i].NiveauToitCouche, niveau, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                                    {
                                        couches[i].NiveauToitCouche.Value = niveau.Value;
                                        // The bound uses the count taken before the loop. The loop
                                        // runs downward and the bottom layer is never removed, so
                                        // i + 1 stays within the list after earlier removals.
                                        if (i < (countTempBis - 1) && couches[i].NiveauToitCouche.Value == couches[i + 1].NiveauToitCouche.Value)
                                        {
                                            couches.RemoveAt(i);
                                        }
                                    }
                                }
                            }
                            // A 3D excavation cuts at NiveauExcavation without slope handling. It
                            // applies to every screen when NumerosEcrans is empty, otherwise only
                            // to the listed screens. Lowering and merging work as in the 2D case.
                            if (action.TypeAction == EnumActions.Excavation3D && !inclureSolExcaves)
                            {
                                var excavation = action as ActionExcavation3D;
                                var predicateNumeroEcran = excavation.NumerosEcrans.Count == 0 || (excavation.NumerosEcrans.Contains(numeroEcran));
                                if ((action.CoteApplication == coteParoi && !excavation.NiveauExcavation.IsVoid) && predicateNumeroEcran)
                                {
                                    var countTempBis = couches.Count;
                                    for (var i = countTempBis - 1; i >= 0; i--)
                                    {
                                        var niveau = new Data(excavation.NiveauExcavation);
                                        if (SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(couches[i].NiveauToitCouche, niveau, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                                        {
                                            couches[i].NiveauToitCouche.Value = niveau.Value;
                                            if (i < (countTempBis - 1) && couches[i].NiveauToitCouche.Value == couches[i + 1].NiveauToitCouche.Value)
                                            {
                                                couches.RemoveAt(i);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return couches;
        }

        /// <summary>
        /// Tells whether another backfill on the given side comes after the given action, among the
        /// backfills from the initial phase up to atPhase. A backfill in a later phase of the
        /// ordered list counts at once. One in the same phase counts if it is reached by stepping
        /// forward from the action with GetActionAfter. The action itself is excluded by hash code,
        /// and it may be an excavation as well as a backfill.
        /// </summary>
        private bool ExisteRembApresAction(Phase atPhase, EnumCoteParoi coteParoi, KReaAction action)
        {
            var actions = ActionHelper.GetActionsFromInitialPhaseToPhase(
                EnumActions.Remblaiement, atPhase, true, false, true, null, false);
            for (var i = actions.Count - 1; i >= 0; i--)
            {
                if (actions[i].CoteApplication == coteParoi && actions[i].GetHashCode() != action.GetHashCode())
                {
                    if (actions[i].ParentPhase.IndexInOrderedPhaseList > action.ParentPhase.IndexInOrderedPhaseList)
                    {
                        return true;
                    }
                    else if (actions[i].ParentPhase.IndexInOrderedPhaseList == action.ParentPhase.IndexInOrderedPhaseList)
                    {
                        var currentAction = action;
                        for (; currentAction != null; currentAction = ActionHelper.GetActionAfter(action.ParentPhase, currentAction))
                        {
                            if (ReferenceEquals(currentAction, actions[i]))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Renvoit l'ensemble des sols actifs (espace actif en cas de MEL) et remblais d'un c√¥t√© donn√© √† une phase
        ///     donn√©e.
        /// </summary>
        /// <param name="coteParoi"></param>
        /// <param name="atPhase">Phase √† partir de laquelle rechercher.</param>
        /// <param name="inclureSolsInitiaux">Vrai si les sols et remblais initiaux doivent √™tre inclus dans la recherche.</param>
        /// <param name="inclureRemblais"></param>
        /// <param name="inclureRedefinitions">
        ///     Defini si cette methode traite aussi les redefinitions de sols dans le calcul
        ///     de la g√©om√©trie du sol.
        /// </param>
        /// <param name="excludeAction">
        ///     permet de n'afficher que les caract√©ristiques initiales des sols, en excluant la redefinition, en cours d'√©dition...
        /// </param>
        /// <param name="numeroEcran"></param>
        /// <returns></returns>
        public List<Soil> GetListeSolsActifs(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true,
                                             bool inclureRemblais = true, bool inclureRedefinitions = true,
                                             KReaAction excludeAction = null, int numeroEcran = 0)
        {
            // Returns the project's own soil objects, not copies, that are active on a side at a
            // phase. This covers the initial layers (added whatever inclureSolsInitiaux says),
            // redefined layers replaced by their SolApresModifications object, and backfills added
            // on top. Excavations are not replayed here; the list is instead filtered at the end
            // against GetGeometrieSol, which applies them.
            var soils = new List<Soil>();
            // For both sides, the left list is kept where its soils also appear in the right list.
            // The same excluded action and screen number are used for both sides.
            if (coteParoi == EnumCoteParoi.GaucheEtDroite)
            {
                var gSoils = GetListeSolsActifs(EnumCoteParoi.Gauche, atPhase,
                                                inclureSolsInitiaux, inclureRemblais, inclureRedefinitions, excludeAction, numeroEcran);

                var dSols = GetListeSolsActifs(EnumCoteParoi.Droite, atPhase,
                                               inclureSolsInitiaux, inclureRemblais, inclureRedefinitions, excludeAction, numeroEcran);

                foreach (var gSoil in gSoils)
                {
                    if (Soil.IsSolInListSols(gSoil, dSols))
                    {
                        soils.Add(gSoil);
                    }
                }
            }
            else
            {
                foreach (Soil soil in CouchesSol)
                {
                    soils.Add(soil);
                }

                foreach (var parentPhase in atPhase.GetAllParentPhases(true))
                {
                    foreach (KReaAction action in parentPhase.Actions)
                    {
                        if (!action.HasError)
                        {
                            // The excluded action is matched by Identifiant, so any action object
                            // sharing that identifier is left out as well.
                            if (excludeAction == null || excludeAction.Identifiant != action.Identifiant)
                            {
                                if (action.TypeAction == EnumActions.RedefinitionCouchesSols &&
                                    inclureRedefinitions)
                                {
                                    if (action.CoteApplication == coteParoi ||
                                        action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                    {
                                        var found = false;
                                        for (var i = soils.Count - 1; !found && i >= 0; i--)
                                        {
                                            if (((ActionRedefinitionCouchesSols) action).SolAModifier != null &&
                                                soils[i].Identifiant ==
                                                ((ActionRedefinitionCouchesSols) action).SolAModifier.Identifiant)
                                            {
                                                soils[i] =
                                                    ((ActionRedefinitionCouchesSols) action).SolApresModifications;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                                if (action.TypeAction == EnumActions.RedefinitionCouchesSols3D && inclureRedefinitions)
                                {
                                    var actionRedefinitionCouchesSols3D = ((ActionRedefinitionCouchesSols3D)action);
                                    // Unlike GetGeometrieSol, a 3D redefinition whose UnSeulEcran
                                    // is false applies whatever its NumeroEcran.
                                    var predicateNumeroEcran = !actionRedefinitionCouchesSols3D.UnSeulEcran || actionRedefinitionCouchesSols3D.NumeroEcran == TousLesEcrans || actionRedefinitionCouchesSols3D.NumeroEcran == numeroEcran;

                                    if ((action.CoteApplication == coteParoi || action.CoteApplication == EnumCoteParoi.GaucheEtDroite) && predicateNumeroEcran)
                                    {
                                        var found = false;
                                        for (var i = soils.Count - 1; !found && i >= 0; i--)
                                        {
                                            if (actionRedefinitionCouchesSols3D.SolAModifier != null &&
                                                soils[i].Identifiant ==
                                                actionRedefinitionCouchesSols3D.SolAModifier.Identifiant)
                                            {
                                                soils[i] =
                                                    actionRedefinitionCouchesSols3D.SolApresModifications;
                                                found = true;
                                            }
                                        }
                                    }
                                }

                                // Backfills match the exact side only, so an action on both sides
                                // is not inserted here.
                                if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais &&
                                    action.CoteApplication == coteParoi && !((ActionRemblaiement) action).SolRemblai.NiveauToitCouche.IsVoid )
                                {
                                    soils.Insert(0, ((ActionRemblaiement) action).SolRemblai);
                                }
                                if (action.TypeAction == EnumActions.Remblaiement3D && inclureRemblais)
                                {
                                    var remblai3D = action as ActionRemblaiement3D;
                                    var predicateNumeroEcran = remblai3D.NumeroEcran == TousLesEcrans || (remblai3D.NumeroEcran == numeroEcran);
                                    if ((action.CoteApplication == coteParoi && !remblai3D.SolRemblai.NiveauToitCouche.IsVoid) && predicateNumeroEcran)
                                    {
                                        soils.Insert(0, remblai3D.SolRemblai);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Final filter: a soil is kept only if a layer with the same Identifiant survives in
            // the geometry. Layers removed by excavation therefore drop out, while the returned
            // objects remain the shared originals.
            var couches = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, false, false, false, false, inclureRedefinitions, numeroEcran);

            var soilsToReturn = new List<Soil>();
            
            foreach (var soil in soils)
            {
                if (couches.Exists(n => n.Identifiant == soil.Identifiant))
                {
                    soilsToReturn.Add(soil);
                }
            }

            return soilsToReturn;
        }

        /// <summary>
        ///     Renvoit l'ensemble des sols et remblais actifs d'un c√¥t√© donn√© √† une phase donn√©e.
        /// </summary>
        /// <param name="coteParoi"></param>
        /// <param name="atPhase">Phase √† partir de laquelle rechercher.</param>
        /// <param name="inclureSolsInitiaux">Vrai si les sols et remblais initiaux doivent √™tre inclus dans la recherche.</param>
        /// <param name="inclureRemblais"></param>
        /// <param name="inclureRedefinitions">
        ///     Defini si cette methode traite aussi les redefinitions de sols dans le calcul
        ///     de la g√©om√©trie du sol.
        /// </param>
        /// <param name="excludeAction">
        ///     permet de n'afficher que les caract√©ristiques initiales des sols, en excluant la redefinition, en cours d'√©dition...
        /// </param>
        /// <param name="numeroEcran"></param>
        /// <returns></returns>
        public List<Soil> GetListeSols(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true,
                                       bool inclureRemblais = true, bool inclureRedefinitions = true,
                                       KReaAction excludeAction = null, int numeroEcran = 0)
        {
            // Returns shared soil objects on one side at a phase: initial layers if requested, 2D
            // redefinitions swapped in, 2D backfills on top, and layers above a 2D excavation
            // removed. Top levels are never changed here, unlike in GetGeometrieSol, and 3D
            // actions are not considered.
            var soils = new List<Soil>();
            if (coteParoi == EnumCoteParoi.GaucheEtDroite)
            {
                // Both-sides case: each side list is computed without the excluded action, and the
                // left soils also present on the right are returned.
                var gSoils = GetListeSols(EnumCoteParoi.Gauche, atPhase,
                                          inclureSolsInitiaux, inclureRemblais, inclureRedefinitions, null, numeroEcran);

                var dSols = GetListeSols(EnumCoteParoi.Droite, atPhase,
                                         inclureSolsInitiaux, inclureRemblais, inclureRedefinitions, null, numeroEcran);

                foreach (var gSoil in gSoils)
                {
                    if (Soil.IsSolInListSols(gSoil, dSols))
                    {
                        soils.Add(gSoil);
                    }
                }
            }
            else
            {
                var hasExcavation = false;
                if (inclureSolsInitiaux)
                {
                    foreach (Soil soil in CouchesSol)
                    {
                        soils.Add(soil);
                    }
                }

                foreach (var parentPhase in atPhase.GetAllParentPhases(true))
                {
                    foreach (KReaAction action in parentPhase.Actions)
                    {
                        if (!action.HasError)
                        {
                            if (excludeAction == null || excludeAction.Identifiant != action.Identifiant)
                            {
                                if (action.TypeAction == EnumActions.RedefinitionCouchesSols &&
                                    inclureRedefinitions)
                                {
                                    if (action.CoteApplication == coteParoi ||
                                        action.CoteApplication == EnumCoteParoi.GaucheEtDroite)
                                    {
                                        var found = false;
                                        for (var i = soils.Count - 1; !found && i >= 0; i--)
                                        {
                                            if (((ActionRedefinitionCouchesSols) action).SolAModifier != null &&
                                                soils[i].Identifiant ==
                                                ((ActionRedefinitionCouchesSols) action).SolAModifier.Identifiant)
                                            {
                                                soils[i] =
                                                    ((ActionRedefinitionCouchesSols) action).SolApresModifications;
                                                found = true;
                                            }
                                        }
                                    }
                                }

                                if (action.TypeAction == EnumActions.Remblaiement && inclureRemblais &&
                                    action.CoteApplication == coteParoi && !((ActionRemblaiement) action).SolRemblai.NiveauToitCouche.IsVoid)
                                {
                                    soils.Insert(0, ((ActionRemblaiement) action).SolRemblai);
                                }
                                // The cut level is ZTete when a slope or berm option is active,
                                // whatever its type, and NiveauExcavation otherwise. Walking from
                                // the bottom up, the first layer whose top is at or above the cut
                                // is the one the cut passes through, and it is kept. Every layer
                                // above it whose top is strictly above the cut is removed. For
                                // example, with tops 10, 6 and 2, a cut at 5, and 10 and 6
                                // counting as above, 2 and 6 stay and 10 is removed.
                                if (action.TypeAction == EnumActions.ExcavationEau &&
                                    action.CoteApplication == coteParoi &&
                                    !((ActionExcavationEau) action).NiveauExcavation.IsVoid)
                                {
                                    //J'utilise une boucle for pour les cas
                                    //o√π le niveau de l'excavation est simultan√©ment
                                    //le niveau haut d'un remblai et le niveau bas d'un autre remblai
                                    //dans ce cas il faut d√©tecter le remblai du dessus
                                    Data niveau;
                                    if (((ActionExcavationEau) action).OptionTalusRisberme != null &&
                                        ((ActionExcavationEau) action).OptionTalusRisberme.IsActif)
                                    {
                                        niveau = new Data(
                                            ((ActionExcavationEau) action).OptionTalusRisberme.ZTete);
                                    }
                                    else
                                    {
                                        niveau = new Data(((ActionExcavationEau) action).NiveauExcavation);
                                    }

                                    var countTempBis = soils.Count;

                                    // Reset for each excavation action, so one cut's crossing
                                    // layer does not carry over to the next excavation.
                                    hasExcavation = false;

                                    for (var i = countTempBis - 1; i >= 0; i--)
                                    {
                                        // Above the crossing layer, only tops strictly above the
                                        // cut are removed, so a layer whose top equals the cut
                                        // level is kept.
                                        if (hasExcavation)
                                        {
                                            if (SoilHelper.Point1EstAuDessusDePoint2(soils[i].NiveauToitCouche, niveau, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                                            {
                                                soils.RemoveAt(i);
                                            }
                                        }
                                        else if (SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(soils[i].NiveauToitCouche, niveau, atPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                                        {
                                            hasExcavation = true;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            return soils;
        }

        /// <summary>
        ///     Renvoit le niveau du sol de droite ou de gauche √† l'√©tat initial ou √† tout autre moment
        ///     dans le phasage actuel.
        /// </summary>
        /// <param name="coteParoi">C√¥t√© de la paroi.</param>
        /// <param name="atPhase">Phase √† partir de laquelle rechercher l'altitude.</param>
        /// <param name="inclureSolsInitiaux">Vrai si les sols et remblais initiaux doivent √™tre inclus dans la recherche.</param>
        /// <param name="inclureRemblais"></param>
        /// <returns></returns>
        public Data GetNiveauSolDroitEcran(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true,
                                           bool inclureRemblais = true)
        {
            // The level is the top of the first layer from GetGeometrieSol, which is the uppermost
            // because backfills go in at index 0. It is computed with slopes at their base and
            // with erroneous actions included. With no layer, the returned Data keeps the value it
            // was created with.
            var result = new Data("Niveau", EnumDataType.DistanceCote);
            var list = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, false, false, true, true);
            if (list != null && list.Count > 0)
            {
                result.Value = list[0].NiveauToitCouche.Value;
            }

            return result;
        }

        /// <summary>
        ///     Renvoit le niveau du toit du premier SOL, (dernier REMBLAI ou SOL INITIAL)
        /// </summary>
        /// <param name="coteParoi">C√¥t√© de la paroi.</param>
        /// <param name="atPhase">
        ///     Phase depuis laquelle rechercher le premier sol. Peut √™tre mis √† null s'il s'agit juste de trouver le
        ///     sommet du premier sol au lieu de trouver le sommet du sol en prenant en compte les remblais et sols
        /// </param>
        /// <param name="inclureSolsInitiaux">Si true</param>
        /// <param name="inclureRemblais">Si true</param>
        /// <param name="forceNivHautTalus">Force le niveau haut du talus</param>
        /// <param name="numeroEcran"></param>
        /// <returns></returns>
        public Data GetNiveauSolToit(EnumCoteParoi coteParoi, Phase atPhase, bool inclureSolsInitiaux = true,
                                     bool inclureRemblais = true, bool forceNivHautTalus = false, int numeroEcran = 0)
        {
            // Without a phase, it returns the top of the first initial layer whatever the side, or
            // a Data left as created when there are no layers. With a phase, it uses
            // GetGeometrieSol with the given slope-top flag and screen, skipping actions with
            // errors, and takes the first layer's top.
            var result = new Data("NiveauToit", EnumDataType.DistanceCote);
            if (atPhase == null)
            {
                if (CouchesSol.Count > 0)
                {
                    result.Value = CouchesSol[0].NiveauToitCouche.Value;
                }
            }
            else
            {
                var list = GetGeometrieSol(coteParoi, atPhase, inclureSolsInitiaux, inclureRemblais, forceNivHautTalus, false, false, false, true, numeroEcran);
                if (list != null && list.Count > 0)
                {
                    result.Value = list[0].NiveauToitCouche.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Tells whether a level lies within the wall's extent at a phase, given as an index into
        /// the branch-ordered list. A wall-raising action being edited can be passed, so the top
        /// and bottom are computed without it. A void level, whether the given one, the top or the
        /// bottom, gives false. Both ends are inclusive by default. For example, in an elevation
        /// project with top 0 and bottom -12, -12 counts only when includingBottomCote is true.
        /// </summary>
        public bool IsCoteOnEcran(Data coteZ, int numeroPhase, bool includingTopCote = true, bool includingBottomCote = true,
                                  KReaAction excludeCurrentAction = null)
        {
            ActionRehausseEcran actionOutputRehausse = null;
            if (excludeCurrentAction != null && excludeCurrentAction is ActionRehausseEcran)
            {
                actionOutputRehausse = (ActionRehausseEcran) excludeCurrentAction;
            }

            var phase = Phasage.GetPhasesOrderedByBranchHierarchy()[numeroPhase];
            var dataBot = ProjectHelper.GetWallBottomAtPhase(phase, actionOutputRehausse);
            var dataTop = ProjectHelper.GetWallTopAtPhase(phase, actionOutputRehausse);

            if (DataHelper.IsNullOrVoid(coteZ) || DataHelper.IsNullOrVoid(dataTop) || DataHelper.IsNullOrVoid(dataBot))
                return false;


            if (includingTopCote)
            {
                if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(coteZ, dataTop, phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }
            else if (!SoilHelper.Point1EstEnDessousDePoint2(coteZ, dataTop, phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                return false;
            }

            if (includingBottomCote)
            {
                if (!SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(coteZ, dataBot, phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    return false;
                }
            }
            else if (!SoilHelper.Point1EstAuDessusDePoint2(coteZ, dataBot, phase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all actions of enumType at the phase with the given ordered index and scans them
        /// from the end. It returns the first whose side equals duCote exactly, so actions on both
        /// sides never match a single side. Each scanned action is cast to T before its side is
        /// checked, so enumType must only yield actions of type T. With no match, the result is
        /// null.
        /// </summary>
        public T GetLastActionDutype<T>(EnumActions enumType, EnumCoteParoi duCote, int aLaPhase) where T : KReaAction
        {
            var actions = ActionHelper.GetAllActionsOfTypeAtPhase(enumType, Phasage.GetPhasesOrderedByBranchHierarchy()[aLaPhase], true);

            T result = default(T);

            if (actions.Count > 0)
            {
                var i = actions.Count - 1;
                var found = false;
                for (; i >= 0 && !found; i--)
                {
                    var currentAction = (T) actions[i];

                    if (currentAction.CoteApplication == duCote)
                    {
                        result = currentAction;
                        found = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Renvoit le niveau de nappe d'un c√¥t√© (ne pas utiliser GaucheEtDroite).
        /// </summary>
        /// <param name="aLaPhase"></param>
        /// <param name="coteParoi"></param>
        /// <returns></returns>
        public Data GetNiveauNappe2D(int aLaPhase, EnumCoteParoi coteParoi)
        {
            // Requests for both sides are rejected with ArgumentException because a single level
            // is returned. The result is a new "zw" Data holding the level of the last hydraulic
            // action on that side at the phase, or the initial water-table value when there is
            // none. Hydraulic actions set on both sides are not picked up, because the lookup
            // matches exact sides.
            if (coteParoi == EnumCoteParoi.GaucheEtDroite)
            {
                throw new ArgumentException("getNiveauNappe ne peut être appelé pour coteParoi=GaucheEtDroite");
            }

            var result = new Data("zw", EnumDataType.DistanceCote);

            var action = GetLastActionDutype<ActionHydraulique>(EnumActions.ActionHydraulique, coteParoi, aLaPhase);

            if (action != null)
            {
                result.Value = action.NiveauNappe.Value;
            }
            else
            {
                result.Value = NiveauPhreatique.Value;
            }

            return result;
        }

        /// <summary>
        /// Drops every stored result: both envelope lists, each phase's ELS, ELU and 3D results,
        /// and the project's 3D mesh results. Result lines are cleared before the references are
        /// dropped, so any other holder of the same results object also finds it empty.
        /// </summary>
        public void ClearAllResults()
        {
            Phasage.ResultatsEnveloppesELS.Clear();
            Phasage.ResultatsEnveloppesELU.Clear();

            foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (phase.ResultatsELS != null)
                {
                    phase.ResultatsELS.LignesResultats.Clear();
                    phase.ResultatsELS = null;
                }

                if (phase.ResultatsELU != null)
                {
                    phase.ResultatsELU.LignesResultats.Clear();
                    phase.ResultatsELU = null;
                }

                if (phase.Resultats3D != null)
                {
                    phase.Resultats3D = null;
                }
            }

            // The project or its 3D structure may be absent, so the mesh results are reset only
            // when they can be reached.
            if (ParentProject?.Structure3D?.MeshResults != null)
            {
                ParentProject.Structure3D.MeshResults = null;
            }
        }

        /// <summary>
        /// Drops only the ELU results and ELU envelopes. ELS, 3D and mesh results stay, so ELS
        /// summaries can still be built afterwards.
        /// </summary>
        public void ClearULSResults()
        {
            Phasage.ResultatsEnveloppesELU.Clear();

            foreach (var phase in Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (phase.ResultatsELU != null)
                {
                    phase.ResultatsELU.LignesResultats.Clear();
                    phase.ResultatsELU = null;
                }
            }
        }

        /// <summary>
        /// Gathers print lines for one category. Soils give initial layers, then redefinitions,
        /// then backfills. The wall gives initial sections, stiffness changes, then raisings.
        /// Anchorages give tie-backs, then link anchorages. Any other category yields an empty
        /// list.
        /// </summary>
        public List<LineToPrintWizard> GetAllLinesToPrintWizard(Printing.LineToPrintType lineType, IKeriselAbsiReader reader)
        {
            var list = new List<LineToPrintWizard>();
            switch (lineType)
            {
                case Printing.LineToPrintType.Sols:
                    list.AddRange(GetAllLinesToPrintWizardSolsInitiaux(reader));
                    list.AddRange(GetAllLinesToPrintWizardSolsModificationSol(reader));
                    list.AddRange(GetAllLinesToPrintWizardSolsRemblais(reader));
                    break;
                case Printing.LineToPrintType.Ecran:
                    list.AddRange(GetAllLinesToPrintWizardEcranInitial());
                    list.AddRange(GetAllLinesToPrintWizardModificationEcran());
                    list.AddRange(GetAllLinesToPrintWizardRehausseEcran());
                    break;
                case Printing.LineToPrintType.Ancrages:
                    list.AddRange(GetAllLinesToPrintWizardTirants());
                    list.AddRange(GetAllLinesToPrintWizardAncragesLiaison());
                    break;
            }

            return list;
        }

        /// <summary>
        /// Returns an empty string when no check is requested (isAmretain false), or when the first
        /// section's EI product equals the EI of the sheet pile selected in its assistant and is
        /// not zero. A mismatch or a zero EI gives the SelectedPileNotInDB message, formatted with
        /// the localized name of the given screen. No section, or no sheet-pile assistant, gives
        /// the NoPileSelected message. Only the first section is checked.
        /// </summary>
        public string CheckSelectedPiles(Project.EnumEcran ecran, bool isAmretain)
        {
            var result = string.Empty;
            if (!isAmretain)
                return result;
            if (ProprietesEcran.Sections.Count > 0 && ProprietesEcran.Sections[0].AssistantParoi.AssistantParoiRideauPalplanche != null)
            {
                var inertieSection = ProprietesEcran.Sections[0].ProduitInertieSection;
                var eiPile = ProprietesEcran.Sections[0].AssistantParoi.AssistantParoiRideauPalplanche.GetEIValueFromSelectedPile();

                if ((inertieSection.Value != eiPile.Value) || inertieSection.Value == 0)
                {
                    result = Project.Localizer["CommonMessages.SelectedPileNotInDB", Localization.LocalizedGroup.Messages];
                    // The screen name is looked up in the enumerations group under a key built
                    // from the enum member's name, so each member needs a matching localized
                    // entry.
                    var tag = $"EnumEcran.{Enum.GetName(typeof(Project.EnumEcran), ecran)}";
                    var ecranText = Project.Localizer[tag, Localization.LocalizedGroup.Enumerations];
                    result = string.Format(result, ecranText);
                }
            }
            else
            {
                result = Project.Localizer["CommonMessages.NoPileSelected", Localization.LocalizedGroup.Messages];
            }
            return result;
        }

        /// <summary>
        /// One block per initial layer, in the current list order, each labelled with the localized
        /// initial-soil caption.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsInitiaux(IKeriselAbsiReader reader)
        {
            var wizards = new List<LineToPrintWizard>();
            
            foreach (var soil in CouchesSol)
            {
                wizards.AddRange(soil.GetAllLinesToPrintWizard(Project.Localizer["KReaPrintAssistantsTab.SolInitial", Localization.LocalizedGroup.Controls], reader));
            }

            return wizards;
        }

        /// <summary>
        /// One block per backfill action, printing its backfill soil and labelled with the backfill
        /// caption and the phase's position in the ordered list.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsRemblais(IKeriselAbsiReader reader)
        {
            var wizards = new List<LineToPrintWizard>();
            var remblais = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.Remblaiement, false);
            foreach (ActionRemblaiement actionRemblaiement in remblais)
            {
                var content = $"{Project.Localizer["KReaPrintAssistantsTab.Remblaiement", Localization.LocalizedGroup.Controls]} ({Project.Localizer["KReaPrintAssistantsTab.Phase", Localization.LocalizedGroup.Controls]} {actionRemblaiement.ParentPhase.IndexInOrderedPhaseList})";
                wizards.AddRange(actionRemblaiement.SolRemblai.GetAllLinesToPrintWizard(content, reader));
            }
            return wizards;
        }

        /// <summary>
        /// Redefinitions print the soil as it is after modification, labelled with the phase's
        /// position in the ordered list.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardSolsModificationSol(IKeriselAbsiReader reader)
        {
            var wizards = new List<LineToPrintWizard>();
            var modificationSols = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.RedefinitionCouchesSols, false);
            foreach (ActionRedefinitionCouchesSols actionModifSol in modificationSols)
            {
                var content = $"{Project.Localizer["KReaPrintAssistantsTab.Modification", Localization.LocalizedGroup.Controls]} ({Project.Localizer["KReaPrintAssistantsTab.Phase", Localization.LocalizedGroup.Controls]} {actionModifSol.ParentPhase.IndexInOrderedPhaseList})";
                wizards.AddRange(actionModifSol.SolApresModifications.GetAllLinesToPrintWizard(content, reader));
            }
            return wizards;
        }

        /// <summary>
        /// One line per wall section, all under the same localized initial-wall caption.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardEcranInitial()
        {
            var wizards = new List<LineToPrintWizard>();
            foreach (var section in ProprietesEcran.Sections)
            {
                wizards.Add(section.AssistantParoi.GetLineToPrintWizard(Project.Localizer["KReaPrintAssistantsTab.EcranInitial", Localization.LocalizedGroup.Controls]));
            }

            return wizards;
        }

        /// <summary>
        /// Each stiffness-change action is cast to ActionModificationRaideurEcran to print its wall
        /// assistant, so only that type may be returned for this enum value.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardModificationEcran()
        {
            var wizards = new List<LineToPrintWizard>();
            var modificationEcrans = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.ModificationRaideurEcran, false);
            foreach (var actionModifEcran in modificationEcrans)
            {
                var content = $"{Project.Localizer["KReaPrintAssistantsTab.ModificationRaideurEcran", Localization.LocalizedGroup.Controls]} ({Project.Localizer["KReaPrintAssistantsTab.Phase", Localization.LocalizedGroup.Controls]} {actionModifEcran.ParentPhase.IndexInOrderedPhaseList})";
                wizards.Add(((ActionModificationRaideurEcran)actionModifEcran).AssistantParoi.GetLineToPrintWizard(content));
            }

            return wizards;

        }

        /// <summary>
        /// Raising actions print their wall assistant the same way, labelled with the phase's
        /// position.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardRehausseEcran()
        {
            var wizards = new List<LineToPrintWizard>();
            var rehaussementEcrans = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.RehausseEcran, false);
            foreach (var actionModifEcran in rehaussementEcrans)
            {
                var content = $"{Project.Localizer["KReaPrintAssistantsTab.RehausseEcran", Localization.LocalizedGroup.Controls]} ({Project.Localizer["KReaPrintAssistantsTab.Phase", Localization.LocalizedGroup.Controls]} {actionModifEcran.ParentPhase.IndexInOrderedPhaseList})";
                wizards.Add(((ActionRehausseEcran)actionModifEcran).AssistantParoi.GetLineToPrintWizard(content));
            }

            return wizards;

        }

        /// <summary>
        /// Tie-backs without an AssistantTirantv2 produce no line; the others are identified by
        /// their action number.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardTirants()
        {
            var wizards = new List<LineToPrintWizard>();
            var actionTirants = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.Tirant, false);
            foreach (ActionTirant actionTirant in actionTirants)
            {
                if (actionTirant.AssistantTirantv2 != null)
                {
                    wizards.Add(actionTirant.AssistantTirantv2.GetLineToPrintWizard(actionTirant.NumeroAction));
                }
            }

            return wizards;
        }

        /// <summary>
        /// Link anchorages follow the same rule: an action without an assistant produces no line.
        /// </summary>
        private List<LineToPrintWizard> GetAllLinesToPrintWizardAncragesLiaison()
        {
            List<LineToPrintWizard> wizards = new List<LineToPrintWizard>();
            List<KReaAction> actionAncrages = ActionHelper.GetAllActionsOfType(Phasage, EnumActions.AncrageLiaison, false);

            foreach (ActionAncrageLiaison actionAncrage in actionAncrages)
            {
                if (actionAncrage.AssistantAncrageLiaison != null)
                {
                    wizards.Add(actionAncrage.AssistantAncrageLiaison.GetLineToPrintWizard(actionAncrage.NumeroAction));
                }
            }

            return wizards;
        }

        #region IEventSource Membres

        public event Action<DonneesProjet> Updated;
        public event Action<DonneesProjet> SaveTo;
        public event Action<DonneesProjet> ShallUnsubscribe;

        /// <summary>
        /// Raises SaveTo before Updated, so save handlers run first. SaveTo is invoked directly and
        /// therefore needs at least one subscriber, while Updated is raised only if it has
        /// subscribers.
        /// </summary>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            SaveTo(this);
            Updated?.Invoke(this);
        }

        /// <summary>
        /// Acts only when no source type is given or it matches this object's runtime type. Updated
        /// and SaveTo then lose all subscribers, ShallUnsubscribe is raised once so listeners can
        /// detach, and it is then cleared too.
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            if (mySourceType == null || mySourceType == GetType())
            {
                Updated = null;
                SaveTo = null;
                ShallUnsubscribe?.Invoke(this);
                ShallUnsubscribe = null;
            }
        }

        #endregion

        /// <summary>
        /// Inserts at the caller's index and renumbers without sorting, so the chosen position
        /// holds until the next sort by the setter, AddSoil or CheckIntegrity. atIndex must lie
        /// between 0 and the count, as List.Insert requires.
        /// </summary>
        public void InsertCouchesSol(int atIndex, Soil newSoil)
        {
            _couchesSol.Insert(atIndex, newSoil);
            CalculateSoilIndexes();
        }

        /// <summary>
        /// Removes the first occurrence with List.Remove and renumbers the rest. For example,
        /// removing number 2 of three layers turns the old number 3 into 2. A soil not in the list
        /// leaves the order unchanged and is only followed by a renumbering.
        /// </summary>
        public void RemoveSoil(Soil soilToEdit)
        {
            _couchesSol.Remove(soilToEdit);
            CalculateSoilIndexes();
        }

        /// <summary>
        /// Returns the phase at the project's SelectedPhaseIndex in branch-hierarchy order, so that
        /// index must be valid for this phasing.
        /// </summary>
        public Phase GetSelectedPhase()
        {
            return Phasage.GetPhasesOrderedByBranchHierarchy()[ParentProject.SelectedPhaseIndex];
        }
    }
}
