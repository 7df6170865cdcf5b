/*
 * Loads the results of load-combination phases from a zipped result archive into a
 * ResultatsCombinaisons, with ELS entries and, when requested, ELU entries for each combination
 * phase and each wall. A public call maps the requested combinations of a phase to combination
 * phase numbers, opens the archive once and runs the loaders in a fixed order: ELS tables, ELS
 * synthesis, ELS anchors, the ELU blocks when ELU checks are enabled, then the iteration log. The
 * first ELS table reader probes its entry's header and sets the binary-or-text flag that every
 * later reader branches on. It and the ELU loader also create the list entries that the later
 * readers fill by index. Binary paths walk the phase-number list in order, and text paths scan
 * every row and keep those whose phase number is in the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Serialization;
using System.Linq;
using System.Text;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Decodes combination results for one project. The phase lists of each wall are captured at
    /// construction and indexed by the IndexInOrderedPhaseList of the phase passed to the public
    /// methods.
    /// </summary>
    internal class K0CombinaisonsDecoder : ICombinaisonsDecoder
    {
        /// <summary>
        /// Provides the options, the per-wall project data and the path of the result archive, and
        /// is read on every load.
        /// </summary>
        private readonly Project _project;
        /// <summary>
        /// Reset and then set by ChargeResultatsCombinaisonsTableauxELS from the header of its
        /// entry at the start of each load. Every reader that runs after it uses this flag to pick
        /// its binary or text path, so that reader has to run first.
        /// </summary>
        private bool _estBinaire;
        /// <summary>
        /// Computed once so the constructor can decide whether to build the second wall's phase
        /// list. The loaders test the project type again on their own and do not read this field.
        /// </summary>
        private readonly bool _isDoubleWall;
        /// <summary>
        /// First-wall phases in branch-hierarchy order. The IndexInOrderedPhaseList of the phase
        /// being loaded selects the matching first-wall phase here, so the two orderings have to
        /// agree.
        /// </summary>
        private readonly List<Phase> _firstWallPhases;
        /// <summary>
        /// Second-wall phases in the same order, or null when the project is not double wall. It is
        /// read only on paths guarded by a DoubleParoi test.
        /// </summary>
        private readonly List<Phase> _secondWallPhases;

        /// <summary>
        /// Creation goes through this factory because the constructor is private.
        /// </summary>
        public static K0CombinaisonsDecoder GetNewInstance(Project projet)
        {
            return new K0CombinaisonsDecoder(projet);
        }

        private K0CombinaisonsDecoder(Project projet)
        {
            _project = projet;
            _isDoubleWall = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi;
            // Both walls are ordered the same way so that one index, taken from the phase being
            // loaded, finds the corresponding phase on each wall.
            _firstWallPhases = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            _secondWallPhases = _isDoubleWall ? _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy() : null;
        }

        /// <summary>
        /// Returns the results of every combination requested for the phase, with the envelope
        /// computed. When combinations are disabled, the returned object holds only an empty
        /// first-wall result and the archive is not opened.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonsForPhase(Phase phase)
        {
            ResultatsCombinaisons resultatsComb = new ResultatsCombinaisons { ResultatEcran1=new ResultatsCombinaisonsEcran()};

            if (_project.ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                TableauCombinaisons tab = _project.ProjectOptions.CombinaisonsDeCharges;
                // The requested combinations are looked up by the phase's position in the ordered
                // phase list, not by the phase object itself.
                List<Combinaison> lstComb = tab.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList);
                // The phase numbers keep the order of lstComb, so entry i of every result list
                // built later belongs to lstComb[i]. For example, if combinations A and B map to
                // phase numbers 12 and 15, the list is [12, 15] and ResultatsELS[1] then holds B's
                // results.
                List<int> lstPhaseComb = new List<int>();
                foreach (Combinaison comb in lstComb)
                    lstPhaseComb.Add(tab.GetNumeroPhaseCombinaison(phase.IndexInOrderedPhaseList, comb));
                ChargeResultatsCombinaisons(resultatsComb,phase, lstPhaseComb);
                // The envelope is computed only after every combination entry has been filled.
                resultatsComb.CalculeEnveloppe();
            }
            return resultatsComb;
        }

        /// <summary>
        /// Loads a single combination of the phase. The phase-number list has one element, so each
        /// result list gets one entry. No envelope is computed, and the combinations' enabled flag
        /// is not checked.
        /// </summary>
        public ResultatsCombinaisons GetResultatsCombinaisonForPhase(Phase phase, Combinaison combinaison)
        {
            ResultatsCombinaisons resultatsComb = new ResultatsCombinaisons();
            TableauCombinaisons tab = _project.ProjectOptions.CombinaisonsDeCharges;
            // The combination is converted to its combination phase number the same way as in the
            // multi-combination method.
            List<int> lstPhaseComb = new List<int> { tab.GetNumeroPhaseCombinaison(phase.IndexInOrderedPhaseList, combinaison) };
            ChargeResultatsCombinaisons(resultatsComb, phase, lstPhaseComb);
            return resultatsComb;
        }


        /// <summary>
        /// Opens the archive once and disposes it after all readers finish. ELS data loads first,
        /// because it sets _estBinaire, creates the ELS entries and provides the CoteButee that the
        /// ELU synthesis needs. The iteration log loads last because it writes onto entries the
        /// earlier readers created.
        /// </summary>
        private void ChargeResultatsCombinaisons(ResultatsCombinaisons result, Phase phaseMere, List<int> listePhasesCombinaisons)
        {
            using (ZipFile zip1 = ZipFile.Read(_project.GetResultFilePath()))
            {
                ChargeResultatsCombinaisonsELS(zip1, result, listePhasesCombinaisons);
                // ELU entries are created and filled only when ELU checks are enabled, so
                // ResultatsELU stays empty otherwise.
                if (_project.ProjectOptions.EffectuerVerificationsELU)
                    ChargeResultatsCombinaisonsELU(zip1, result, phaseMere, listePhasesCombinaisons);
                ChargeResultatsLogInfos(zip1, result, listePhasesCombinaisons);
            }
        }

        /// <summary>
        /// Loads the ELS tables, synthesis and anchor forces, then computes min/max on every ELS
        /// entry of each wall.
        /// </summary>
        private void ChargeResultatsCombinaisonsELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            // This reader has to come first. It decides binary versus text and adds the ELS
            // entries that the synthesis and anchor readers then index.
            ChargeResultatsCombinaisonsTableauxELS(zip1, result, listePhasesCombinaisons);
            ChargeResultatsCombinaisonsSyntheseELS(zip1, result, listePhasesCombinaisons);
            ChargeResultatsCombinaisonsAncragesELS(zip1, result, listePhasesCombinaisons);
            // Min/max runs only after all three ELS readers have written their data.
            foreach (ResultatsELS resELS in result.ResultatEcran1.ResultatsELS)
                resELS.CalculeMinMax();
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                foreach (ResultatsELS resELS in result.ResultatEcran2.ResultatsELS)
                    resELS.CalculeMinMax();
        }

        /// <summary>
        /// Reads the iteration log. Each row holds a flag, a combination phase number and an
        /// iteration count, and the row updates the iteration count and convergence of the matching
        /// entries. Convergence is chained in file order: once one row fails, every later row of
        /// the same kind is also marked as not converged.
        /// </summary>
        private void ChargeResultatsLogInfos(ZipFile zip1, ResultatsCombinaisons resultComb, List<int> listePhasesCombinaisons)
        {
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.info");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                {
                    // konv1OK tracks ELS convergence and konv2OK tracks ELU convergence. Each
                    // holds the result of the last row of its kind, so one failure carries
                    // forward. For example, with a limit of 50 and ELS counts 12, 60 and 8,
                    // AConverge becomes true, false, false.
                    int indexPhaseComb = -1;
                    bool konv1OK = true;
                    bool konv2OK = true;
                    while (!srTableau.EndOfStream)
                    {
                        double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                        // Empty arrays, such as blank lines, are skipped before columns 0 to 2 are
                        // read.
                        if (tab.Length == 0) continue;
                        int konv = (int)tab[0];
                        int numPhase = (int)tab[1];
                        int iter = (int)tab[2];
                        // Rows of phases outside the list are ignored. The row's position in the
                        // list selects the entry it updates.
                        if (listePhasesCombinaisons.Contains(numPhase))
                        {
                            indexPhaseComb = listePhasesCombinaisons.IndexOf(numPhase);
                            // Flag 1 marks an ELS row: the count overwrites NbIterations, and
                            // convergence needs the count to be strictly below the per-phase
                            // limit.
                            if (konv == 1)
                            {
                                resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].NbIterations = iter;
                                resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].AConverge = konv1OK && iter < _project.ProjectOptions.NbIterationParPhase.Value;
                                konv1OK = resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].AConverge;
                            }
                            else
                            {
                                // Any other flag is treated as an ELU row. The ELU entry keeps the
                                // largest count seen, and both the ELS and ELU convergence are
                                // re-evaluated against the limit and chained.
                                if (resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].NbIterations < iter)
                                    resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].NbIterations = iter;
                                resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].AConverge = konv1OK && resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                konv1OK = resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].AConverge;
                                resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].AConverge = konv2OK && resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                konv2OK = resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].AConverge;
                            }

                            // The log has no wall column, so for a double wall the second wall
                            // receives copies of the first wall's counts and flags. ELU values are
                            // copied only when ELU checks are enabled.
                            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                            {
                                resultComb.ResultatEcran2.ResultatsELS[indexPhaseComb].NbIterations = resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].NbIterations;
                                resultComb.ResultatEcran2.ResultatsELS[indexPhaseComb].AConverge = resultComb.ResultatEcran1.ResultatsELS[indexPhaseComb].AConverge;
                                if (_project.ProjectOptions.EffectuerVerificationsELU)
                                {
                                    resultComb.ResultatEcran2.ResultatsELU[indexPhaseComb].NbIterations = resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].NbIterations;
                                    resultComb.ResultatEcran2.ResultatsELU[indexPhaseComb].AConverge = resultComb.ResultatEcran1.ResultatsELU[indexPhaseComb].AConverge;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Creates one ELU entry per combination phase for each wall before any reader runs.
        /// ResultatsELUMEL is used when that wall's phase is EcranConsole, and ResultatsELUMISS
        /// otherwise. The readers below cast entries to these types and rely on this choice.
        /// </summary>
        private void ChargeResultatsCombinaisonsELU(ZipFile zip1, ResultatsCombinaisons result, Phase phase, List<int> listePhasesCombinaisons)
        {
            for (int i = 0; i < listePhasesCombinaisons.Count; i++)
            {
                // The entry type depends on the wall's own phase, so the two walls of a
                // double-wall project can get different entry types for the same combination.
                if(_firstWallPhases[phase.IndexInOrderedPhaseList].EcranConsole)
                    result.ResultatEcran1.ResultatsELU.Add(new ResultatsELUMEL());
                else
                    result.ResultatEcran1.ResultatsELU.Add(new ResultatsELUMISS());
                if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                {
                    if (_secondWallPhases[phase.IndexInOrderedPhaseList].EcranConsole)
                        result.ResultatEcran2.ResultatsELU.Add(new ResultatsELUMEL());
                    else
                        result.ResultatEcran2.ResultatsELU.Add(new ResultatsELUMISS());
                }
            }

            // The synthesis loads before the tables because ChargeResultatsELUPhase reads
            // VerifDefButMEL, which the synthesis fills.
            ChargeResultatsCombinaisonsSyntheseELU(zip1, result, listePhasesCombinaisons, phase);
            ChargeResultatsCombinaisonsTableauxELU(zip1, result, listePhasesCombinaisons, phase);
            // Characteristic tables come after the tables because they write into LignesResultats
            // rows by computed index, so those rows must already exist.
            ChargeResultatsCombinaisonsTableauxCaractELU(zip1, result, listePhasesCombinaisons, phase);
            ChargeResultatsCombinaisonsSyntheseCaractELU(zip1, result, listePhasesCombinaisons, phase);
            // Anchor forces and Kranz checks are loaded only when the phase is anchored. The Kranz
            // reader casts its entries to ResultatsELUMISS.
            if (phase.EcranAncre)
            {
                ChargeResultatsCombinaisonsAncragesELU(zip1, result, listePhasesCombinaisons);
                ChargeResultatsCombinaisonsELUKRZ(zip1, result, listePhasesCombinaisons);
            }
            // Min/max and the calculated-value bounds are updated only once every ELU reader has
            // finished.
            foreach (ResultatsELU resELU in result.ResultatEcran1.ResultatsELU)
            {
                resELU.CalculeMinMax();
                resELU.UpdateMinMaxValeurCalcul();
            }
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                foreach (ResultatsELU resELU in result.ResultatEcran2.ResultatsELU)
                {
                    resELU.CalculeMinMax();
                    resELU.UpdateMinMaxValeurCalcul();
                }
        }

        /// <summary>
        /// Loads the ELU result rows. The binary path reads each wall's block per phase through
        /// ChargeResultatsELUPhase. The text path picks one of three entries based on the mother
        /// phase.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phaseMere)
        {
            if (_estBinaire)
            {
                // Blocks are read for each phase in list order, first wall before second wall, so
                // entry indexes follow the list.
                bool isDouble = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi;
                int indexPhaseComb = -1;

                foreach (int numPhase in listePhasesCombinaisons)
                {
                    indexPhaseComb++;
                    ChargeResultatsELUPhase(zip1, result.ResultatEcran1.ResultatsELU[indexPhaseComb], phaseMere, numPhase, 1, isDouble);
                    if(isDouble)
                        ChargeResultatsELUPhase(zip1, result.ResultatEcran2.ResultatsELU[indexPhaseComb], phaseMere, numPhase, 2, isDouble);
                }
            }
            //Table de résultat 1
            else
            {
                // The entry name depends on the mother phase. A console phase using MethodeF reads
                // file.ok072, any other console phase reads file.ok082, and a non-console phase
                // reads file.ok062.
                string fileok0;
                if (phaseMere.EcranConsole)
                    if (phaseMere.GetActionMEL().CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeF)
                        fileok0 = "file.ok072";
                    else
                        fileok0 = "file.ok082";
                else
                    fileok0 = "file.ok062";
                ZipEntry ze1 = zip1.FindFirst(item => item.FileName == fileok0);
                using (MemoryStream memoryStreamTableau = new MemoryStream())
                {
                    ze1.Extract(memoryStreamTableau);
                    memoryStreamTableau.Position = 0;
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        int nNumPhasePrec = 0;
                        int indexPhaseComb = -1;
                        int ecran = 0;
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            // Rows with two values or fewer carry no result data and are skipped.
                            if (tab.Count() <= 2) continue;
                            int nNumPhaseComb = Convert.ToInt32(tab[0]);
                            int ec = Convert.ToInt32(tab[1]);
                            if (!listePhasesCombinaisons.Contains(nNumPhaseComb)) continue;
                            // A wall column of 1 selects the first wall, and any other value
                            // selects the second wall.
                            List<ResultatsELU> lstResult = ec == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;

                            // The rows fill the entry created for their combination phase, on
                            // a phase change and when wall 2 starts within a phase.
                            if (nNumPhaseComb != nNumPhasePrec || ecran != ec && ec == 2)
                            {
                                nNumPhasePrec = nNumPhaseComb;
                                indexPhaseComb = listePhasesCombinaisons.IndexOf(nNumPhaseComb);
                                ecran = ec;
                            }

                            // The line parser follows the same console test as the entry name, so
                            // both walls use the parser chosen for the mother phase.
                            if (phaseMere.EcranConsole)
                                lstResult[indexPhaseComb].LignesResultats.Add(K0Tools.Getok0782LineToResultat(tab));
                            else
                                lstResult[indexPhaseComb].LignesResultats.Add(K0Tools.Getok062LineToResultat(tab));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one wall's ELU rows for one combination phase from binary data. numEcran selects
        /// the wall's phase, and its console flag, the membrane flag and the MEL SSIM result flag
        /// tell the shared reader how to read the block.
        /// </summary>
        private void ChargeResultatsELUPhase(ZipFile zip1, ResultatsELU resultats, Phase phaseMere, int numPhase, int numEcran, bool isDouble)
        {
            // The phase is taken from the wall's own list at the mother phase's index, not from
            // the mother phase directly.
            Phase phase = numEcran == 1 ? _firstWallPhases[phaseMere.IndexInOrderedPhaseList] : _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
            bool membranemel = false;
            if (phase.EcranConsole)
            {
                ActionCoefficientMEL mel = phase.GetActionMEL();
                // This cast holds because ChargeResultatsCombinaisonsELU created a ResultatsELUMEL
                // for every phase whose wall is EcranConsole.
                ResultatsELUMEL melEtat = (ResultatsELUMEL)resultats;
                // The membrane variant applies only with MEL method MethodeD and when the deferred-butt
                // method already succeeded, which requires the MEL synthesis to have been loaded
                // first.
                membranemel = mel != null && mel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD && melEtat.VerifDefButMEL.MethodeDReussie;
            }
            K0Tools.ChargeBinaryResultatsELUPhase(zip1, numPhase, numEcran, resultats, phase.EcranConsole, membranemel, isDouble, phase.IsMelWithSsimResult());
        }


        /// <summary>
        /// Writes characteristic values from file.ok021 into ELU rows that the table reader already
        /// created. A record's row and column select the row within its entry.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxCaractELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phase)
        {
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok021");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                // indexPhaseComb counts distinct listed phase numbers in the order they appear in
                // the file. The n-th such phase fills list position n, so records have to follow
                // the list's phase order.
                int phasePrec = 0;
                int indexPhaseComb = -1;
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        // Header bytes are skipped: 4 bytes, plus 4 more for a double wall.
                        binTab.BaseStream.Seek(4, SeekOrigin.Begin);
                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                            binTab.BaseStream.Seek(4, SeekOrigin.Current);
                        while (binTab.BaseStream.Position < binTab.BaseStream.Length)
                        {
                            // Each record begins with four Int16 values (8 bytes): phase, wall,
                            // row and column. The payload follows.
                            int numPhase = binTab.ReadInt16();
                            int numEcran = binTab.ReadInt16();
                            int row = binTab.ReadInt16();
                            int column = binTab.ReadInt16();
                            if (listePhasesCombinaisons.Contains(numPhase))
                            {
                                if (numPhase != phasePrec)
                                {
                                    indexPhaseComb++;
                                    phasePrec = numPhase;
                                }
                                // Despite its name, this flag holds whether the record's wall
                                // phase is EcranConsole. Console walls get no characteristic rows.
                                bool membranemel = numEcran == 1 ? _firstWallPhases[phase.IndexInOrderedPhaseList].EcranConsole
                                                                 : _secondWallPhases[phase.IndexInOrderedPhaseList].EcranConsole;
                                if (!membranemel)
                                {
                                    // Each row takes two consecutive slots. For example, row 3,
                                    // column 2 gives (3 − 1) × 2 + 2 − 1 = 5.
                                    int index = (row - 1) * 2 + column - 1;
                                    LigneResultatsELU ligne = numEcran == 1 ? result.ResultatEcran1.ResultatsELU[indexPhaseComb].LignesResultats[index]
                                                                         : result.ResultatEcran2.ResultatsELU[indexPhaseComb].LignesResultats[index];
                                    K0Tools.ReadBinaryLineToResultat(binTab, ligne, -1);
                                }
                                else
                                    binTab.BaseStream.Seek(316, SeekOrigin.Current);
                            }
                            else
                                binTab.BaseStream.Seek(316, SeekOrigin.Current);
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            // Text rows carry phase, wall, row and column in columns 0 to 3,
                            // followed by the values that Setok021LineToResultat reads.
                            int numPhase = Convert.ToInt32(tab[0]);
                            int ecran = Convert.ToInt32(tab[1]);
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            if (numPhase != phasePrec)
                            {
                                indexPhaseComb++;
                                phasePrec = numPhase;
                            }
                            // The text path tests the mother phase's console flag for both walls,
                            // unlike the binary path, which tests each wall.
                            if (!phase.EcranConsole)
                            {
                                // This uses the same slot formula as the binary path, applied to
                                // the row and column columns.
                                int index = Convert.ToInt32(tab[2] - 1) * 2 + Convert.ToInt32(tab[3] - 1);
                                LigneResultatsELU ligne = ecran == 1 ? result.ResultatEcran1.ResultatsELU[indexPhaseComb].LignesResultats[index]
                                                                     : result.ResultatEcran2.ResultatsELU[indexPhaseComb].LignesResultats[index];
                                K0Tools.Setok021LineToResultat(tab, ligne);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the characteristic mobilised and mobilisable passive resultants and their ratios
        /// on each side. Each value is stored on the ELU entry of the record's wall.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseCaractELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phase)
        {
            int nNumPhasePrec = 0;
            ResultatsELU resELU;
            int indexPhaseComb = -1;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok023");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;

                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        while (binTab.BaseStream.Position < binTab.BaseStream.Length)
                        {
                            // A binary record is two Int16 values followed by six doubles.
                            int numPhase = binTab.ReadInt16();
                            int numEcran = binTab.ReadInt16();
                            if (listePhasesCombinaisons.Contains(numPhase))
                            {
                                List<ResultatsELU> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                                // The counter moves to the next list position at each new listed
                                // phase number, so records have to follow the list's phase order.
                                if (numPhase != nNumPhasePrec)
                                {
                                    indexPhaseComb++;
                                    nNumPhasePrec = numPhase;
                                }
                                resELU = lstResult[indexPhaseComb];
                                resELU.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = binTab.ReadDouble();
                                resELU.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = binTab.ReadDouble();
                                resELU.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = binTab.ReadDouble();
                                resELU.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = binTab.ReadDouble();
                                resELU.RapportButeesCaracteristiquesGauche.Value = binTab.ReadDouble();
                                resELU.RapportButeesCaracteristiquesDroite.Value = binTab.ReadDouble();
                                // ActualiseCoteButee runs only after all six values are set, since
                                // it works from them and the phase.
                                resELU.ActualiseCoteButee(phase);
                            }
                            else
                                binTab.BaseStream.Seek(48, SeekOrigin.Current);
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = (int)tab[0];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            // A wall column of 1 selects the first wall's list, and any other
                            // value selects the second wall's list.
                            List<ResultatsELU> lstResult = (int)tab[1] == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            resELU = lstResult[indexPhaseComb];
                            K0Tools.Setok023LineToResultat(tab, resELU);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads Kranz verification lines into ResultatsELUMISS entries. Each header or text row
        /// also sets the side of the massif, and the lines are appended to the entry's list.
        /// </summary>
        private void ChargeResultatsCombinaisonsELUKRZ(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            int nNumPhasePrec = 0;
            int indexPhaseComb = -1;

            ResultatsELUMISS einssY;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.okz01");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;

                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        while (binTab.BaseStream.Position < binTab.BaseStream.Length)
                        {
                            int numPhase = binTab.ReadInt16();
                            int numEcran = binTab.ReadInt16();
                            // Each binary block starts with four Int16 values: phase, wall, side
                            // and the number of following lines.
                            int cote = binTab.ReadInt16();
                            int nbLignesKrZ = binTab.ReadInt16();
                            // A listed phase whose header announces zero lines consumes only its
                            // header and does not advance indexPhaseComb.
                            if (listePhasesCombinaisons.Contains(numPhase) && nbLignesKrZ > 0)
                            {
                                if (numPhase != nNumPhasePrec)
                                {
                                    indexPhaseComb++;
                                    nNumPhasePrec = numPhase;
                                }
                                List<ResultatsELU> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                                einssY = (ResultatsELUMISS)lstResult[indexPhaseComb];
                                // The list is created on first use and then appended to, so
                                // several headers for the same phase and wall add up to one list.
                                if (einssY.VerifBilanKranz.LignesVerifBilanKranz == null)
                                    einssY.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                // A side value of 1 means left and any other value means right.
                                // When a phase has several headers, the last one wins.
                                einssY.VerifBilanKranz.CoteMassif = cote == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;
                                for (int i = 0; i < nbLignesKrZ; i++)
                                {
                                    // Each line repeats the phase, wall and side Int16 values.
                                    // They are read into the loop variables, and
                                    // ReadBinaryLineELUKRZ then reads the rest of the line.
                                    numPhase = binTab.ReadInt16();
                                    numEcran = binTab.ReadInt16();
                                    cote = binTab.ReadInt16();
                                    LigneVerifBilanKranz newLine = new LigneVerifBilanKranz();
                                    K0Tools.ReadBinaryLineELUKRZ(binTab, newLine, -1);
                                    einssY.VerifBilanKranz.LignesVerifBilanKranz.Add(newLine);
                                }
                            }
                            else if (nbLignesKrZ > 0)
                                binTab.BaseStream.Seek(nbLignesKrZ * (4 + 18 * 8), SeekOrigin.Current);
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            // Text lines shorter than 23 values are not Kranz lines.
                            if (tab.Count() < 23) continue;
                            int numPhase = (int)tab[0];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;

                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            // The cast needs the entry to be a ResultatsELUMISS, which is the type
                            // created for non-console walls.
                            einssY = (ResultatsELUMISS)(((int)tab[1] == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU)[indexPhaseComb]);
                            if (einssY.VerifBilanKranz.LignesVerifBilanKranz == null)
                                einssY.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();

                            // Column 2 gives the side with the same rule as the binary header: 1
                            // is left and any other value is right.
                            einssY.VerifBilanKranz.CoteMassif = tab[2] == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;
                            LigneVerifBilanKranz ligne = new LigneVerifBilanKranz();
                            K0Tools.ChargeResultatsELUKRZ(ligne, tab);
                            einssY.VerifBilanKranz.LignesVerifBilanKranz.Add(ligne);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads ELU anchor forces from file.ok065 into each entry's ResultatsEffortsAncrages,
        /// keyed by action.
        /// </summary>
        private void ChargeResultatsCombinaisonsAncragesELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok065");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                if (_estBinaire)
                {
                    int indexPhaseComb = -1;
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> einssY1 = result.ResultatEcran1.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages;
                            // For a single-wall project the second dictionary is null. The helper
                            // then receives only the first wall's dictionary.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> einssY2 = _project.ProjectOptions.TypeProjet == EnumTypeProjet.MonoParoi ? null : result.ResultatEcran2.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages;
                            // The same reader carries on from where the previous call stopped, so
                            // blocks are consumed in list order, one call per phase.
                            K0Tools.ReadBinaryPhaseok1525(binTab, _project, einssY1, einssY2, numPhase);
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        int nNumPhasePrec = 0;
                        int indexPhaseComb = -1;
                        // The anchor lookup data is built once per read and shared by every line
                        // parser call.
                        var projectAnchorData = new ProjectAnchorData(_project);
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = Convert.ToInt32(tab[0]);
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            int ecran = Convert.ToInt32(tab[1]);
                            // The parser returns the action and its force results. For walls other
                            // than 4, the action's owning project data decides which wall receives
                            // them.
                            var resTuple = K0Tools.GetResultatAncrageFromok015Line(tab, projectAnchorData);
                            if (ecran == 4)
                            {
                                // Ecran 4 veut dire contrôle extérieur, dans ce cas on enregistre dans les 2 résultats de chaque écran.
                                result.ResultatEcran1.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                                result.ResultatEcran2.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                            }
                            else
                            {
                                // Sinon on a les deux résultats de l'écran correspondant
                                bool isFirstEcran = resTuple.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(_project.DonneesProjet1);
                                if (isFirstEcran)
                                    result.ResultatEcran1.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                                else
                                    result.ResultatEcran2.ResultatsELU[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the three synthesis readers, file.ok061, file.ok081 and file.ok071, in this order.
        /// Each reader fills only the entries of its own result type on the text path, and leaves
        /// the binary path to the K0Tools helper, which receives the wall phase.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELU(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phaseMere)
        {
            ChargeResultatsCombinaisonsSyntheseELUMISS(zip1, result, listePhasesCombinaisons, phaseMere);
            ChargeResultatsCombinaisonsSyntheseELUMELD(zip1, result, listePhasesCombinaisons, phaseMere);
            ChargeResultatsCombinaisonsSyntheseELUMELF(zip1, result, listePhasesCombinaisons, phaseMere);
        }

        /// <summary>
        /// Loads the MISS synthesis from file.ok061. Its binary path also needs the passive side
        /// from the ELS entries, so ELS synthesis must already be loaded.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMISS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phaseMere)
        {
            int nNumPhasePrec = 0;
            ResultatsELU resELU;
            int indexPhaseComb = -1;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok061");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;

                if (_estBinaire)
                {

                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;

                            resELU = result.ResultatEcran1.ResultatsELU[indexPhaseComb];
                            // The passive side comes from the ELS entry at the same index, which
                            // ChargeResultatsCombinaisonsSyntheseELS filled earlier.
                            EnumCoteParoi coteButee = result.ResultatEcran1.ResultatsELS[indexPhaseComb].CoteButee;
                            Phase phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok061(binTab, phase, resELU, coteButee, 1, numPhase);
                            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resELU = result.ResultatEcran2.ResultatsELU[indexPhaseComb];
                                coteButee = result.ResultatEcran2.ResultatsELS[indexPhaseComb].CoteButee;
                                // The second wall's block is read right after the first wall's
                                // block of the same phase.
                                K0Tools.ChargeResultatsELU_ChargeTableauxok061(binTab, phase, resELU, coteButee, 2, numPhase);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            // Text records span two lines. Both lines are read before the phase
                            // filter, so skipping a record keeps the pairing aligned.
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabFond = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = (int)tab[0];
                            int numEcran = (int)tab[1];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            List<ResultatsELU> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            // As in the binary readers, a wall of the other kind skips the block.
                            if (lstResult[indexPhaseComb] is ResultatsELUMISS miss)
                                K0Tools.Setok061LineToResultat(tab, tabFond, miss);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the MEL synthesis from file.ok081 and fills the ResultatsELUMEL entries.
        /// ChargeResultatsELUPhase later reads VerifDefButMEL from these entries.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMELD(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phaseMere)
        {
            int nNumPhasePrec = 0;
            ResultatsELU resELU;
            int indexPhaseComb = -1;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok081");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;

                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;

                            resELU = result.ResultatEcran1.ResultatsELU[indexPhaseComb];
                            var phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            // One helper call per wall per phase, first wall first, reading the
                            // stream sequentially.
                            K0Tools.ChargeResultatsELU_ChargeTableauxok081(binTab, phase, resELU, 1, numPhase);
                            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resELU = result.ResultatEcran2.ResultatsELU[indexPhaseComb];
                                K0Tools.ChargeResultatsELU_ChargeTableauxok081(binTab, phase, resELU, 2, numPhase);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            // Text records span four lines, all read before the phase filter so a
                            // skipped record does not shift the next one.
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob1 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob2 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob3 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = (int)tab[0];
                            int numEcran = (int)tab[1];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            List<ResultatsELU> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            if (lstResult[indexPhaseComb] is ResultatsELUMEL mel)
                                K0Tools.Setok081LineToResultat(tab, tabMob1, tabMob2, tabMob3, mel);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the MEL synthesis from file.ok071 into ResultatsELUMEL entries.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELUMELF(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons, Phase phaseMere)
        {
            int nNumPhasePrec = 0;
            ResultatsELU resELU;
            int indexPhaseComb = -1;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok071");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;

                            resELU = result.ResultatEcran1.ResultatsELU[indexPhaseComb];
                            var phase = _firstWallPhases[phaseMere.IndexInOrderedPhaseList];
                            // This follows the same sequential per-phase, per-wall pattern as the
                            // other binary synthesis readers.
                            K0Tools.ChargeResultatsELU_ChargeTableauxok071(binTab, phase, resELU, 1, numPhase);
                            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi)
                            {
                                phase = _secondWallPhases[phaseMere.IndexInOrderedPhaseList];
                                resELU = result.ResultatEcran2.ResultatsELU[indexPhaseComb];
                                K0Tools.ChargeResultatsELU_ChargeTableauxok071(binTab, phase, resELU, 2, numPhase);
                            }
                        }
                    }
                }
                else
                {
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        while (!srTableau.EndOfStream)
                        {
                            // Records span four lines. The first gives phase and wall, and only
                            // the three lines after it go to the parser.
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob2 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob3 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            double[] tabMob4 = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = (int)tab[0];
                            int numEcran = (int)tab[1];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            List<ResultatsELU> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELU : result.ResultatEcran2.ResultatsELU;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            if (lstResult[indexPhaseComb] is ResultatsELUMEL mel)
                                K0Tools.Setok071LineToResultat(tabMob2, tabMob3, tabMob4, mel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the ELS synthesis from file.ok013, including the CoteButee that the MISS synthesis
        /// reader later uses.
        /// </summary>
        private void ChargeResultatsCombinaisonsSyntheseELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok013");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                int nNumPhasePrec = 0;
                ResultatsELS resELS;
                int indexPhaseComb = -1;
                if (_estBinaire)
                {
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        bool isDouble = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi;
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;
                            resELS = result.ResultatEcran1.ResultatsELS[indexPhaseComb];
                            // ReadBinaryPhaseok13 consumes one block per call, given the phase
                            // number, the wall and the double-wall flag.
                            K0Tools.ReadBinaryPhaseok13(binTab, resELS, numPhase, 1, isDouble);
                            if (isDouble)
                            {
                                resELS = result.ResultatEcran2.ResultatsELS[indexPhaseComb];
                                K0Tools.ReadBinaryPhaseok13(binTab, resELS, numPhase, 2, isDouble);
                            }
                        }
                    }
                }
                else
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        // Rewinds the stream before the reader's first read so text parsing starts
                        // at the beginning.
                        memoryStreamTableau.Position = 0;
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = (int)tab[0];
                            int numEcran = (int)tab[1];
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            List<ResultatsELS> lstResult = numEcran == 1 ? result.ResultatEcran1.ResultatsELS : result.ResultatEcran2.ResultatsELS;
                            // The counter advances at each new listed phase number. Entries were
                            // created in list order by the table reader, so rows have to follow
                            // that order.
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            resELS = lstResult[indexPhaseComb];
                            K0Tools.Setok013LineToResultat(tab, resELS);
                        }
                    }
            }
        }

        /// <summary>
        /// Loads ELS anchor forces from file.ok015 into each ELS entry's ResultatsEffortsAncrages,
        /// split by wall like the ELU anchor reader.
        /// </summary>
        private void ChargeResultatsCombinaisonsAncragesELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok015");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                if (_estBinaire)
                {
                    int indexPhaseComb = -1;
                    bool isDouble = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi;
                    using (BinaryReader binTab = new BinaryReader(memoryStreamTableau))
                    {
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            indexPhaseComb++;
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> einssY1 = result.ResultatEcran1.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages;
                            // For a single-wall project no second dictionary is passed.
                            SerializableDictionary<KReaAction, ResultatsEffortsAncrage> einssY2 = isDouble ? result.ResultatEcran2.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages : null;
                            K0Tools.ReadBinaryPhaseok1525(binTab, _project, einssY1, einssY2, numPhase);
                        }
                    }
                }
                else
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        int nNumPhasePrec = 0;
                        int indexPhaseComb = -1;
                        // Built once and reused by every line parser call in this read.
                        var projectAnchorData = new ProjectAnchorData(_project);
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = Convert.ToInt32(tab[0]);
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            if (numPhase != nNumPhasePrec)
                            {
                                indexPhaseComb++;
                                nNumPhasePrec = numPhase;
                            }
                            int ecran = Convert.ToInt32(tab[1]);
                            // The action returned for the row identifies its project data, which
                            // decides the wall when the wall column is not 4.
                            var resTuple = K0Tools.GetResultatAncrageFromok015Line(tab, projectAnchorData);
                            if (ecran == 4)
                            {
                                // Ecran 4 veut dire contrôle extérieur, dans ce cas on enregistre dans les 2 résultats de chaque écran.
                                result.ResultatEcran1.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                                result.ResultatEcran2.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                            }
                            else
                            {
                                // Sinon on a les deux résultats de l'écran correspondant
                                bool isFirstEcran = resTuple.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(_project.DonneesProjet1);
                                // Si c'est le premier écran, on renseigne le premier résultat d'écran
                                if (isFirstEcran)
                                    result.ResultatEcran1.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                                else
                                    result.ResultatEcran2.ResultatsELS[indexPhaseComb].ResultatsEffortsAncrages.Add(resTuple.Item1, resTuple.Item2);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Loads the ELS result rows and creates every ELS entry. It first probes the header of
        /// file.ok011 to choose binary or text and records the choice in _estBinaire for all later
        /// readers.
        /// </summary>
        private void ChargeResultatsCombinaisonsTableauxELS(ZipFile zip1, ResultatsCombinaisons result, List<int> listePhasesCombinaisons)
        {
            // The flag is reset on every load, so each archive is probed on its own.
            _estBinaire = false;
            ZipEntry ze1 = zip1.FindFirst(item => item.FileName == "file.ok011");
            using (MemoryStream memoryStreamTableau = new MemoryStream())
            {
                ze1.Extract(memoryStreamTableau);
                memoryStreamTableau.Position = 0;
                // The stream is left open so it survives disposal of the BinaryReader and can be
                // rewound for the text path.
                using (BinaryReader binTab = new BinaryReader(memoryStreamTableau, Encoding.UTF8, true))
                {
                    bool isDouble = _project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleParoi;
                    // The header holds one Int16 pair, a second pair for a double wall, and then a
                    // pair that must both be 1 for binary data. For a single wall, the values at
                    // bytes 4 and 6 are tested.
                    binTab.BaseStream.Seek(0, SeekOrigin.Begin);
                    binTab.ReadInt16();
                    int dummy = binTab.ReadInt16();
                    if (isDouble)
                    {
                        binTab.ReadInt16();
                        dummy = binTab.ReadInt16();
                    }
                    Int16 ValeurNiveau1 = binTab.ReadInt16();
                    dummy = binTab.ReadInt16();
                    if (ValeurNiveau1 == 1 && dummy == 1)
                    {
                        _estBinaire = true;
                        // One entry is added per phase per wall, in list order and first wall
                        // first. Each entry's rows are read sequentially from the stream.
                        foreach (int numPhase in listePhasesCombinaisons)
                        {
                            result.ResultatEcran1.ResultatsELS.Add(new ResultatsELS());
                            result.ResultatEcran1.ResultatsELS[result.ResultatEcran1.ResultatsELS.Count - 1].LignesResultats = K0Tools.ReadBinaryPhaseok11(binTab, numPhase, 1, isDouble);
                            if (isDouble)
                            {
                                result.ResultatEcran2.ResultatsELS.Add(new ResultatsELS());
                                result.ResultatEcran2.ResultatsELS[result.ResultatEcran2.ResultatsELS.Count - 1].LignesResultats = K0Tools.ReadBinaryPhaseok11(binTab, numPhase, 2, isDouble);
                            }
                        }
                    }
                }
                if (!_estBinaire)
                {
                    // The header probe moved the stream forward, so it is rewound before text
                    // parsing.
                    memoryStreamTableau.Position = 0;
                    using (StreamReader srTableau = new StreamReader(memoryStreamTableau, Encoding.GetEncoding("Windows-1252")))
                    {
                        int nNumPhasePrec = 0;
                        int ecran = 0;
                        // This placeholder is replaced by a new entry when the first listed row
                        // triggers the new-entry test below.
                        ResultatsELS resELS = new ResultatsELS();
                        while (!srTableau.EndOfStream)
                        {
                            double[] tab = K0Tools.GetNextArrayFromStreamReader(srTableau);
                            int numPhase = Convert.ToInt32(tab[0]);
                            int ec = Convert.ToInt32(tab[1]);
                            if (!listePhasesCombinaisons.Contains(numPhase)) continue;
                            List<ResultatsELS> lstResult = ec == 1 ? result.ResultatEcran1.ResultatsELS : result.ResultatEcran2.ResultatsELS;
                            // A new entry is added when the phase number changes, or when the wall
                            // switches to 2 within a phase, because && binds tighter than ||. For
                            // example, rows (5,1), (5,1), (5,2), (7,1) give a first-wall entry for
                            // 5, a second-wall entry for 5 and a first-wall entry for 7.
                            if (numPhase != nNumPhasePrec || ecran != ec && ec == 2)
                            {
                                lstResult.Add(new ResultatsELS());
                                resELS = lstResult[lstResult.Count - 1];
                                nNumPhasePrec = numPhase;
                                ecran = ec;
                            }
                            // Columns 4 to 23 and column 26 are used, with 9 and 10 converted to
                            // integers. Columns 2, 3, 24 and 25 are not read here, and each row
                            // needs at least 27 values.
                            resELS.LignesResultats.Add(new LigneResultatsELS(tab[4], tab[5], tab[6], tab[7], tab[8], Convert.ToInt32(tab[9]), Convert.ToInt32(tab[10]), tab[11], tab[12], tab[13], tab[14], tab[15],
                                tab[16], tab[17], tab[18], tab[19], tab[20], tab[21], tab[22], tab[23], tab[26]));
                        }
                    }
                }
            }
        }
    }
}
