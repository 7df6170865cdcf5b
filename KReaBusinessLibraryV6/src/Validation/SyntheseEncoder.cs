/*
 * Builds a ProjectSyntheseResult from a computed Project and saves it as CSV or XML; the XML form
 * is what ProjectSyntheseResult.LoadFromXML reads back for comparison. GetProjectSyntheseResult
 * picks the project kind, then the 3D, ELS or ELU builders walk the phases. Each phase, and for
 * ELU each requested load combination, becomes a line of rounded values. The ELS and ELU builders
 * use the ICombinaisonsDecoder to get combination results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutomaticValidation.Entites;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Resultats.Resultats3D;
using KReaBusinessLibraryV6.Validation.Donnees;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Validation
{
    public class SyntheseEncoder
    {
        /// <summary>
        /// Types de fichiers de sortie permis
        /// </summary>
        public enum EnumTypeSortie
        {
            /// <summary>
            /// fichier au format Comma Separated File
            /// </summary>
            Csv,
            /// <summary>
            /// fichier au format XML
            /// </summary>
            Xml
        }


        /// <summary>
        /// A typeSortie other than Csv or Xml writes no file. Exceptions from building or saving go
        /// to ExceptionManager at Error level and are not rethrown, so the caller gets no sign of
        /// whether the file was written.
        /// </summary>
        public static void GenereFichierSyntheseResultat(Project myProject,string syntheseFile, EnumTypeSortie typeSortie, ICombinaisonsDecoder combdec)
        {
            try
            {
                var syntese = GetProjectSyntheseResult(myProject, combdec);
                switch (typeSortie)
                {
                    case EnumTypeSortie.Csv:
                        syntese.SaveToCSV(syntheseFile);
                        break;
                    case EnumTypeSortie.Xml:
                        syntese.SaveToXML(syntheseFile);
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.ManageException(exception, LogLevel.Error);
            }
        }

        /// <summary>
        /// récupère les résultats de synthèse du projet
        /// </summary>
        /// <param name="myProject">le projet de l'application</param>
        /// <param name="combdec">l'interface de décodage des combinaisons</param>
        /// <returns>les résultats de synthèse</returns>
        private static ProjectSyntheseResult GetProjectSyntheseResult(Project myProject, ICombinaisonsDecoder combdec)
        {
            var res = new ProjectSyntheseResult();
            res.enErreur = myProject.HasError;
            // The version text is the fixed prefix followed by the localized version label of the
            // About form and the executing assembly's version, separated by a space.
            res.version = "K-Rea version " + String.Format("{0} {1}", Project.Localizer["AProposKReaForm.Control.lblVersion", Localization.LocalizedGroup.Controls], Assembly.GetExecutingAssembly().GetName().Version.ToString());
            res.doublerideaux = myProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran;
            res.IsProject3D = myProject.ProjectOptions.TypeProjet == EnumTypeProjet.Ecran3D;
            // For a 3D project only Synthese3D is filled. verificationsELU stays false, and the
            // ELS and ELU members keep the empty instances created by the ProjectSyntheseResult
            // constructor.
            if (res.IsProject3D)
            {
                res.Synthese3D = GetResultat3DSynthese(myProject.DonneesProjet1, combdec);
            }
            else
            {
                // ELU output needs both the option to be on and the project to hold ELU results;
                // this one flag then gates both ELU screens.
                res.verificationsELU = myProject.ProjectOptions.EffectuerVerificationsELU && myProject.HasEluResults;
                res.syntheseELSEcran1 = GetResultatElsSynthese(myProject.DonneesProjet1, combdec);
                // Screen 2 is filled only for a double-screen project, and ELU screen 2 needs both
                // flags. These are the same conditions SaveToCSV and GetMaxValue use when reading
                // the members.
                if (res.doublerideaux)
                    res.syntheseELSEcran2 = GetResultatElsSynthese(myProject.DonneesProjet2, combdec);
                if (res.verificationsELU)
                    res.syntheseELUEcran1 = GetResultatEluSynthese(myProject.DonneesProjet1, combdec);

                if(res.verificationsELU && res.doublerideaux)
                    res.syntheseELUEcran2 = GetResultatEluSynthese(myProject.DonneesProjet2, combdec);
            }
            return res;
        }

        private static Resultat3DSynthese GetResultat3DSynthese(DonneesProjet donneesProjet, ICombinaisonsDecoder combdec)
        {
            var res3DSynthese = new Resultat3DSynthese();
            // Without calculation results, the synthesis is returned with no lines rather than
            // null.
            if (donneesProjet.ParentProject.HasCalculationResults)
            {
                // Phases keep the branch-hierarchy order. Phase index 0 and phases without 3D
                // results are skipped, so every NumeroPhase is at least 1.
                var sortedPhases = donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy().Where(p => p.IndexInOrderedPhaseList > 0 && p.Resultats3D != null).ToList();
                foreach (var p in sortedPhases)
                {
                    res3DSynthese.LignesResultats.Add(GetLigneResultat3DSynthese(p));
                }
            }
            return res3DSynthese;
        }

        /// <summary>
        /// Returns whichever value has the larger magnitude, keeping its sign, and returns data1 on
        /// a tie. For example, 4 and -7 give -7, and -5 and 5 give -5.
        /// </summary>
        private static ResultDataStruct GetMinOrMax(ResultDataStruct data1, ResultDataStruct data2)
        {
            return Math.Abs(data2.Value) > Math.Abs(data1.Value) ? data2 : data1;
        }

        private static LigneResult3DSynthese GetLigneResultat3DSynthese(Phase phase)
        {
            var ligneRes3D = new LigneResult3DSynthese();
            var res3D = phase.Resultats3D;
            ligneRes3D.NumeroPhase = phase.IndexInOrderedPhaseList;
            // Each extreme is the larger-magnitude value of the min and max, rounded with
            // ScientificRound(2). The argument order only matters on ties.
            ligneRes3D.DeplacementMax = GetMinOrMax(res3D.UMax, res3D.UMin).Value.ScientificRound(2);
            ligneRes3D.MomentMax = GetMinOrMax(res3D.MyyMin, res3D.MyyMax).Value.ScientificRound(2);
            ligneRes3D.EffortNormalMax = GetMinOrMax(res3D.NyyMin, res3D.NyyMax).Value.ScientificRound(2);
            ligneRes3D.EffortTranchantMax = GetMinOrMax(res3D.SyMin,res3D.SyMax).Value.ScientificRound(2);
            // With the null-conditional, a null EcransButee compares as false, so RapportButeeMin
            // is set only when at least one value exists. It takes the smallest value, rounded to
            // 3.
            if (res3D.EcransButee?.Count > 0)
                ligneRes3D.RapportButeeMin = res3D.EcransButee.Values.Min().ScientificRound(3);
            // EffortsAncrage keeps its default when there are no tie-back forces. Otherwise it
            // holds one entry per force, in list order.
            if (res3D.TirantsForces != null && res3D.TirantsForces.Count > 0)
            {
                ligneRes3D.EffortsAncrage = new double[res3D.TirantsForces.Count];
                for(int i = 0; i< res3D.TirantsForces.Count; i++)
                {
                    ligneRes3D.EffortsAncrage[i] = res3D.TirantsForces[i].ForceKn.Value.ScientificRound(2);
                }
            }
            return ligneRes3D;
        }

        private static ResultatELSSynthese GetResultatElsSynthese(DonneesProjet donneesProjet, ICombinaisonsDecoder combdec)
        {
            var elsSynthese = new ResultatELSSynthese();
            // The list is created even without results, so GetNombrePhases counts 0 instead of
            // meeting null. Lines for phase 0 are left out below, as in the 3D synthesis.
            elsSynthese.lignesSyntheseELS = new List<LigneResultatELSSynthese>();
            if (donneesProjet.ParentProject.HasCalculationResults)
            {
                var synthese = donneesProjet.GetListResultatsSynthese(false, true, combdec);
                foreach (var l in synthese)
                {
                    if (l.NumeroPhase > 0)
                    {
                        elsSynthese.lignesSyntheseELS.Add(GetLigneResultatElsSynthese(l));
                    }
                }
            }
            return elsSynthese;
        }

        private static ResultatELUSynthese GetResultatEluSynthese(DonneesProjet donneesProjet, ICombinaisonsDecoder combdec)
        {
            var eluSynthese = new ResultatELUSynthese();
            eluSynthese.lignesResultats = new List<LigneResultELU>();
            if (donneesProjet.ParentProject.HasCalculationResults)
            {
                foreach (var p in donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy())
                {
                    // Each phase with ELU results gives one base line with combination number 0,
                    // then one line per requested combination. For example, phase 3 with
                    // combinations 2 and 5 gives lines (3, 0), (3, 2) and (3, 5).
                    if (p.HasResults(true))
                    {
                        eluSynthese.lignesResultats.Add(GetLigneResultElu(p.ResultatsELU, p.IndexInOrderedPhaseList));
                        // When combinations are disabled this list is empty and only the base line
                        // is added, although the decoder is still queried below.
                        var combs = donneesProjet.ParentProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled ? donneesProjet.ParentProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(p.IndexInOrderedPhaseList) : new List<Combinaison>();
                        var res = combdec.GetResultatsCombinaisonsForPhase(p);
                        // The decoder result holds both screens. The phase's own DonneesProjet is
                        // compared by reference with the project's DonneesProjet1 to choose screen
                        // 1 or screen 2.
                        var resCombsEcran = p.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1 == p.ParentPhasage.ParentDonneesProjet ? res.ResultatEcran1 : res.ResultatEcran2;
                        for (int i = 0; i < combs.Count; i++)
                        {
                            // Combination i is paired by position with ResultatsELU[i]. The
                            // decoder's list must therefore follow the order of the requested
                            // combinations and hold at least as many entries.
                            eluSynthese.lignesResultats.Add(GetLigneResultElu(resCombsEcran.ResultatsELU[i], p.IndexInOrderedPhaseList, combs[i].Numero));
                        }
                    }
                }
            }
            return eluSynthese;
        }

        private static LigneResultatELSSynthese GetLigneResultatElsSynthese(LigneResultatSynthese ligneSynthese)
        {
            var ligne = new LigneResultatELSSynthese();
            ligne.NumeroPhase = ligneSynthese.NumeroPhase;
            ligne.NumeroCombinaison = ligneSynthese.NumeroCombinaison;
            ligne.deplacementEnTete = ligneSynthese.DeplacementEnTete.Value.ScientificRound(2);
            ligne.deplacementMax = ligneSynthese.DeplacementMax.Value.ScientificRound(2);
            ligne.momentMax = ligneSynthese.MomentMax.Value.ScientificRound(2);
            ligne.effortTranchantMax = ligneSynthese.EffortTranchantMax.Value.ScientificRound(2);
            ligne.rapportButee = ligneSynthese.RapportButee.Value.ScientificRound(3);
            // Holds one value per entry of ListEffortsAncrages, in enumeration order. An entry
            // without an Effort falls back to its Moment value.
            ligne.effortsAncrages = new double[ligneSynthese.ListEffortsAncrages.Count];
            int i = 0;
            foreach (var ancrageKey in ligneSynthese.ListEffortsAncrages)
            {
                ligne.effortsAncrages[i] = ancrageKey.Value.Effort == null ?
                    ancrageKey.Value.Moment.Value.ScientificRound(2) :
                    ancrageKey.Value.Effort.Value.ScientificRound(2);
                i++;
            }
            return ligne;
        }

        /// <summary>
        /// Copies the situation number and the reference and destabilising anchor force values,
        /// each rounded to 2.
        /// </summary>
        private static LigneResultKranz GetLigneResultKranz(LigneVerifBilanKranz ligneRes)
        {
            var ligne = new LigneResultKranz();
            ligne.NumeroSituation = ligneRes.Situation;
            ligne.EffortDeReference = ligneRes.ValeurCalculEffortAncrageReference.Value.ScientificRound(2);
            ligne.EffortDestabilisant = ligneRes.ValeurCalculEffortAncrageDestabilisant.Value.ScientificRound(2);

            return ligne;
        }

        /// <summary>
        /// numeroCombinaison defaults to 0, which marks the line holding the phase's base ELU
        /// results rather than a combination.
        /// </summary>
        private static LigneResultELU GetLigneResultElu(ResultatsELU resultatsELU, int numeroPhase, int numeroCombinaison = 0)
        {
            var ligne = new LigneResultELU();
            ligne.NumeroPhase = numeroPhase;
            ligne.NumeroCombinaison = numeroCombinaison;
            // MEL results fill the three characteristic points and the two ContreButee values. Any
            // other type is cast to ResultatsELUMISS, so a third subtype would throw
            // InvalidCastException.
            if (resultatsELU is ResultatsELUMEL)
            {
                ligne.PointMomentNulZc = ((ResultatsELUMEL) resultatsELU).VerifDefButMEL.PointMomentNul.Value.ScientificRound(2);
                ligne.PointPressionNulleZ0 = ((ResultatsELUMEL)resultatsELU).VerifDefButMEL.PointPressionNulle.Value.ScientificRound(2);
                ligne.PointTransitionZn = ((ResultatsELUMEL)resultatsELU).VerifDefButMEL.PointTransition.Value.ScientificRound(2);
                ligne.ContreButeeNecessaireCtd = ((ResultatsELUMEL)resultatsELU).VerifDefButMEL.ContreButeeEquilibreEffortsHorizontaux.Value.ScientificRound(2);
                ligne.ContreButeeDisponibleCmd = ((ResultatsELUMEL)resultatsELU).VerifDefButMEL.ContreButeeMobilisableZn.Value.ScientificRound(2);
                                                                
                // Both branches fill the four vertical-balance resultants from the same-named
                // fields, so these columns line up between MEL and MISS lines.
                ligne.ResultanteVerticaleTerresPvd = ((ResultatsELUMEL)resultatsELU).VerifBilanVertMEL.ResultanteVerticalPressionTerres.Value.ScientificRound(2);
                ligne.ResultanteVerticaleTirantsTvd = ((ResultatsELUMEL)resultatsELU).VerifBilanVertMEL.ResultanteVerticalEffortsTirants.Value.ScientificRound(2);
                ligne.ResultanteVerticaleForcesFvd = ((ResultatsELUMEL)resultatsELU).VerifBilanVertMEL.ResultanteVerticalEffortsLineaires.Value.ScientificRound(2);
                ligne.ResultanteVerticalePoidsEcranPd = ((ResultatsELUMEL)resultatsELU).VerifBilanVertMEL.PoidsEcran.Value.ScientificRound(2);
            }
            else
            {
                ligne.MISSButeeMobilisableBmd = ((ResultatsELUMISS)resultatsELU).VerifDefButMISS.ValeurCalculResultanteButeeMobilisable.Value.ScientificRound(2);
                ligne.MISSButeeMobiliseeBtd = ((ResultatsELUMISS)resultatsELU).VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value.ScientificRound(2);

                ligne.ResultanteVerticaleTerresPvd = ((ResultatsELUMISS)resultatsELU).VerifBilanVertMISS.ResultanteVerticalPressionTerres.Value.ScientificRound(2);
                ligne.ResultanteVerticaleTirantsTvd = ((ResultatsELUMISS)resultatsELU).VerifBilanVertMISS.ResultanteVerticalEffortsTirants.Value.ScientificRound(2);
                ligne.ResultanteVerticaleForcesFvd = ((ResultatsELUMISS)resultatsELU).VerifBilanVertMISS.ResultanteVerticalEffortsLineaires.Value.ScientificRound(2);
                ligne.ResultanteVerticalePoidsEcranPd = ((ResultatsELUMISS)resultatsELU).VerifBilanVertMISS.PoidsEcran.Value.ScientificRound(2);
                // Only MISS lines carry Kranz lines, one per LignesVerifBilanKranz entry. MEL
                // lines leave lignesResultatsKranz unset.
                ligne.lignesResultatsKranz = new List<LigneResultKranz>();
                foreach (var ligneRes in ((ResultatsELUMISS)resultatsELU).VerifBilanKranz.LignesVerifBilanKranz)
                {
                    ligne.lignesResultatsKranz.Add(GetLigneResultKranz(ligneRes));
                }
            }
            return ligne;
        }
    }
}
