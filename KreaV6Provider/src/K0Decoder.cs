/*
 * Loads calculation results from a zipped result archive into a Project's phases, then
 * post-processes them. ChargeResultatsProjet first compares the archive's stored calculation time
 * with the project's. It then reads entries in a fixed order: serviceability (ELS) rows, abutment
 * summaries and anchor forces; then, when ULS checks are enabled, synthesis tables, ULS rows,
 * abutment and anchor data, Kranz checks and soil design values; and last, iteration counts. Each
 * reader chooses binary or Windows-1252 text parsing from the _estBinaire flag set while reading
 * file.ok011, and indexes the phase lists cached at the start. Afterwards rows outside the wall
 * are dropped, ULS levels are aligned across phases, and convergence flags are merged.
 */
using Ionic.Zip;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static KreaV6Provider.Krea.KreaProjectProvider;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Implements IResultDecoder. The private fields hold per-load state, so every private reader
    /// depends on ChargeResultatsProjet having set _project, _isDoubleWall and the phase lists
    /// first.
    /// </summary>
    public class K0Decoder : IResultDecoder
    {
        /// <summary>
        /// Project being filled. It is assigned at the start of ChargeResultatsProjet and read by
        /// every instance reader and post-processing step.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Set by ChargeResultatsok011 when file.ok011 starts with the binary marker. Every later
        /// reader uses it to choose binary or text parsing, so ok011 must be read before any of
        /// them.
        /// </summary>
        private bool _estBinaire;
        /// <summary>
        /// True when the project type is DoubleEcran. It decides whether binary readers interleave
        /// a second-wall record after each first-wall record.
        /// </summary>
        private bool _isDoubleWall;

        /// <summary>
        /// First-wall phases in branch-hierarchy order. A phase number read from a file is used
        /// directly as an index into this list, and binary loops start at index 1.
        /// </summary>
        private List<Phase> _firstWallPhases;
        /// <summary>
        /// Second-wall phases in the same order, or null for a single wall. Readers index it with
        /// the same phase number as the first-wall list.
        /// </summary>
        private List<Phase> _secondWallPhases;

#pragma warning disable SA1401 // Fields should be private

        /// <summary>
        /// Gets or sets a value indicating whether the program must keep the temporary files
        /// </summary>
        public static bool KeepTempFiles = false;

        /// <summary>
        /// Returns true only when the archive time matches (or KeepTempFiles is set) and every step
        /// assigned to success passes. An exception other than NoELUResultException ends the load:
        /// ExceptionManager handles it and the method returns false, with results read so far left
        /// in place.
        /// </summary>
        public bool ChargeResultatsProjet(Project projet)
        {
            _project = projet;
            try
            {
                // Windows-1252 is only available through Encoding.GetEncoding on .NET Core and
                // later after the code-pages provider is registered. Without this call, every text
                // reader below would throw.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

                // Stays false when the archive time does not match, so a stale archive is reported
                // as a failed load.
                var success = false;

                // Effacer les résultats chargés précédemment
                _project.Converge = true;
                // Reset here and set to true only at the end of a ULS block that finishes without
                // NoELUResultException. The convergence readers consult it, so it must be correct
                // before they run.
                _project.HasEluResults = false;

                // Ouvrir le fichier de résultats
                using (var zipFile = ZipFile.Read(_project.GetResultFilePath()))
                {
                    // Charger la date du calcul
                    string calculTime = ChargeDateCalcul(zipFile);

                    // The two strings are compared as whole texts, including any trailing line
                    // break read from file.time. For example, "t1" against "t1\r\n" fails and goes
                    // to the else branch. An unreadable time entry yields an empty string, which
                    // matches only an empty LastCalculation.
                    if (KeepTempFiles || _project.LastCalculation == calculTime)
                    {
                        // Clears earlier results before any reader appends rows, so lists such as
                        // LignesResultats start empty for the Add calls below.
                        _project.ClearAllResults(false);

                        // Déterminer si on doit charger 1 ou 2 phasages simultanément
                        KReaBusinessLibraryV6.DonneesInitiales.EnumTypeProjet projetType = _project.ProjectOptions.TypeProjet;
                        // Cached once because the binary readers check it for every phase record.
                        _isDoubleWall = projetType == EnumTypeProjet.DoubleEcran;

                        // Récupérer les listes de phases dans l'ordre de l'arbre
                        // pour éviter de le faire à chaque lecture de ligne
                        _firstWallPhases = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                        // Both lists are built once here. Later code indexes them with phase
                        // numbers read from files, relying on both walls listing phases at the
                        // same positions.
                        _secondWallPhases = _isDoubleWall ? _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy() : null;

                        // ########### Update Phases #############
                        success = ChargeResultatsok011(zipFile);

                        if (success)
                        {
                            success = ChargeResultatsok013(zipFile);
                        }

                        if (success)
                        {
                            success = ChargeResultatsok015(zipFile);
                        }

                        // Résultats ELU
                        // Ignorer les résultats ELU s'il n'y a pas eu de phase MEL calculées OK
                        // Cela permet de supporter les anciennes projets sans résultats ELU pour
                        // la phase terminée
                        if (_project.ProjectOptions.EffectuerVerificationsELU)
                        {
                            // Only NoELUResultException is caught here. The ULS results are then
                            // cleared and HasEluResults stays false, but success keeps its value,
                            // so the convergence info and post-processing still run on the ELS
                            // data.
                            try
                            {
                                if (success)
                                {
                                    // Run before ChargeResultatsElu. That method reads
                                    // VerifDefButMEL.MethodeDReussie from the same ULS results
                                    // objects that GetOrInitULSResults creates during these
                                    // readers.
                                    success = ChargeResultatsSyntheseELU(zipFile);
                                }

                                if (success)
                                {
                                    // Appends ULS rows for each phase and wall. ok021 below
                                    // addresses these rows by position.
                                    success = ChargeResultatsElu(zipFile);
                                }

                                if (success)
                                {
                                    // Overwrites existing ULS rows at computed column positions. A
                                    // phase whose rows were not loaded above would fail with an
                                    // out-of-range index here.
                                    success = ChargeResultatsok021(zipFile);
                                }

                                if (success)
                                {
                                    // Fills ULS abutment summaries on the results created by the
                                    // earlier steps.
                                    success = ChargeResultatsok023(zipFile);
                                }

                                if (success)
                                {
                                    // Loads ULS anchor forces into
                                    // ResultatsELU.ResultatsEffortsAncrages.
                                    success = ChargeResultatsok025(zipFile);
                                }

                                if (success)
                                {
                                    // Loads Kranz check lines into ResultatsELUMISS results only.
                                    success = ChargeResultatsELUKRZ(zipFile);
                                }

                                if (success)
                                {
                                    // These three readers return nothing and catch their own
                                    // exceptions, so they never change success and a missing entry
                                    // simply leaves soil design values unset.
                                    ChargeResultatsok067(zipFile);
                                }

                                if (success)
                                {
                                    ChargeResultatsok068(zipFile);
                                }

                                if (success)
                                {
                                    ChargeResultatsok069(zipFile);
                                }

                                // Runs whether or not success is still true, so any rows already
                                // loaded get their min/max values.
                                ChargeResultatsEluCalculMinMax(_project.DonneesProjet1);
                                if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                                {
                                    ChargeResultatsEluCalculMinMax(_project.DonneesProjet2);
                                }

                                // Marks ULS data as present even if an earlier ULS step returned
                                // false, because success is not checked here.
                                _project.HasEluResults = true;
                            }
                            catch (NoELUResultException ex)
                            {
                                ExceptionManager.ManageException(ex);
                                // Effacer les résultats ELU pris en compte
                                _project.ClearULSResults();
                            }
                        }

                        // Résultats de convergence, même si on a pas pu
                        // calculer d'ELU
                        if (success)
                        {
                            // Read after the ULS block so that HasEluResults already says whether
                            // the ULS iteration flags may be written.
                            success = ChargeResultatsInfos(zipFile);
                        }

                        if (success)
                        {
                            // Row cleanup happens before level equalization, so equalization only
                            // sees rows lying on the wall.
                            PostProdCleanUselessEmptyLines();
                        }

                        Stopwatch stopwatch = new Stopwatch();
                        stopwatch.Start();

                        if (success && _project.HasEluResults)
                        {
                            // Needs every phase beyond the first to hold ResultatsELU, which is
                            // only guaranteed when the ULS block completed.
                            PostProdEqualizeELULevels();
                        }

                        if (success)
                        {
                            // Must follow ChargeResultatsInfos: it ANDs displacement checks into
                            // the AConverge flags and into Project.Converge, which that reader has
                            // just set.
                            PostProdConvergence();
                        }
                    }
                    else
                    {
                        // A time mismatch discards all results and leaves success false.
                        _project.ClearAllResults(true);
                    }
                }

                // Also false when the time did not match, even though no exception occurred.
                return success;
            }
            catch (NotFiniteNumberException ex)
            {
                // Handled like any other exception. The separate clause only makes this case
                // explicit.
                ExceptionManager.ManageException(ex);
                return false;
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex);
                return false;
            }
        }

        /// <summary>
        /// Cleans the first wall, and the second wall only for DoubleEcran projects.
        /// </summary>
        private void PostProdCleanUselessEmptyLines()
        {
            PostProdCleanUselessEmptyLines(_project.DonneesProjet1);
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                PostProdCleanUselessEmptyLines(_project.DonneesProjet2);
            }
        }

        /// <summary>
        /// The position in the ordered list is passed as the phase index to IsCoteOnEcran, so rows
        /// are judged against the wall as it stands in that phase.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp)
        {
            List<Phase> phases = dp.Phasage.GetPhasesOrderedByBranchHierarchy();

            for (int iPhase = 0; iPhase < phases.Count; iPhase++)
            {
                // ELS rows are checked with HasResults(false) and ULS rows with HasResults(true),
                // plus a null check on ResultatsELU.
                if (phases[iPhase].HasResults(false))
                {
                    PostProdCleanUselessEmptyLines(dp, iPhase, phases[iPhase].ResultatsELS);
                }

                if (phases[iPhase].HasResults(true) && phases[iPhase].ResultatsELU != null)
                {
                    PostProdCleanUselessEmptyLines(dp, iPhase, phases[iPhase].ResultatsELU);
                }
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt never shifts a row that has not been checked yet. For
        /// example, with five rows, removing index 3 leaves indexes 0 to 2 still to visit,
        /// unchanged.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp, int iPhase, ResultatsELU resultatsELU)
        {
            for (int iLig = resultatsELU.LignesResultats.Count - 1; iLig >= 0; iLig--)
            {
                // A row is removed when its level is not on the wall for this phase, according to
                // IsCoteOnEcran with the flags passed here.
                if (!dp.IsCoteOnEcran(resultatsELU.LignesResultats[iLig].Niveau, iPhase, true, true, null))
                {
                    resultatsELU.LignesResultats.RemoveAt(iLig);
                }
            }
        }

        /// <summary>
        /// Same backward removal as the ULS overload, applied to the ELS row list.
        /// </summary>
        private void PostProdCleanUselessEmptyLines(DonneesProjet dp, int iPhase, ResultatsELS resultatsELS)
        {
            for (int iLig = resultatsELS.LignesResultats.Count - 1; iLig >= 0; iLig--)
            {
                if (!dp.IsCoteOnEcran(resultatsELS.LignesResultats[iLig].Niveau, iPhase, true, true, null))
                {
                    resultatsELS.LignesResultats.RemoveAt(iLig);
                }
            }
        }

        /// <summary>
        /// Aligns ULS row levels on the first wall, and on the second for DoubleEcran projects.
        /// </summary>
        private void PostProdEqualizeELULevels()
        {
            PostProdEqualizeELULevelsOnWall(_project.DonneesProjet1);
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                PostProdEqualizeELULevelsOnWall(_project.DonneesProjet2);
            }
        }

        /// <summary>
        /// Aligns ULS rows so that, at each row index, all phases beyond the first share one level.
        /// Example on depths: A has [0,1,2,3] and B has [0,1.5,2,3]. At i=1 the chosen level is 1,
        /// so B gets a row at 1 and becomes [0,1,1.5,2,3]. At i=2 the chosen level is 1.5, so A
        /// gets a row at 1.5. The loop stops when no phase has a row at i.
        /// </summary>
        private void PostProdEqualizeELULevelsOnWall(DonneesProjet dp)
        {
            int i = 0;
            bool finished = false;
            double previousZ = double.NaN;
            while (!finished)
            {
                // NaN means no phase has a row at this index, which ends the loop.
                double newZ = GetZForIndex(dp, i);
                if (double.IsNaN(newZ))
                {
                    finished = true;
                }
                else
                {
                    // A level equal to the one chosen at the previous index marks a repeated
                    // level. The inserted row is then a copy of the previous row rather than an
                    // interpolation.
                    bool duplicate = i > 0 && newZ == previousZ;
                    // The ordered list is rebuilt at each index. Phases at position 0 are skipped
                    // here and in GetZForIndex, so both walk the same set of phases.
                    dp.Phasage.GetPhasesOrderedByBranchHierarchy().ForEach(p =>
                                {
                                    if (p.IndexInOrderedPhaseList > 0)
                                    {
                                        // The first and last rows never receive an insertion,
                                        // because an inserted row needs a row before it (i-1) and
                                        // the row currently at i as neighbours.
                                        if (i > 0 && i < p.ResultatsELU.LignesResultats.Count - 1)
                                        {
                                            // Levels are compared exactly as doubles, so a level
                                            // differing only by rounding still triggers an
                                            // insertion.
                                            if (newZ != p.ResultatsELU.LignesResultats[i].Niveau.Value)
                                            {
                                                InsertResultLine(p.ResultatsELU.LignesResultats, i, newZ, duplicate, p.ResultatsELU.LignesResultats[i - 1], p.ResultatsELU.LignesResultats[i]);
                                            }
                                        }
                                    }
                                });

                    // The index advances after any insertions, so the inserted row, now at i, is
                    // not compared again.
                    ++i;
                }

                previousZ = newZ;
            }
        }

        /// <summary>
        /// Builds a row at level z and inserts it at index. nextLine is the row currently at that
        /// index and moves to index+1. The new row takes the MEL subtype when previousLine has it,
        /// so lists of MEL rows stay homogeneous.
        /// </summary>
        private static void InsertResultLine(
            List<LigneResultatsELU> lignesResultats,
            int index,
            double z,
            bool duplicate,
            LigneResultatsELU previousLine,
            LigneResultatsELU nextLine)
        {
            LigneResultatsELU newLine = previousLine is LigneResultatsELUMEL ? new LigneResultatsELUMEL() : new LigneResultatsELU();
            if (duplicate)
            {
                // For a repeated level, all values come from the row above through CopyFrom
                // instead of being interpolated.
                newLine.CopyFrom(previousLine);
            }
            else
            {
                // Each listed field gets its value at z from the two neighbouring rows through
                // InterpolateField. Fields not listed keep the new row's defaults.
                newLine.Niveau.Value = z;
                newLine.InterpolateField(n => n.Rotation, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.Deplacement, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueMomentFlechissant, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueEffortTranchant, z, previousLine, nextLine);
                // Soil states are taken from the row above rather than interpolated.
                newLine.EtatSolGauche = previousLine.EtatSolGauche;
                newLine.EtatSolDroite = previousLine.EtatSolDroite;
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionHorizontaleGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionHorizontaleDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionEauGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionEauDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionVerticaleGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionVerticaleDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePousseeMobilisableGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePousseeMobilisableDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueButeeMobilisableGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueButeeMobilisableDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiquePressionDifferentielle, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueEffortDeVoute, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCaracteristiqueEffortNormal, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.PressionInitialeTerresGauche, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.PressionInitialeTerresDroite, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCalculMomentFlechissant, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCalculEffortTranchant, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCalculPressionDifferentielle, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCalculEffortDeVoute, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.ValeurCalculEffortNormal, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.PressionVerticaleTerresCotePoussee, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.PressionVerticaleTerresCoteButee, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.EffortVerticalTirants, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.EffortVerticalForcesLineaires, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.V_Miss, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.MMiss, z, previousLine, nextLine);
                newLine.InterpolateField(n => n.N_Miss, z, previousLine, nextLine);
            }

            // Shifts nextLine and every later row up by one position.
            lignesResultats.Insert(index, newLine);
        }

        /// <summary>
        /// Collects the level at this row index from every phase beyond position 0 that has that
        /// many rows, then returns the first one after sorting. Levels {2.0, 1.5, 3.0} give 1.5 for
        /// depths and 3.0 in Altimetriques mode, where the sorted list is reversed. Returns NaN
        /// when no phase reaches the index.
        /// </summary>
        private double GetZForIndex(DonneesProjet dp, int index)
        {
            List<double> availableZ = new List<double>();
            dp.Phasage.GetPhasesOrderedByBranchHierarchy().ForEach(p =>
            {
                // Phases at position 0 are skipped. Every other phase must already hold
                // ResultatsELU, because it is dereferenced without a null check.
                if (p.IndexInOrderedPhaseList > 0)
                {
                    if (index < p.ResultatsELU.LignesResultats.Count)
                    {
                        availableZ.Add(p.ResultatsELU.LignesResultats[index].Niveau.Value);
                    }
                }
            });

            // No phase has this many rows, which tells the caller the walk is over.
            if (availableZ.Count == 0)
            {
                return double.NaN;
            }
            else
            {
                availableZ.Sort();
                if (_project.ProjectOptions.TypeProjetCotesProfondeurs == EnumTypeProjetCotesProfondeurs.Altimetriques)
                {
                    availableZ.Reverse();
                }

                return availableZ[0];
            }
        }

        /// <summary>
        /// Adds a displacement test to the convergence flags loaded from file.info. Each phase's
        /// max and min displacement, divided by 1000, is compared with a tolerance taken from phase
        /// 1's level span. Because estConverge is re-read from the merged flag, one failing phase
        /// marks every later phase as not converged. Example: levels 0 to 20 give maxDelta 20. With
        /// the tenth tolerance (2), a displacement of 2500 gives 2.5, which fails.
        /// </summary>
        private void PostProdConvergence()
        {
            // With fewer than two phases, index 1 does not exist. The method returns and leaves
            // Project.Converge as ChargeResultatsInfos set it.
            if (_firstWallPhases.Count < 2)
            {
                return;
            }

            // Calcul du déplacement autorisé pour l'itération
            double maxDelta = Math.Abs(_firstWallPhases[1].ResultatsELS.NiveauMax - _firstWallPhases[1].ResultatsELS.NiveauMin);

            bool estConverge = true;

            // Cleared here and set only by a failing phase in the non-Soldyn branch, so after the
            // loop it reflects the last such phase.
            _project.SpecialAMRetainConvergenceMessage = false;

            foreach (var p in _firstWallPhases)
            {
                // Phases without ELS results, such as one at position 0, neither change nor
                // receive the flags.
                if (p.ResultatsELS != null)
                {
                    // Vérifier le critère de déplacement max et min de chaque phase
                    if (Configuration.ProgramName == Configuration.EnumProgram.Soldyn)
                    {
                        // Depending on Configuration.ProgramName, the tolerance is maxDelta itself
                        // here, or maxDelta / 10 in the other branch.
                        if (Math.Abs(p.ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > maxDelta || Math.Abs(p.ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > maxDelta)
                        {
                            estConverge = false;

                            // Pas de convergence on a atteint le nominal d'itérations au cas contraire c'est qu'on ne sait pas voilà pourquoi on force le nb d'itérations.
                            p.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                        }
                    }
                    else
                    {
                        if (Math.Abs(p.ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > maxDelta / 10 || Math.Abs(p.ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > maxDelta / 10)
                        {
                            estConverge = false;

                            // Pas de convergence on a atteint le nominal d'itérations au cas contraire c'est qu'on ne sait pas voilà pourquoi on force le nb d'itérations.
                            p.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;

                            // Takes the phase's AConverge as loaded, before the merge below. It is
                            // therefore true when the file reported convergence but this
                            // displacement test failed.
                            _project.SpecialAMRetainConvergenceMessage = p.ResultatsELS.AConverge;
                        }
                    }

                    // Fusionner le résultat en prenant en compte le résultat déjà acquis
                    p.ResultatsELS.AConverge &= estConverge;

                    // Respecter la même logique de convergence pour les résultats ELU,
                    // mais que ce sont toujours ceux des résultats ELS qui font foi et
                    // jamais l'inverse
                    estConverge = p.ResultatsELS.AConverge;

                    // ULS flags follow the ELS outcome, and only when ULS results were loaded.
                    if (_project.HasEluResults)
                    {
                        p.ResultatsELU.AConverge &= estConverge;
                    }

                    // Si projet double paroi, communiquer le résultat de convergence d'une phase ELS
                    // à la phase correspondante dans l'autre arbre
                    if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                    {
                        // The second-wall list is rebuilt for each phase, and its tolerance comes
                        // from that wall's own phase 1.
                        List<Phase> secondWallPhases = _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy();

                        // Récupérer le maxDelta
                        double maxDelta2 = Math.Abs(secondWallPhases[1].ResultatsELS.NiveauMax - secondWallPhases[1].ResultatsELS.NiveauMin);
                        // p comes from _firstWallPhases, so IndexOf gives its position. The same
                        // position is used in the second-wall list, relying on both lists being
                        // parallel.
                        int index = _firstWallPhases.IndexOf(p);

                        // Idem pour la 2ème paroi
                        if (Configuration.ProgramName == Configuration.EnumProgram.Soldyn)
                        {
                            if (Math.Abs(secondWallPhases[index].ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > maxDelta2 || Math.Abs(secondWallPhases[index].ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > maxDelta2)
                            {
                                // A second-wall failure is charged to the first-wall phase p,
                                // whose flags are then copied to the second wall below.
                                estConverge = false;

                                // Pas de convergence on a atteint le nominal d'itérations au cas contraire c'est qu'on ne sait pas voilà pourquoi o force le nb d'itérations.
                                p.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;
                            }
                        }
                        else
                        {
                            if (Math.Abs(secondWallPhases[index].ResultatsELS.ValeurCaracteristiqueDeplacementMax.Value / 1000) > maxDelta2 / 10 || Math.Abs(secondWallPhases[index].ResultatsELS.ValeurCaracteristiqueDeplacementMin.Value / 1000) > maxDelta2 / 10)
                            {
                                estConverge = false;

                                // Pas de convergence on a atteint le nominal d'itérations au cas contraire c'est qu'on ne sait pas voilà pourquoi o force le nb d'itérations.
                                p.ResultatsELS.NbIterations = (int)_project.ProjectOptions.NbIterationParPhase.Value;

                                _project.SpecialAMRetainConvergenceMessage = p.ResultatsELS.AConverge;
                            }
                        }

                        // Fusionner le résultat en prenant en compte le résultat déjà acquis
                        p.ResultatsELS.AConverge &= estConverge;

                        // Respecter la même logique de convergence pour les résultats ELU,
                        // mais que ce sont toujours ceux des résultats ELS qui font foi et
                        // jamais l'inverse
                        estConverge = p.ResultatsELS.AConverge;

                        if (_project.HasEluResults)
                        {
                            p.ResultatsELU.AConverge &= estConverge;
                        }

                        // The second wall always ends with the first wall's merged convergence and
                        // iteration count, so both walls report the same outcome per phase.
                        secondWallPhases[index].ResultatsELS.AConverge = p.ResultatsELS.AConverge;
                        secondWallPhases[index].ResultatsELS.NbIterations = p.ResultatsELS.NbIterations;

                        // ULS flags are copied only when ULS checks are enabled and results were
                        // loaded, since ResultatsELU may otherwise be null.
                        if (_project.ProjectOptions.EffectuerVerificationsELU && _project.HasEluResults)
                        {
                            secondWallPhases[index].ResultatsELU.AConverge = p.ResultatsELU.AConverge;
                            secondWallPhases[index].ResultatsELU.NbIterations = p.ResultatsELU.NbIterations;
                        }
                    }
                }
            }

            // Fusionner le résultat en prenant en compte le résultat déjà acquis
            _project.Converge &= estConverge;
        }

        /// <summary>
        /// Reads one pair of rows per RedefinitionCouchesSols action, first-wall actions before
        /// second-wall ones, so the list order must match the row order in file.ok068. Any
        /// exception, including a missing entry, stops reading silently and leaves the remaining
        /// actions unchanged.
        /// </summary>
        private void ChargeResultatsok068(ZipFile zip1)
        {
            try
            {
                ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok068");
                using (var ms = new MemoryStream())
                {
                    ze.Extract(ms);
                    ms.Position = 0;

                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                    { // Use windows-1252 encoding
                        List<KReaBusinessLibraryV6.Actions.KReaAction> listModifcouche =
                            ActionHelper.GetAllActionsOfType(_project.DonneesProjet1.Phasage, EnumActions.RedefinitionCouchesSols, false);

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            listModifcouche.AddRange(ActionHelper.GetAllActionsOfType(_project.DonneesProjet2.Phasage, EnumActions.RedefinitionCouchesSols, false));
                        }

                        ChargeResultatsActionsSol(sr, listModifcouche);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same layout as ChargeResultatsok068, read from file.ok069 for Remblaiement actions.
        /// </summary>
        private void ChargeResultatsok069(ZipFile zip1)
        {
            try
            {
                ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok069");
                using (var ms = new MemoryStream())
                {
                    ze.Extract(ms);
                    ms.Position = 0;

                    // Use windows-1252 encoding
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                    {
                        List<KReaBusinessLibraryV6.Actions.KReaAction> listModifcouche =
                            ActionHelper.GetAllActionsOfType(_project.DonneesProjet1.Phasage, EnumActions.Remblaiement, false);

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            listModifcouche.AddRange(ActionHelper.GetAllActionsOfType(_project.DonneesProjet2.Phasage, EnumActions.Remblaiement, false));
                        }

                        ChargeResultatsActionsSol(sr, listModifcouche);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Consumes two rows per action: the first row fills Miss values from columns 4 to 10, the
        /// second fills Mel values from the same columns. Each action is cast to ISoilAction, so an
        /// action that does not implement it throws, and the caller's catch ends the read.
        /// </summary>
        private static void ChargeResultatsActionsSol(StreamReader sr, List<KReaBusinessLibraryV6.Actions.KReaAction> listModifcouche)
        {
            foreach (KReaBusinessLibraryV6.Actions.KReaAction p in listModifcouche)
            {
                var soilAction = (KReaBusinessLibraryV6.Actions.ISoilAction)p;
                // Replaces any design values from an earlier load before filling them.
                soilAction.DesignValues = new KReaBusinessLibraryV6.DonneesInitiales.SoilDesignValues();

                var valeur = K0Tools.GetNextArrayFromStreamReader(sr);
                soilAction.DesignValues.Miss.Phi.Value = valeur[4];
                soilAction.DesignValues.Miss.C.Value = valeur[5];
                soilAction.DesignValues.Miss.DeltaC.Value = valeur[6];
                soilAction.DesignValues.Miss.KaY.Value = valeur[7];
                soilAction.DesignValues.Miss.KpY.Value = valeur[8];
                soilAction.DesignValues.Miss.Kac.Value = valeur[9];
                soilAction.DesignValues.Miss.Kpc.Value = valeur[10];

                valeur = K0Tools.GetNextArrayFromStreamReader(sr);
                soilAction.DesignValues.Mel.Phi.Value = valeur[4];
                soilAction.DesignValues.Mel.C.Value = valeur[5];
                soilAction.DesignValues.Mel.DeltaC.Value = valeur[6];
                soilAction.DesignValues.Mel.KaY.Value = valeur[7];
                soilAction.DesignValues.Mel.KpY.Value = valeur[8];
                soilAction.DesignValues.Mel.Kac.Value = valeur[9];
                soilAction.DesignValues.Mel.Kpc.Value = valeur[10];
            }
        }

        /// <summary>
        /// Reads four passes of one row per soil layer: Miss values for wall 1, Miss for wall 2,
        /// Mel for wall 1, then Mel for wall 2, each from columns 1 to 7. Example: three layers on
        /// wall 1 and two on wall 2 give rows 1-3, 4-5, 6-8 and 9-10. Any exception ends the read
        /// silently.
        /// </summary>
        private void ChargeResultatsok067(ZipFile zip1)
        {
            try
            {
                ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok067");
                using (var ms = new MemoryStream())
                {
                    ze.Extract(ms);
                    ms.Position = 0;

                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                    { // Use windows-1252 encoding
                        foreach (Soil Ssol in _project.DonneesProjet1.CouchesSol)
                        {
                            // DesignValues is created only in the Miss passes. The Mel passes
                            // below write into this same object, so the pass order must be kept.
                            Ssol.DesignValues = new KReaBusinessLibraryV6.DonneesInitiales.SoilDesignValues();
                            var valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            Ssol.DesignValues.Miss.Phi.Value = valeurs[1];
                            Ssol.DesignValues.Miss.C.Value = valeurs[2];
                            Ssol.DesignValues.Miss.DeltaC.Value = valeurs[3];
                            Ssol.DesignValues.Miss.KaY.Value = valeurs[4];
                            Ssol.DesignValues.Miss.KpY.Value = valeurs[5];
                            Ssol.DesignValues.Miss.Kac.Value = valeurs[6];
                            Ssol.DesignValues.Miss.Kpc.Value = valeurs[7];
                        }

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            foreach (Soil Ssol in _project.DonneesProjet2.CouchesSol)
                            {
                                var valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                                Ssol.DesignValues = new KReaBusinessLibraryV6.DonneesInitiales.SoilDesignValues();
                                Ssol.DesignValues.Miss.Phi.Value = valeurs[1];
                                Ssol.DesignValues.Miss.C.Value = valeurs[2];
                                Ssol.DesignValues.Miss.DeltaC.Value = valeurs[3];
                                Ssol.DesignValues.Miss.KaY.Value = valeurs[4];
                                Ssol.DesignValues.Miss.KpY.Value = valeurs[5];
                                Ssol.DesignValues.Miss.Kac.Value = valeurs[6];
                                Ssol.DesignValues.Miss.Kpc.Value = valeurs[7];
                            }
                        }

                        // Reuses the objects created in the first pass and only adds their Mel
                        // values.
                        foreach (Soil Ssol in _project.DonneesProjet1.CouchesSol)
                        {
                            var valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            Ssol.DesignValues.Mel.Phi.Value = valeurs[1];
                            Ssol.DesignValues.Mel.C.Value = valeurs[2];
                            Ssol.DesignValues.Mel.DeltaC.Value = valeurs[3];
                            Ssol.DesignValues.Mel.KaY.Value = valeurs[4];
                            Ssol.DesignValues.Mel.KpY.Value = valeurs[5];
                            Ssol.DesignValues.Mel.Kac.Value = valeurs[6];
                            Ssol.DesignValues.Mel.Kpc.Value = valeurs[7];
                        }

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            foreach (Soil Ssol in _project.DonneesProjet2.CouchesSol)
                            {
                                var valeur = K0Tools.GetNextArrayFromStreamReader(sr);
                                Ssol.DesignValues.Mel.Phi.Value = valeur[1];
                                Ssol.DesignValues.Mel.C.Value = valeur[2];
                                Ssol.DesignValues.Mel.DeltaC.Value = valeur[3];
                                Ssol.DesignValues.Mel.KaY.Value = valeur[4];
                                Ssol.DesignValues.Mel.KpY.Value = valeur[5];
                                Ssol.DesignValues.Mel.Kac.Value = valeur[6];
                                Ssol.DesignValues.Mel.Kpc.Value = valeur[7];
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the whole text of file.time. A missing or unreadable entry yields an empty
        /// string instead of an exception.
        /// </summary>
        private static string ChargeDateCalcul(ZipFile zip1)
        {
            string calculTime = string.Empty;
            try
            {
                ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.time");
                using (var ms = new MemoryStream())
                {
                    ze.Extract(ms);
                    ms.Position = 0;

                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                    { // Use windows-1252 encoding
                        calculTime = sr.ReadToEnd();
                    }
                }
            }
            catch
            {
            }
            return calculTime;
        }

        /// <summary>
        /// Each row holds a result type, a phase index and an iteration count. treatELS and
        /// treatELU carry forward, so once a phase fails, every later phase is flagged as not
        /// converged. Example with a limit of 50: phase 1 at 12 iterations converges; phase 2 at 50
        /// fails because 50 &lt; 50 is false; phase 3 at 3 is still flagged as failed. Always
        /// returns true; a missing entry throws to the caller.
        /// </summary>
        private bool ChargeResultatsInfos(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.info");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                { // Use windows-1252 encoding
                    bool treatELS = true;
                    bool treatELU = true;
                    while (!sr.EndOfStream)
                    {
                        double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                        // Empty arrays, such as blank lines, are skipped.
                        if (valeurs.Length != 0)
                        {
                            int tTere = (int)valeurs[0];
                            int iPhase = (int)valeurs[1];
                            int iter = (int)valeurs[2];
                            // The ordered list is rebuilt for every row instead of using the
                            // cached field.
                            List<Phase> phases = _project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
                            if (iPhase < phases.Count)
                            {
                                Phase sphase = phases[iPhase];
                                if (tTere == 1)
                                {
                                    // Lecture des infos Ecran 1 - ELS
                                    sphase.ResultatsELS.NbIterations = iter;
                                    // A phase converges when no earlier phase failed and its count
                                    // stays below NbIterationParPhase.
                                    sphase.ResultatsELS.AConverge = treatELS && iter < _project.ProjectOptions.NbIterationParPhase.Value;
                                    treatELS = sphase.ResultatsELS.AConverge;
                                }
                                else
                                {
                                    // Lecture des infos Ecran 1 - ELU
                                    if (_project.HasEluResults)
                                    {
                                        // Keeps the highest ULS iteration count seen for the phase
                                        // across its rows.
                                        if (sphase.ResultatsELU.NbIterations < iter)
                                        {
                                            sphase.ResultatsELU.NbIterations = iter;
                                        }

                                        // On a ULS row, the ELS flag is recomputed from the stored
                                        // ELS count, so the carried treatELS chain also passes
                                        // through these rows.
                                        sphase.ResultatsELS.AConverge = treatELS && sphase.ResultatsELS.NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                        treatELS = sphase.ResultatsELS.AConverge;
                                        sphase.ResultatsELU.AConverge = treatELU && sphase.ResultatsELU.NbIterations < _project.ProjectOptions.NbIterationParPhase.Value;
                                        treatELU = sphase.ResultatsELU.AConverge;
                                    }
                                }

                                // Copies counts and flags to the second-wall phase at the same
                                // position.
                                if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                                {
                                    // Recup des infos sur la phase correspondante dans l'autre arbre
                                    List<Phase> phases2 = _project.DonneesProjet2.Phasage.GetPhasesOrderedByBranchHierarchy();
                                    phases2[iPhase].ResultatsELS.NbIterations = sphase.ResultatsELS.NbIterations;
                                    phases2[iPhase].ResultatsELS.AConverge = sphase.ResultatsELS.AConverge;

                                    if (_project.ProjectOptions.EffectuerVerificationsELU && _project.HasEluResults)
                                    {
                                        phases2[iPhase].ResultatsELU.NbIterations = sphase.ResultatsELU.NbIterations;
                                        phases2[iPhase].ResultatsELU.AConverge = sphase.ResultatsELU.AConverge;
                                    }
                                }
                            }
                        }
                    }

                    // Replaces the true set at the start of ChargeResultatsProjet.
                    // PostProdConvergence later ANDs its own test into this value.
                    _project.Converge = treatELU & treatELS;
                }
            }

            return true;
        }

        /// <summary>
        /// Detects the file format and loads ELS rows. Binary files load phase by phase through
        /// K0Tools; text files append one LigneResultatsELS per row. Either way, CalculeMinMax runs
        /// on each phase afterwards. Always returns true; a missing entry throws to the caller.
        /// </summary>
        private bool ChargeResultatsok011(ZipFile zip1)
        {
            _estBinaire = false;
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok011");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                // leaveOpen is true so that the memory stream stays usable for the text fallback
                // after this reader is disposed.
                using (var verif = new BinaryReader(ms, System.Text.Encoding.UTF8, true))
                {
                    // The marker is read after skipping 4 bytes, plus 4 more for a double wall.
                    // The file is binary only when the next two 16-bit values both equal 1.
                    verif.BaseStream.Seek(4, SeekOrigin.Current);
                    if (_isDoubleWall)
                    {
                        // Double paroi on ne commence pas par l'ecran 1
                        verif.BaseStream.Seek(4, SeekOrigin.Current);
                    }

                    Int16 typeLec = verif.ReadInt16();
                    Int32 j = verif.ReadInt16();
                    // Rewinds so that ReadBinaryPhaseok11 starts from the beginning of the file.
                    verif.BaseStream.Seek(0, SeekOrigin.Begin);
                    if (typeLec == 1 && j == 1)
                    {
                        // Fichier de résultats ok11 en format binaire
                        _estBinaire = true;

                        // Records alternate first wall, then second wall, for each phase from 1
                        // upward. The call order must follow that layout.
                        for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                        {
                            if (_firstWallPhases[iPhase].ResultatsELS == null)
                            {
                                _firstWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                            }

                            // Replaces the row list rather than appending to it.
                            _firstWallPhases[iPhase].ResultatsELS.LignesResultats = K0Tools.ReadBinaryPhaseok11(verif, iPhase, 1, _isDoubleWall);
                            if (_isDoubleWall)
                            {
                                if (_secondWallPhases[iPhase].ResultatsELS == null)
                                {
                                    _secondWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                }

                                _secondWallPhases[iPhase].ResultatsELS.LignesResultats = K0Tools.ReadBinaryPhaseok11(verif, iPhase, 2, _isDoubleWall);
                            }
                        }
                    }
                }

                if (!_estBinaire)
                {
                    // The binary probe moved the position, so the text reader must start again
                    // from the beginning.
                    ms.Position = 0;

                    // Fichier de résultats ok11 en format ASCII
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252")))
                    { // Use windows-1252 encoding
                        while (!sr.EndOfStream)
                        {
                            // Column 0 is the phase index and column 1 the wall number, where any
                            // value other than 1 selects the second wall. Columns 4 to 23 and 26
                            // go into the row, with 9 and 10 converted to integers. Rows whose
                            // phase is beyond the first-wall count are ignored.
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(valeurs[0]);
                            int tTere = Convert.ToInt32(valeurs[1]);
                            if (iPhase < _firstWallPhases.Count)
                            {
                                // A missing ResultatsELS object is created on first use, so rows
                                // can arrive for any phase in any order.
                                var targetResultats = tTere == 1 ? _firstWallPhases[iPhase].ResultatsELS : _secondWallPhases[iPhase].ResultatsELS;

                                if (targetResultats == null)
                                {
                                    if (tTere == 1)
                                    {
                                        _firstWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                        targetResultats = _firstWallPhases[iPhase].ResultatsELS;
                                    }
                                    else
                                    {
                                        _secondWallPhases[iPhase].ResultatsELS = new ResultatsELS();
                                        targetResultats = _secondWallPhases[iPhase].ResultatsELS;
                                    }
                                }

                                // Rows are appended in file order, which later readers and the
                                // level equalization treat as the row order.
                                targetResultats.LignesResultats.Add(new LigneResultatsELS(
                                    valeurs[4],
                                    valeurs[5],
                                    valeurs[6],
                                    valeurs[7],
                                    valeurs[8],
                                    Convert.ToInt32(valeurs[9]),
                                    Convert.ToInt32(valeurs[10]),
                                    valeurs[11],
                                    valeurs[12],
                                    valeurs[13],
                                    valeurs[14],
                                    valeurs[15],
                                    valeurs[16],
                                    valeurs[17],
                                    valeurs[18],
                                    valeurs[19],
                                    valeurs[20],
                                valeurs[21],
                                valeurs[22],
                                valeurs[23],
                                valeurs[26]));
                            }
                        }
                    }
                }
            }

            // Mettre les titres après avoir tout lu pour être sûr que les
            // étages sont là
            Parallel.ForEach(_firstWallPhases, iPhase =>
            {
                // The lambda parameter named iPhase holds a Phase. Phases without ELS results are
                // skipped by the null-conditional call.
                iPhase.ResultatsELS?.CalculeMinMax();
            });
            // Second-wall phases get the same min/max pass only for DoubleEcran projects.
            if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                Parallel.ForEach(_secondWallPhases, iPhase =>
                {
                    iPhase.ResultatsELS?.CalculeMinMax();
                });
            }

            return true;
        }

        /// <summary>
        /// Loads ELS abutment summaries. The text form uses column 0 for the phase, column 1 for
        /// the wall (1 for the first wall), and six values from columns 2 to 7, after which
        /// ActualiseCoteButee runs. It writes into the ResultatsELS objects created by ok011
        /// without null checks. Always returns true.
        /// </summary>
        private bool ChargeResultatsok013(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok013");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                // Fichier de résultats ok13 en format binaire
                if (_estBinaire)
                {
                    // The stream is already at position 0, so the binary reader starts at the
                    // beginning of the entry.
                    using (var verif = new BinaryReader(ms))
                    {
                        ChargeResultatsok013Binary(verif);
                    }
                }
                else
                {
                    ms.Position = 0;

                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                    {
                        while (!sr.EndOfStream)
                        {
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = (int)valeurs[0];
                            // Any wall value other than 1 selects the second-wall list.
                            List<Phase> phases = (int)valeurs[1] == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase < phases.Count)
                            {
                                Phase sphase = phases[iPhase];
                                sphase.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = valeurs[2];
                                sphase.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = valeurs[3];
                                sphase.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = valeurs[4];
                                sphase.ResultatsELS.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = valeurs[5];
                                sphase.ResultatsELS.RapportButeesCaracteristiquesGauche.Value = valeurs[6];
                                sphase.ResultatsELS.RapportButeesCaracteristiquesDroite.Value = valeurs[7];

                                // Called after all six values are set, because it works from the
                                // updated results.
                                sphase.ResultatsELS.ActualiseCoteButee(sphase);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads phase records from 1 upward, first wall then second wall. treat accumulates each
        /// record's AConverge in that order, so if the wall 2 record of phase 1 reads false, every
        /// later phase on both walls is also flagged false.
        /// </summary>
        private void ChargeResultatsok013Binary(BinaryReader verif)
        {
            // Recuperation des resultats des phases
            bool treat = true;
            for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
            {
                K0Tools.ReadBinaryPhaseok13(verif, _firstWallPhases[iPhase].ResultatsELS, iPhase, 1, _isDoubleWall);
                treat &= _firstWallPhases[iPhase].ResultatsELS.AConverge;
                _firstWallPhases[iPhase].ResultatsELS.AConverge = treat;
                if (_isDoubleWall)
                {
                    K0Tools.ReadBinaryPhaseok13(verif, _secondWallPhases[iPhase].ResultatsELS, iPhase, 2, true);
                    treat &= _secondWallPhases[iPhase].ResultatsELS.AConverge;
                    _secondWallPhases[iPhase].ResultatsELS.AConverge = treat;
                }
            }
        }

        /// <summary>
        /// Loads ELS anchor forces. Binary records are read per phase through ReadBinaryPhaseok1525
        /// with both walls' anchor tables. In text, column 0 is the phase and column 1 the line
        /// type, and each row becomes an action and its force result. Always returns true.
        /// </summary>
        private bool ChargeResultatsok015(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok015");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                // Fichier de résultats ok15 en format binaire
                if (_estBinaire)
                {
                    using (var verif = new BinaryReader(ms))
                    {
                        for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                        {
                            var ecran1AnchorResultats = _firstWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages;
                            var ecran2AnchorResultats = _isDoubleWall ? _secondWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages : null;
                            K0Tools.ReadBinaryPhaseok1525(verif, _project, ecran1AnchorResultats, ecran2AnchorResultats, iPhase);
                        }
                    }
                }
                else
                {
                    // Built once per read and shared by every row's lookup.
                    var projectAnchorData = new ProjectAnchorData(_project);
                    ms.Position = 0;
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                    {
                        char[] delimiters = { ' ' };
                        while (!sr.EndOfStream)
                        {
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(valeurs[0]);
                            int iLine = Convert.ToInt32(valeurs[1]);

                            if (iPhase < _firstWallPhases.Count)
                            {
                                Tuple<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> entry = K0Tools.GetResultatAncrageFromok015Line(valeurs, projectAnchorData);

                                // Différents pour les tirants et les ancrages d'ouvrages
                                if (iLine == 4 || iLine == 7)
                                {
                                    _firstWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                    _secondWallPhases[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                }
                                else
                                {
                                    // Any other type is stored on the phase at the same position
                                    // in the phasage that owns the action, so the result lands on
                                    // that action's wall.
                                    entry.Item1.ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy()[iPhase].ResultatsELS.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Overwrites ULS rows with values from file.ok021. Binary records start after 4 bytes,
        /// plus 4 for a double wall, and each record begins with four Int16 values: phase, wall,
        /// kLigne and numLigne. Always returns true.
        /// </summary>
        private bool ChargeResultatsok021(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok021");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                if (_estBinaire)
                {
                    using (var verif = new BinaryReader(ms))
                    {
                        verif.BaseStream.Seek(4, SeekOrigin.Begin);
                        if (_project.ProjectOptions.TypeProjet == KReaBusinessLibraryV6.DonneesInitiales.EnumTypeProjet.DoubleEcran)
                        {
                            // Double paroi on ne commence pas par l'ecran 1
                            verif.BaseStream.Seek(4, SeekOrigin.Current);
                        }

                        while (verif.BaseStream.Position < verif.BaseStream.Length)
                        {
                            // Recuperation des infos pour retrouver le point du resultat
                            int iPhase = verif.ReadInt16();
                            Int16 numEcran = verif.ReadInt16();
                            Int16 kLigne = verif.ReadInt16();
                            int numLigne = verif.ReadInt16();
                            // Turns the pair into a row position. For example, kLigne 3 and
                            // numLigne 2 give (2 * 2) + 1 = 5.
                            int numCol = ((kLigne - 1) * 2) + (numLigne - 1);

                            List<Phase> phases = numEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase < phases.Count)
                            {
                                Phase tphase = phases[iPhase];
                                if (!tphase.EcranConsole)
                                {
                                    // The row must already exist from ChargeResultatsElu,
                                    // otherwise the index is out of range.
                                    LigneResultatsELU ligne = tphase.ResultatsELU.LignesResultats[numCol];
                                    K0Tools.ReadBinaryLineToResultat(verif, ligne, -1);
                                }
                                else
                                {
                                    // +4 pour accéder aux valeurs de fonctionnement, 4*78 pour accéder aux valeurs tables
                                    verif.BaseStream.Seek(4 + (4 * 78), SeekOrigin.Current);
                                }
                            }
                            else
                            {
                                // A phase beyond the list moves to the end of the stream, which
                                // ends the loop and ignores any remaining records.
                                verif.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    // Fichier de résultats ok021 en format ASCII
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                    {
                        char[] delimiters = { ' ' };
                        while (!sr.EndOfStream)
                        {
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(valeurs[0]);
                            int numEcran = Convert.ToInt32(valeurs[1]);
                            // Same position formula as the binary path, from columns 2 and 3. For
                            // example, columns 2 and 1 give (1 * 2) + 0 = 2.
                            int numCol = (Convert.ToInt32(valeurs[2] - 1) * 2) + Convert.ToInt32(valeurs[3] - 1);
                            List<Phase> phases = numEcran == 1 ? _firstWallPhases : _secondWallPhases;
                            // Rows for console phases or out-of-range phases are ignored.
                            if (iPhase < phases.Count && !phases[iPhase].EcranConsole)
                            {
                                LigneResultatsELU resLig = phases[iPhase].ResultatsELU.LignesResultats[numCol];
                                K0Tools.Setok021LineToResultat(valeurs, resLig);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Loads ULS abutment summaries. A binary record is two Int16 values (phase, then wall)
        /// followed by six doubles, and ActualiseCoteButee runs after them. A text row is passed
        /// whole to Setok023LineToResultat. Always returns true.
        /// </summary>
        private bool ChargeResultatsok023(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok023");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                if (_estBinaire)
                {
                    using (var verif = new BinaryReader(ms))
                    {
                        var nPhase = _firstWallPhases.Count;
                        while (verif.BaseStream.Position < verif.BaseStream.Length)
                        {
                            int iPhase = verif.ReadInt16();
                            // The wall number is read inline, after the phase, so the reads must
                            // stay in header order.
                            var listPhases = verif.ReadInt16() == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase < listPhases.Count)
                            {
                                Phase sphase = listPhases[iPhase];
                                sphase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = verif.ReadDouble();
                                sphase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = verif.ReadDouble();
                                sphase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = verif.ReadDouble();
                                sphase.ResultatsELU.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = verif.ReadDouble();
                                sphase.ResultatsELU.RapportButeesCaracteristiquesGauche.Value = verif.ReadDouble();
                                sphase.ResultatsELU.RapportButeesCaracteristiquesDroite.Value = verif.ReadDouble();
                                sphase.ResultatsELU.ActualiseCoteButee(sphase);
                            }
                            else
                            {
                                // An out-of-range phase ends the read, as in ok021.
                                verif.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    // Fichier de résultats ok023 en format ASCII
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                    {
                        var nPhase = _firstWallPhases.Count;
                        while (!sr.EndOfStream)
                        {
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = (int)valeurs[0];

                            List<Phase> listPhases = (int)valeurs[1] == 1 ? _firstWallPhases : _secondWallPhases;
                            if (iPhase < listPhases.Count)
                            {
                                Phase sphase = listPhases[iPhase];

                                K0Tools.Setok023LineToResultat(valeurs, sphase.ResultatsELU);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Loads ULS anchor forces from the file.ok065 entry, with the same binary and text layouts
        /// as ChargeResultatsok015, but into ResultatsELU. Always returns true.
        /// </summary>
        private bool ChargeResultatsok025(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok065");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                var projectAnchorData = new ProjectAnchorData(_project);

                if (_estBinaire)
                {
                    using (var verif = new BinaryReader(ms))
                    {
                        for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
                        {
                            var ecran1Anchors = _firstWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages;
                            var ecran2Anchors = _isDoubleWall ? _secondWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages : null;
                            K0Tools.ReadBinaryPhaseok1525(verif, _project, ecran1Anchors, ecran2Anchors, iPhase);
                        }
                    }
                }
                else
                {
                    ms.Position = 0;
                    // Fichier de résultats ok065 en format ASCII
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                    {
                        char[] delimiters = { ' ' };
                        while (!sr.EndOfStream)
                        {
                            double[] valeurs = K0Tools.GetNextArrayFromStreamReader(sr);
                            int iPhase = Convert.ToInt32(valeurs[0]);
                            int iLine = Convert.ToInt32(valeurs[1]);
                            if (iPhase < _firstWallPhases.Count)
                            {
                                // The row is parsed with the ok015 line parser, so both files
                                // share the same column layout.
                                var entry = K0Tools.GetResultatAncrageFromok015Line(valeurs, projectAnchorData);

                                // Links (type 4) and slabs (type 7) go to both walls, as in ok015.
                                if (iLine == 4 || iLine == 7)
                                {
                                    _firstWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                    _secondWallPhases[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                }
                                else
                                {
                                    // Other types go to the phase at the same position in the
                                    // phasage that owns the action.
                                    entry.Item1.ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy()[iPhase].ResultatsELU.ResultatsEffortsAncrages.Add(entry.Item1, entry.Item2);
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads one record per phase from 1 upward, first wall then second wall. The phase's ELS
        /// abutment side and its ordered position are passed to K0Tools, and ULS results are
        /// created as needed.
        /// </summary>
        private void Read061Binary(ZipFile zip1, int nbPhases)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok061");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (var verif = new BinaryReader(ms))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok061(verif, sphase, GetOrInitULSResults(sphase), sphase.ResultatsELS.CoteButee, 1, sphase.IndexInOrderedPhaseList);

                        if (_isDoubleWall)
                        {
                            sphase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok061(verif, sphase, GetOrInitULSResults(sphase), sphase.ResultatsELS.CoteButee, 2, sphase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same record order as Read061Binary for file.ok071, without the abutment side.
        /// </summary>
        private void Read071Binary(ZipFile zip1, int nbPhases)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok071");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (var verif = new BinaryReader(ms))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok071(verif, sphase, GetOrInitULSResults(sphase), 1, sphase.IndexInOrderedPhaseList);

                        if (_isDoubleWall)
                        {
                            sphase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok071(verif, sphase, GetOrInitULSResults(sphase), 2, sphase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same record order as Read061Binary for file.ok081.
        /// </summary>
        private void Read081Binary(ZipFile zip1, int nbPhases)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok081");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (var verif = new BinaryReader(ms))
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        K0Tools.ChargeResultatsELU_ChargeTableauxok081(verif, sphase, GetOrInitULSResults(sphase), 1, sphase.IndexInOrderedPhaseList);

                        if (_isDoubleWall)
                        {
                            sphase = _secondWallPhases[iPhase];
                            K0Tools.ChargeResultatsELU_ChargeTableauxok081(verif, sphase, GetOrInitULSResults(sphase), 2, sphase.IndexInOrderedPhaseList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls the text helper for every phase, even ones it skips, so that the helper always
        /// consumes that phase's rows and the stream stays aligned.
        /// </summary>
        private void Read061Ascii(ZipFile zip1, int nbPhases)
        {
            // Fichier de résultats ok061 en format ASCII
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok061");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        ChargeResultatsELU_ChargeTableauxok061(sr, sphase);

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            sphase = _secondWallPhases[iPhase];
                            ChargeResultatsELU_ChargeTableauxok061(sr, sphase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same per-phase consumption as Read061Ascii, for file.ok071.
        /// </summary>
        private void Read071Ascii(ZipFile zip1, int nbPhases)
        {
            // Fichier de résultats ok071 en format ASCII
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok071");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        ChargeResultatsELU_ChargeTableauxok071(sr, sphase);

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            sphase = _secondWallPhases[iPhase];
                            ChargeResultatsELU_ChargeTableauxok071(sr, sphase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same per-phase consumption as Read061Ascii, for file.ok081.
        /// </summary>
        private void Read081Ascii(ZipFile zip1, int nbPhases)
        {
            // Fichier de résultats ok081 en format ASCII
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.ok081");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                {
                    for (int iPhase = 1; iPhase < nbPhases; iPhase++)
                    {
                        Phase sphase = _firstWallPhases[iPhase];
                        ChargeResultatsELU_ChargeTableauxok081(sr, sphase);

                        if (_project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
                        {
                            sphase = _secondWallPhases[iPhase];
                            ChargeResultatsELU_ChargeTableauxok081(sr, sphase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keep the 061, 081, 071 order. The ok071 text reader and ChargeResultatsEluPhase consult
        /// VerifDefButMEL.MethodeDReussie on the result objects these calls create and fill. Always
        /// returns true.
        /// </summary>
        private bool ChargeResultatsSyntheseELU(ZipFile zip1)
        {
            var nPhase = _firstWallPhases.Count;
            if (_estBinaire)
            {
                Read061Binary(zip1, nPhase);
                Read081Binary(zip1, nPhase);
                Read071Binary(zip1, nPhase);
            }
            else
            {
                Read061Ascii(zip1, nPhase);
                Read081Ascii(zip1, nPhase);
                Read071Ascii(zip1, nPhase);
            }

            return true;
        }

        /// <summary>
        /// Loads Kranz check lines. A binary record is four Int16 values (phase, wall, side,
        /// situation count) followed by that many situations. Side 1 maps to Gauche and any other
        /// value to Droite. Text files go to ChargeResultatsEluKrzText. Always returns true.
        /// </summary>
        private bool ChargeResultatsELUKRZ(ZipFile zip1)
        {
            ZipEntry ze = zip1.FindFirst(item => item.FileName == "file.okz01");
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;

                if (_estBinaire)
                {
                    using (var verif = new BinaryReader(ms))
                    {
                        while (verif.BaseStream.Position < verif.BaseStream.Length)
                        {
                            // Recuperation des infos pour retrouver le point du resultat
                            int iPhase = verif.ReadInt16();
                            int numEcran = verif.ReadInt16();
                            int cotePoussee = verif.ReadInt16();
                            int nsit = verif.ReadInt16();

                            if (iPhase < _firstWallPhases.Count)
                            {
                                // A count of zero or less means no situation data follows, so the
                                // next header is read directly.
                                if (nsit > 0)
                                {
                                    List<Phase> phases = numEcran == 1 ? _firstWallPhases : _secondWallPhases;
                                    Phase sphase = phases[iPhase];

                                    // Kranz n'est actif qu'en ELU pour le moment
                                    if (sphase.ResultatsELU is ResultatsELUMISS resultats)
                                    {
                                        if (resultats.VerifBilanKranz.LignesVerifBilanKranz == null)
                                        {
                                            resultats.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                                        }

                                        resultats.VerifBilanKranz.CoteMassif = cotePoussee == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;

                                        LoadKranzSituationResults(nsit, verif, sphase, resultats);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < nsit; ++i)
                                        {
                                            // Results that are not ResultatsELUMISS skip each
                                            // situation as 37 * 4 = 148 bytes.
                                            verif.BaseStream.Seek(37 * 4, SeekOrigin.Current);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A phase beyond the first-wall list ends the read.
                                verif.BaseStream.Seek(0, SeekOrigin.End);
                            }
                        }
                    }
                }
                else
                {
                    ChargeResultatsEluKrzText(ms);
                }
            }

            return true;
        }

        /// <summary>
        /// Each accepted row appends one LigneVerifBilanKranz. Column 0 is the phase, column 1 the
        /// wall and column 2 the side, where 1 maps to Gauche.
        /// </summary>
        private void ChargeResultatsEluKrzText(MemoryStream ms)
        {
            // Fichier de résultats okz01 en format ASCII
            using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
            {
                while (!sr.EndOfStream)
                {
                    double[] values = K0Tools.GetNextArrayFromStreamReader(sr);
                    int iPhase = (int)values[0];

                    // Recuperation des infos pour retrouver le point du resultat
                    int numEcran = (int)values[1];

                    List<Phase> phases = numEcran == 1 ? _firstWallPhases : _secondWallPhases;
                    // An out-of-range phase becomes null rather than throwing, so the row is
                    // dropped by the check below.
                    Phase sphase = iPhase < phases.Count ? phases[iPhase] : null;
                    // Text rows with fewer than 23 values are ignored, as are rows for console
                    // phases or out-of-range phases.
                    if (values.Length >= 23 && sphase != null && !sphase.EcranConsole)
                    {
                        if (sphase.ResultatsELU is ResultatsELUMISS resultatKranz)
                        {
                            if (resultatKranz.VerifBilanKranz.LignesVerifBilanKranz == null)
                            {
                                resultatKranz.VerifBilanKranz.LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
                            }

                            // The side is set again from every row, so the last row read for a
                            // phase decides it.
                            resultatKranz.VerifBilanKranz.CoteMassif = values[2] == 1 ? EnumCoteParoi.Gauche : EnumCoteParoi.Droite;

                            var newLigneResult = new LigneVerifBilanKranz();
                            K0Tools.ChargeResultatsELUKRZ(newLigneResult, values);
                            resultatKranz.VerifBilanKranz.LignesVerifBilanKranz.Add(newLigneResult);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every situation is read in full so the stream stays aligned. It is added only when its
        /// Int16 phase number equals the phase's position in the ordered list.
        /// </summary>
        private static void LoadKranzSituationResults(int nSit, BinaryReader b, Phase phase, ResultatsELUMISS resultats)
        {
            for (int isitu = 0; isitu < nSit; ++isitu)
            {
                // Phase
                Int16 numPhase = b.ReadInt16();

                // Situation
                b.BaseStream.Seek(4, SeekOrigin.Current);
                var ligneresult = new LigneVerifBilanKranz();
                K0Tools.ReadBinaryLineELUKRZ(b, ligneresult, -1);

                if (numPhase == phase.IndexInOrderedPhaseList)
                {
                    resultats.VerifBilanKranz.LignesVerifBilanKranz.Add(ligneresult);
                }
            }
        }

        /// <summary>
        /// Reads two rows per non-console phase. Console phases pass nChampOk61 to
        /// SkipLineOnStreamReader, matching the two rows read otherwise, so later phases stay
        /// aligned.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok061(StreamReader sr, Phase iPhase)
        {
            int nChampOk61 = 2;

            // Attention codes renvoyés par KARE
            // Cas des phases Fin MOLLES non calculées
            // KARE renvoit pour ces phases une erreur de calcul et Soldyn ne charge pas
            // de résultats
            if (iPhase.EcranConsole)
            {
                K0Tools.SkipLineOnStreamReader(sr, nChampOk61);
                return;
            }

            // lecture
            double[] valeurs1 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valeurs2 = K0Tools.GetNextArrayFromStreamReader(sr);

            ResultatsELU res = GetOrInitULSResults(iPhase);
            // MEL results are left untouched, although the two rows have already been consumed.
            if (!(res is ResultatsELUMEL))
            {
                // ELU
                ResultatsELUMISS lignes = (ResultatsELUMISS)res;
                lignes.CoteButee = iPhase.ResultatsELS.CoteButee;

                K0Tools.Setok061LineToResultat(valeurs1, valeurs2, lignes);
            }
        }

        /// <summary>
        /// Reads four rows: the first is discarded and the next three are passed to
        /// Setok071LineToResultat. Every other case skips the same count through nChampOk71.
        /// Example: a console phase using MethodeD whose method D failed is read, while one whose
        /// method D succeeded is skipped.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok071(StreamReader sr, Phase iPhase)
        {
            int nChampOk71 = 4;

            ActionCoefficientMEL actionMel = ActionHelper.GetActionMEL(iPhase);

            ResultatsELU res = GetOrInitULSResults(iPhase);

            // The ok071 block is read only for console phases. It is skipped for phases using
            // MethodeD whose method D succeeded, since ok081 covers those.
            bool isAlgoB = actionMel != null && actionMel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD;

            if (isAlgoB && res is ResultatsELUMEL)
            {
                isAlgoB = ((ResultatsELUMEL)res).VerifDefButMEL.MethodeDReussie;
            }

            // Attention codes renvoyés par KARE
            // Cas des phases Fin MOLLES non calculées
            // KARE renvoit pour ces phases une erreur de calcul et Soldyn ne charge pas
            // de résultats
            if (isAlgoB || !iPhase.EcranConsole)
            {
                K0Tools.SkipLineOnStreamReader(sr, nChampOk71);
                return;
            }

            // Lecture des valeurs de fonctionnement
            K0Tools.GetNextArrayFromStreamReader(sr);

            double[] valeurs1 = K0Tools.GetNextArrayFromStreamReader(sr);

            double[] valeurs2 = K0Tools.GetNextArrayFromStreamReader(sr);

            double[] valeurs3 = K0Tools.GetNextArrayFromStreamReader(sr);

            // Placer les résultats dans le résultat de la phase
            K0Tools.Setok071LineToResultat(valeurs1, valeurs2, valeurs3, (ResultatsELUMEL)res);
        }

        /// <summary>
        /// Reads four rows only for console phases whose MEL action uses MethodeD, whether or not
        /// method D succeeded. Other phases skip nChampOk81 rows to stay aligned.
        /// </summary>
        private void ChargeResultatsELU_ChargeTableauxok081(StreamReader sr, Phase iPhase)
        {
            int nChampOk81 = 4;

            ActionCoefficientMEL actionMel = ActionHelper.GetActionMEL(iPhase);

            bool isAlgoA = actionMel != null && actionMel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD;

            // Attention codes renvoyés par KARE
            // Cas des phases Fin MOLLES non calculées
            // KARE renvoit pour ces phases une erreur de calcul et Soldyn ne charge pas
            // de résultats
            if (!iPhase.EcranConsole || !isAlgoA)
            {
                K0Tools.SkipLineOnStreamReader(sr, nChampOk81);
                return;
            }

            // lecture
            ResultatsELUMEL lignes = (ResultatsELUMEL)GetOrInitULSResults(iPhase);

            // The four rows are passed together to Setok081LineToResultat.
            double[] valeurs1 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valeurs2 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valeurs3 = K0Tools.GetNextArrayFromStreamReader(sr);
            double[] valeurs4 = K0Tools.GetNextArrayFromStreamReader(sr);
            K0Tools.Setok081LineToResultat(valeurs1, valeurs2, valeurs3, valeurs4, lignes);
        }

        /// <summary>
        /// Loads ULS rows for phases from 1 upward, first wall then second wall. Always returns
        /// true.
        /// </summary>
        private bool ChargeResultatsElu(ZipFile zip1)
        {
            // Recuperation des resultats des phases
            for (int iPhase = 1; iPhase < _firstWallPhases.Count; iPhase++)
            {
                ChargeResultatsEluPhase(zip1, iPhase, 1, _isDoubleWall);
                if (_isDoubleWall)
                {
                    ChargeResultatsEluPhase(zip1, iPhase, 2, true);
                }
            }

            return true;
        }

        /// <summary>
        /// Gets or creates the phase's ULS results, then either delegates the whole read to K0Tools
        /// in binary form, or scans the text entry chosen by GetELUFilename. Only rows whose first
        /// two columns match the phase and wall are kept. The text entry is extracted again and
        /// fully scanned for each phase and wall.
        /// </summary>
        private void ChargeResultatsEluPhase(ZipFile zip1, int numPhase, int numEcran, bool isDoubleWall)
        {
            Phase phase = numEcran == 1 ? _firstWallPhases[numPhase] : _secondWallPhases[numPhase];
            var newResultatULS = GetOrInitULSResults(phase);

            bool isAlgoB = false;
            if (phase.EcranConsole)
            {
                // MEL
                ActionCoefficientMEL actionMel = ActionHelper.GetActionMEL(phase);
                // The cast holds because GetOrInitULSResults creates ResultatsELUMEL for console
                // phases.
                var mel = (ResultatsELUMEL)newResultatULS;
                // Uses the MethodeD result alternative only when the MEL action uses MethodeD and
                // method D succeeded.
                isAlgoB = actionMel != null && actionMel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD && mel.VerifDefButMEL.MethodeDReussie;
            }

            if (_estBinaire)
            {
                K0Tools.ChargeBinaryResultatsELUPhase(zip1, numPhase, numEcran, newResultatULS, phase.EcranConsole, isAlgoB, isDoubleWall, ActionHelper.IsMelWithSsimResult(phase));
                return;
            }

            // In text form the rows of this phase and wall come from the file the binary path
            // reads. The MISS values of SSIM results are not merged, as in the combination decoder.
            string fileName = K0Tools.GetELUFilename(phase.EcranConsole, isAlgoB);
            ZipEntry ze = zip1.FindFirst(item => item.FileName == fileName);
            using (var ms = new MemoryStream())
            {
                ze.Extract(ms);
                ms.Position = 0;
                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.GetEncoding("Windows-1252"))) // Use windows-1252 encoding
                {
                    while (!sr.EndOfStream)
                    {
                        double[] tab = K0Tools.GetNextArrayFromStreamReader(sr);
                        // Rows with two columns or fewer are skipped before the phase and wall
                        // test.
                        if (tab.Length > 2 && Convert.ToInt32(tab[0]) == numPhase && Convert.ToInt32(tab[1]) == numEcran)
                        {
                            // Console phases use the ok0782 row parser and others the ok062
                            // parser, matching the result type created for each.
                            newResultatULS.LignesResultats.Add(phase.EcranConsole ? K0Tools.Getok0782LineToResultat(tab) : K0Tools.Getok062LineToResultat(tab));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes ULS min/max and design min/max for every phase beyond position 0, in parallel.
        /// Phases without ULS results are skipped.
        /// </summary>
        private static void ChargeResultatsEluCalculMinMax(DonneesProjet donneesProjet)
        {
            Parallel.ForEach(donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy(), iPhase =>
            {
                if (iPhase.IndexInOrderedPhaseList > 0)
                {
                    iPhase.ResultatsELU?.CalculeMinMax();
                    iPhase.ResultatsELU?.UpdateMinMaxValeurCalcul();
                }
            });
        }

        /// <summary>
        /// Creates ULS results on first use: ResultatsELUMEL for console phases, ResultatsELUMISS
        /// otherwise. An existing instance is returned unchanged, whatever its type.
        /// </summary>
        private static ResultatsELU GetOrInitULSResults(Phase phase)
        {
            var result = phase.ResultatsELU;
            if (result == null)
            {
                // Nouvelle instance maintenant qu'on est certain que c'est utilisé
                if (phase.EcranConsole)
                {
                    phase.ResultatsELU = new ResultatsELUMEL();
                }
                else
                {
                    phase.ResultatsELU = new ResultatsELUMISS();
                }

                result = phase.ResultatsELU;
            }

            return result;
        }
    }
    #pragma warning restore SA1401 // Fields should be private
}
