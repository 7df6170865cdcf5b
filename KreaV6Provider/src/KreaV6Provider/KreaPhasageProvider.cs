/*
 * Reads a Krea wall project file and turns its phases and ULS/SLS result lines into this program's
 * phases, envelopes and load sections. The constructor loads the project once, and every other
 * member reads that shared project. ExtractPhases fills PhaseSource.PhasesRef with IPhase objects
 * whose Number, CombinaisonNumber, IsUlsMiss and InitialUlsSituation the result methods read back
 * later to pick the Krea phase, the combination and the value set. GetResults and
 * GetCircularResults choose one wall, pick the ULS and SLS line lists, merge them by level into
 * sections scaled by a length, and report which limit states were found.
 */
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;
using KreaV6Provider.Krea;
using CommonServiceLocator;
using SolnerexLibrary.Localisation;

namespace KreaV6Provider
{
    /// <summary>
    /// Bridges one Krea project file to the phasing interface. All methods pick wall 2's data only
    /// when the project is a double wall and PhaseSource asks for a wall other than Wall1;
    /// otherwise they use wall 1.
    /// </summary>
    public class KreaPhasageProvider : IPhasagesInfosProvider
    {
        /// <summary>
        /// Loaded once in the constructor and never reloaded. Every public method checks it for
        /// null first and then returns an empty phase list, or an empty section list with a
        /// "ProblemReadingKreaFilePhase" error.
        /// </summary>
        private readonly Project _kreaProject;

        /// <summary>
        /// Supplies the file path, the wall choice, the envelope-import flag and the Number used in
        /// each PhaseSourceId. Its PhasesRef list is cleared and refilled by each extraction and is
        /// the list that extraction returns.
        /// </summary>
        public IPhaseSource PhaseSource { get; }
        /// <summary>
        /// Indicates if the Krea Project is made with two walls
        /// </summary>
        public bool IsDoubleWall => _kreaProject.ProjectOptions.TypeProjet == EnumTypeProjet.ParoiDouble;

        /// <summary>
        /// The file is read here only, so later calls see the project as it was when this provider
        /// was built.
        /// </summary>
        public KreaPhasageProvider(IPhaseSource phaseSource)
        {
            PhaseSource = phaseSource;
            _kreaProject = KreaProjectProvider.LoadsKreaProject(PhaseSource.KreaPhaseSourceFile);
        }

        /// <summary>
        /// Bending moment for a ULS line: the MISS value when the phase is flagged IsUlsMiss,
        /// otherwise the design value. getVValue and getNValue make the same choice for shear and
        /// normal force, so a MISS phase reads all three from the MISS columns.
        /// </summary>
        static readonly Func<LigneResultatsELU, bool, double> getMValue = (line, isUlsMiss) => isUlsMiss ? line.MMiss.Value : line.ValeurCalculMomentFlechissant.Value;
        static readonly Func<LigneResultatsELU, bool, double> getVValue = (line, isUlsMiss) => isUlsMiss ? line.V_Miss.Value : line.ValeurCalculEffortTranchant.Value;
        static readonly Func<LigneResultatsELU, bool, double> getNValue = (line, isUlsMiss) => isUlsMiss ? line.N_Miss.Value : line.ValeurCalculEffortNormal.Value;

        /// <summary>
        /// The envelope-import flag on PhaseSource selects the extraction. Both paths clear
        /// PhasesRef, always set isDepth to false, and return PhasesRef itself.
        /// </summary>
        public IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth)
        {
            if (PhaseSource.ImportEnvelopesFromKrea)
                return ExtractPhasesWithEnvelopes(phasage, out isDepth);

            return ExtractPhasesWithoutEnvelopes(out isDepth);
        }

        /// <summary>
        /// Builds one CircularLoadsSection per distinct Krea level for the given phase. Each
        /// section has an ULS and an SLS torsor in which only MyPos, MyNeg, Vx and N come from
        /// Krea, and Mx and Vy stay zero. On any early exit the method returns an empty list with a
        /// localized error and limitState Undefined. On success error is the empty string.
        /// </summary>
        public IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length lengthMultiplicator, Length maxStep, out string error, out EnumLimitState limitState)
        {
            if (_kreaProject == null)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
                limitState = EnumLimitState.Undefined;
                return new List<ICircularLoadsSection>();
            }

            if (_kreaProject.ProjectOptions.TypeProjet == EnumTypeProjet.Paroi3D)
            {
                // Projects of type Paroi3D are refused before any phase data is read.
                error = string.Format(LocalizationProvider.Get("CannotOpen3DProject"));
                limitState = EnumLimitState.Undefined;
                return new List<ICircularLoadsSection>();
            }

            DonneesProjet donneesProjet = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall) ? _kreaProject.DonneesProjet1 : _kreaProject.DonneesProjet2;
            // phase.Number is a position in this branch-ordered list, as assigned by
            // ExtractPhases, so both result methods must order the phases the same way.
            var phases = donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy();

            // An out-of-range Number or a Krea phase without results ends the call here, so the
            // indexing of phases below is safe.
            if (phase.Number >= phases.Count || !phases[phase.Number].HasResults())
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
                limitState = EnumLimitState.Undefined;
                return new List<ICircularLoadsSection>();
            }

            var results = new List<ICircularLoadsSection>();

            List<LigneResultatsELU> kreaResultsUls;
            List<LigneResultatsELS> kreaResultsSls;

            //Get the results from Krea
            if (phase.CombinaisonNumber != -1) //Case of combinations phase
            {
                // A combination phase takes its lines from the decoded per-combination results
                // rather than from the phase's own envelope results. The screen result is chosen
                // with the same wall rule as the project data.
                ResultatsCombinaisons resultatsCombinaisons = K0CombinaisonsDecoder.GetNewInstance(_kreaProject).GetResultatsCombinaisonsForPhase(phases[phase.Number]);
                ResultatsCombinaisonsEcran resultat = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall) ? resultatsCombinaisons.ResultatEcran1 : resultatsCombinaisons.ResultatEcran2;
                // The decoder lists a phase's results in the order of the combinations it requested.
                int indexCombinaison = _kreaProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.Number).FindIndex(c => c.Numero == phase.CombinaisonNumber);

                //Get the right combination results
                if (resultat.ResultatsELU == null || resultat.ResultatsELU.Count == 0)
                {
                    kreaResultsUls = new List<LigneResultatsELU>();
                    // Serviceability is a provisional value meaning "no ULS found". The SLS step
                    // below turns it into Undefined or keeps Serviceability.
                    limitState = EnumLimitState.Serviceability;
                }
                else if (indexCombinaison >= 0 && indexCombinaison < resultat.ResultatsELU.Count)
                {
                    // indexCombinaison is -1 when the requested combination list has no entry with
                    // this Numero, which leads to the error branch below. An empty ULS list is
                    // handled by the branch above without looking at the index.
                    kreaResultsUls = KreaProjectProvider.GetFilteredUlsResults(resultat.ResultatsELU[indexCombinaison]);
                    limitState = EnumLimitState.Ultimate;
                }
                else
                {
                    error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"), phase.Name);
                    limitState = EnumLimitState.Undefined;
                    return new List<ICircularLoadsSection>();
                }

                // SLS lines are dropped for accidental and seismic phases even when Krea has them,
                // so such phases give ULS-only sections.
                if (resultat.ResultatsELS == null || resultat.ResultatsELS.Count == 0 || phase.InitialUlsSituation == EnumUlsSituation.Accidental || phase.InitialUlsSituation == EnumUlsSituation.Seismic)
                {
                    kreaResultsSls = new List<LigneResultatsELS>();
                    // limitState after both steps, for example: ULS found and SLS found gives
                    // Both; ULS found and SLS dropped gives Ultimate; no ULS and SLS found gives
                    // Serviceability; neither gives Undefined.
                    limitState = (limitState == EnumLimitState.Serviceability) ? EnumLimitState.Undefined : EnumLimitState.Ultimate;
                }
                else if (indexCombinaison >= 0 && indexCombinaison < resultat.ResultatsELS.Count)
                {
                    kreaResultsSls = KreaProjectProvider.GetFilteredSlsResults(resultat.ResultatsELS[indexCombinaison]);
                    limitState = (limitState == EnumLimitState.Ultimate) ? EnumLimitState.Both : EnumLimitState.Serviceability;
                }
                else
                {
                    error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"), phase.Name);
                    limitState = EnumLimitState.Undefined;
                    return new List<ICircularLoadsSection>();
                }
            }
            else //Case of envelope phase
            {

                // Envelope phases read the ULS and SLS lists stored on the Krea phase itself and
                // never look at combinations.
                if (phases[phase.Number].ResultatsELU == null)
                {
                    kreaResultsUls = new List<LigneResultatsELU>();
                    limitState = EnumLimitState.Serviceability;
                }
                else
                {
                    kreaResultsUls = KreaProjectProvider.GetFilteredUlsResults(phases[phase.Number].ResultatsELU);
                    limitState = EnumLimitState.Ultimate;
                }

                // Unlike the combination branch, an empty but non-null SLS list is still taken
                // here, and the limit state is updated as if SLS were present.
                if (phases[phase.Number].ResultatsELS == null || phase.InitialUlsSituation == EnumUlsSituation.Accidental || phase.InitialUlsSituation == EnumUlsSituation.Seismic)
                {
                    kreaResultsSls = new List<LigneResultatsELS>();
                    limitState = (limitState == EnumLimitState.Serviceability) ? EnumLimitState.Undefined : EnumLimitState.Ultimate;
                }
                else
                {
                    kreaResultsSls = KreaProjectProvider.GetFilteredSlsResults(phases[phase.Number].ResultatsELS);
                    limitState = (limitState == EnumLimitState.Ultimate) ? EnumLimitState.Both : EnumLimitState.Serviceability;
                }
            }

            // Sets FrontSide on the caller's phase as a side effect. A Gauche abutment side maps
            // to Left, and every other value maps to Right. This reads the phase's own
            // ResultatsELS even for combination phases.
            phase.FrontSide = phases[phase.Number].ResultatsELS.CoteButee == EnumCoteParoi.Gauche ? EnumSide.Left : EnumSide.Right;

            bool isFinished = false;
            int currentSlsRes = 0;
            int currentUlsRes = 0;
            // Krea force values are multiplied by this length in metres before being stored in kN
            // or kN·m. For example, a moment of -12 with a 2.5 m length gives MyNeg = -30 kN·m and
            // MyPos = 0.
            double multiplicator = lengthMultiplicator.Meters;

            // Merges the two lists the way a sorted merge does, always emitting the higher level
            // first. The lines pair correctly only when both lists run from the highest level
            // downward. For example, SLS levels 0, -1, -2 and ULS levels 0, -2 give a combined
            // section at 0, an SLS-only section at -1, and a combined section at -2.
            while (!isFinished)
            {
                // Runs while both lists still have lines. Once one list is used up, the branches
                // below emit the rest of the other list one section at a time.
                if (currentSlsRes < kreaResultsSls?.Count && currentUlsRes < kreaResultsUls?.Count)
                {
                    //Create a "ULS and SLS" section
                    if (kreaResultsSls[currentSlsRes].Niveau.Value == kreaResultsUls[currentUlsRes].Niveau.Value)
                    {
                        // Levels are compared with exact double equality, so a ULS and an SLS line
                        // share a section only when their Niveau values are identical. The moment
                        // is split by sign: a positive value goes to MyPos and a negative value,
                        // kept negative, goes to MyNeg, and the other one stays zero.
                        results.Add(new CircularLoadsSection()
                        {
                            //ULS//
                            UlsTorsor = new CircularTorsor()
                            {
                                MxPos = Torque.Zero,
                                MxNeg = Torque.Zero,
                                MyPos = getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) > 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator) : Torque.Zero,
                                MyNeg = getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) < 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator) : Torque.Zero,
                                Vx = Force.FromKilonewtons(getVValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator),
                                Vy = Force.Zero,
                                N = Force.FromKilonewtons(getNValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator)
                            },
                            SlsTorsor = new CircularTorsor()
                            {
                                MxPos = Torque.Zero,
                                MxNeg = Torque.Zero,
                                MyPos = kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value > 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.Zero,
                                MyNeg = kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value < 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.Zero,
                                Vx = Force.FromKilonewtons(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueEffortTranchant.Value * multiplicator),
                                Vy = Force.Zero,
                                N = Force.FromKilonewtons(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueEffortNormal.Value * multiplicator)
                            },
                            Level = Length.FromMeters(kreaResultsSls[currentSlsRes].Niveau.Value)
                        });

                        currentSlsRes++;
                        currentUlsRes++;
                    }
                    //Add a Sls only section
                    else if (kreaResultsSls[currentSlsRes].Niveau.Value > kreaResultsUls[currentUlsRes].Niveau.Value)
                    {
                        // The SLS line lies above the current ULS line, so no ULS line at this
                        // level is left to pair with it.
                        AddSlsOnly(ref results, kreaResultsSls, currentSlsRes, multiplicator);
                        currentSlsRes++;
                    }
                    //Add an Uls only section
                    else
                    {
                        // The ULS line lies above the current SLS line, so it gets its own section
                        // with an empty SLS torsor.
                        AddUlsOnly(ref results, kreaResultsUls, phase.IsUlsMiss ,currentUlsRes, multiplicator);
                        currentUlsRes++;
                    }
                }
                //Finish the loop
                else if (currentSlsRes < kreaResultsSls?.Count)
                {
                    AddSlsOnly(ref results, kreaResultsSls, currentSlsRes, multiplicator);
                    currentSlsRes++;
                }
                else if (currentUlsRes < kreaResultsUls?.Count)
                {
                    AddUlsOnly(ref results, kreaResultsUls, phase.IsUlsMiss, currentUlsRes, multiplicator);
                    currentUlsRes++;
                }
                else
                    isFinished = true;
            }

            // Single-sided sections still hold a default torsor on their missing side when the
            // list is handed to this helper.
            LoadsSectionsHelpers.InterpolateEmptyTorsors(results);

            //Ok
            error = "";

            return results;
        }

        /// <summary>
        /// Does the same selection and merge as GetCircularResults but builds LoadsSection objects.
        /// The first Torsor is ULS and the second is SLS, each with MPos, MNeg, V and N only.
        /// </summary>
        public IList<ILoadsSection> GetResults(IPhase phase, Length lengthMultiplicator, out string error, out EnumLimitState limitState)
        {
            if (_kreaProject == null)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
                limitState = EnumLimitState.Undefined;
                return new List<ILoadsSection>();
            }

            if (_kreaProject.ProjectOptions.TypeProjet == EnumTypeProjet.Paroi3D)
            {
                error = string.Format(LocalizationProvider.Get("CannotOpen3DProject"));
                limitState = EnumLimitState.Undefined;
                return new List<ILoadsSection>();
            }

            DonneesProjet donneesProjet = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall) ? _kreaProject.DonneesProjet1 : _kreaProject.DonneesProjet2;
            var phases = donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy();

            if (phase.Number >= phases.Count || !phases[phase.Number].HasResults())
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhase"), phase.Name);
                limitState = EnumLimitState.Undefined;
                return new List<ILoadsSection>();
            }

            var results = new List<ILoadsSection>();

            List<LigneResultatsELU> kreaResultsUls;
            List<LigneResultatsELS> kreaResultsSls;

            //Get the results from Krea
            if (phase.CombinaisonNumber != -1) //Case of combinations phase
            {
                ResultatsCombinaisons resultatsCombinaisons = K0CombinaisonsDecoder.GetNewInstance(_kreaProject).GetResultatsCombinaisonsForPhase(phases[phase.Number]);

                ResultatsCombinaisonsEcran resultat = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall)
                    ? resultatsCombinaisons.ResultatEcran1
                    : resultatsCombinaisons.ResultatEcran2;
                // The decoder lists a phase's results in the order of the combinations it requested.
                int indexCombinaison = _kreaProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.Number).FindIndex(c => c.Numero == phase.CombinaisonNumber);

                //Get the right combination results
                if (resultat.ResultatsELU == null || resultat.ResultatsELU.Count == 0)
                {
                    kreaResultsUls = new List<LigneResultatsELU>();
                    limitState = EnumLimitState.Serviceability;
                }
                else if (indexCombinaison >= 0 && indexCombinaison < resultat.ResultatsELU.Count)
                {
                    kreaResultsUls = KreaProjectProvider.GetFilteredUlsResults(resultat.ResultatsELU[indexCombinaison]);
                    limitState = EnumLimitState.Ultimate;
                }
                else
                {
                    error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"), phase.Name);
                    limitState = EnumLimitState.Undefined;
                    return new List<ILoadsSection>();
                }

                if (resultat.ResultatsELS == null || resultat.ResultatsELS.Count == 0 || phase.InitialUlsSituation == EnumUlsSituation.Accidental || phase.InitialUlsSituation == EnumUlsSituation.Seismic)
                {
                    kreaResultsSls = new List<LigneResultatsELS>();
                    limitState = (limitState == EnumLimitState.Serviceability)? EnumLimitState.Undefined : EnumLimitState.Ultimate;
                }
                else if (indexCombinaison >= 0 && indexCombinaison < resultat.ResultatsELS.Count)
                {
                    kreaResultsSls = KreaProjectProvider.GetFilteredSlsResults(resultat.ResultatsELS[indexCombinaison]);
                    limitState = (limitState == EnumLimitState.Ultimate) ? EnumLimitState.Both : EnumLimitState.Serviceability;
                }
                else
                {
                    error = string.Format(LocalizationProvider.Get("ProblemReadingKreaFilePhaseCombination"), phase.Name);
                    limitState = EnumLimitState.Undefined;
                    return new List<ILoadsSection>();
                }
            }
            else //Case of envelope phase
            {
                if (phases[phase.Number].ResultatsELU != null)
                {
                    kreaResultsUls = KreaProjectProvider.GetFilteredUlsResults(phases[phase.Number].ResultatsELU);
                    limitState = EnumLimitState.Ultimate;
                }
                else
                {
                    kreaResultsUls = new List<LigneResultatsELU>();
                    // With no ULS list, the state starts at Undefined here. The SLS step then
                    // yields Serviceability or leaves Undefined, which matches the circular
                    // method's final outcomes.
                    limitState = EnumLimitState.Undefined;
                }

                // The condition is inverted compared with the circular method, but an accidental
                // or seismic phase still loses its SLS lines.
                if (phases[phase.Number].ResultatsELS != null && phase.InitialUlsSituation != EnumUlsSituation.Accidental && phase.InitialUlsSituation != EnumUlsSituation.Seismic)
                {
                    kreaResultsSls = KreaProjectProvider.GetFilteredSlsResults(phases[phase.Number].ResultatsELS);
                    limitState = (limitState == EnumLimitState.Ultimate) ? EnumLimitState.Both : EnumLimitState.Serviceability;
                }
                else
                {
                    kreaResultsSls = new List<LigneResultatsELS>();
                    // Keeps Ultimate when ULS was found; otherwise nothing was found, so the state
                    // stays Undefined.
                    limitState = (limitState == EnumLimitState.Ultimate) ? EnumLimitState.Ultimate :EnumLimitState.Undefined;
                }
            }

            // Sets the same abutment-side mapping on the phase as GetCircularResults does.
            phase.FrontSide = phases[phase.Number].ResultatsELS.CoteButee == EnumCoteParoi.Gauche ? EnumSide.Left : EnumSide.Right;

            bool isFinished = false;
            int currentSlsRes = 0;
            int currentUlsRes = 0;
            double multiplicator = lengthMultiplicator.Meters;

            while (!isFinished)
            {
                // The same descending-level merge as in GetCircularResults, producing one
                // LoadsSection per distinct level.
                if (currentSlsRes < kreaResultsSls?.Count && currentUlsRes < kreaResultsUls?.Count)
                {
                    //We search ULS and SLS result at the same level
                    if (kreaResultsSls[currentSlsRes].Niveau.Value == kreaResultsUls[currentUlsRes].Niveau.Value)
                    {
                        // A matched level gives a LoadsSection whose constructor takes the ULS
                        // torsor first and the SLS torsor second. Level is then set from the SLS
                        // line, which has the same value as the ULS line here.
                        results.Add(new LoadsSection(new Torsor()
                        {
                            MPos = getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) > 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator) : Torque.Zero,
                            MNeg = getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) < 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator) : Torque.Zero,
                            V = Force.FromKilonewtons(getVValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator),
                            N = Force.FromKilonewtons(getNValue(kreaResultsUls[currentUlsRes], phase.IsUlsMiss) * multiplicator)
                        }, new Torsor()
                        {
                            MPos = kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value > 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.Zero,
                            MNeg = kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value < 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.Zero,
                            V = Force.FromKilonewtons(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueEffortTranchant.Value * multiplicator),
                            N = Force.FromKilonewtons(kreaResultsSls[currentSlsRes].ValeurCaracteristiqueEffortNormal.Value * multiplicator)
                        })
                        {
                            Level = Length.FromMeters(kreaResultsSls[currentSlsRes].Niveau.Value)
                        });

                        currentSlsRes++;
                        currentUlsRes++;
                    }
                    //Add a Sls only section
                    else if (kreaResultsSls[currentSlsRes].Niveau.Value > kreaResultsUls[currentUlsRes].Niveau.Value)
                    {
                        AddSlsOnly(ref results, kreaResultsSls, currentSlsRes, multiplicator);
                        currentSlsRes++;
                    }
                    //Add an Uls only section
                    else
                    {
                        AddUlsOnly(ref results, kreaResultsUls, phase.IsUlsMiss, currentUlsRes, multiplicator);
                        currentUlsRes++;
                    }
                }
                //Finish the loop
                else if (currentSlsRes < kreaResultsSls?.Count)
                {
                    AddSlsOnly(ref results, kreaResultsSls, currentSlsRes, multiplicator);
                    currentSlsRes++;
                }
                else if (currentUlsRes < kreaResultsUls?.Count)
                {
                    AddUlsOnly(ref results, kreaResultsUls, phase.IsUlsMiss, currentUlsRes, multiplicator);
                    currentUlsRes++;
                }
                else
                    isFinished = true;
            }

            //Finalize results

            LoadsSectionsHelpers.InterpolateEmptyTorsors(results);


            //Ok
            error = "";

            return results;
        }

        /// <summary>
        /// Adds an item with only Sls values into the Results List
        /// </summary>
        /// <param name="results"></param>
        /// <param name="kreaResultsSls"></param>
        /// <param name="indexSls"></param>
        private static void AddSlsOnly(ref List<ICircularLoadsSection> results, List<LigneResultatsELS> kreaResultsSls, int indexSls, double multiplicator)
        {
            results.Add(new CircularLoadsSection()
            {
                UlsTorsor = new CircularTorsor(),
                SlsTorsor = new CircularTorsor()
                {
                    MxPos = Torque.Zero,
                    MxNeg = Torque.Zero,
                    MyPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value > 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.FromKilonewtonMeters(0),
                    MyNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value < 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.FromKilonewtonMeters(0),
                    Vx = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant.Value * multiplicator),
                    Vy = Force.Zero,
                    N = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal.Value * multiplicator)
                },
                Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau.Value)
            });
        }

        /// <summary>
        /// Adds an item with only Sls values into the Results List
        /// </summary>
        /// <param name="results"></param>
        /// <param name="kreaResultsSls"></param>
        /// <param name="indexSls"></param>
        private static void AddSlsOnly(ref List<ILoadsSection> results, List<LigneResultatsELS> kreaResultsSls, int indexSls, double multiplicator)
        {
            results.Add(new LoadsSection(new Torsor(), new Torsor()
            {
                MPos = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value > 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.FromKilonewtonMeters(0),
                MNeg = kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value < 0 ? Torque.FromKilonewtonMeters(kreaResultsSls[indexSls].ValeurCaracteristiqueMomentFlechissant.Value * multiplicator) : Torque.FromKilonewtonMeters(0),
                V = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortTranchant.Value * multiplicator),
                N = Force.FromKilonewtons(kreaResultsSls[indexSls].ValeurCaracteristiqueEffortNormal.Value * multiplicator)
            })
            {
                Level = Length.FromMeters(kreaResultsSls[indexSls].Niveau.Value)
            });
        }

        /// <summary>
        /// Adds an item with only Uls values into the Results List
        /// </summary>
        /// <param name="results"></param>
        /// <param name="kreaResultsUls"></param>
        /// <param name="indexUls"></param>
        private static void AddUlsOnly(ref List<ICircularLoadsSection> results, List<LigneResultatsELU> kreaResultsUls, bool isUlsMiss, int indexUls, double multiplicator)
        {
            results.Add(new CircularLoadsSection()
            {
                UlsTorsor = new CircularTorsor()
                {
                    MxPos = Torque.Zero,
                    MxNeg = Torque.Zero,
                    MyPos = getMValue(kreaResultsUls[indexUls], isUlsMiss) > 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator) : Torque.FromKilonewtonMeters(0),
                    MyNeg = getMValue(kreaResultsUls[indexUls], isUlsMiss) < 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator) : Torque.FromKilonewtonMeters(0),
                    Vx = Force.FromKilonewtons(getVValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator),
                    Vy = Force.Zero,
                    N = Force.FromKilonewtons(getNValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator)
                },
                SlsTorsor = new CircularTorsor(),
                Level = Length.FromMeters(kreaResultsUls[indexUls].Niveau.Value)
            });
        }

        /// <summary>
        /// Adds an item with only Uls values into the Results List
        /// </summary>
        /// <param name="results"></param>
        /// <param name="kreaResultsUls"></param>
        /// <param name="indexUls"></param>
        private static void AddUlsOnly(ref List<ILoadsSection> results, List<LigneResultatsELU> kreaResultsUls, bool isUlsMiss, int indexUls, double multiplicator)
        {
            results.Add(new LoadsSection(new Torsor()
            {
                MPos = getMValue(kreaResultsUls[indexUls], isUlsMiss) > 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator) : Torque.FromKilonewtonMeters(0),
                MNeg = getMValue(kreaResultsUls[indexUls], isUlsMiss) < 0 ? Torque.FromKilonewtonMeters(getMValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator) : Torque.FromKilonewtonMeters(0),
                V = Force.FromKilonewtons(getVValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator),
                N = Force.FromKilonewtons(getNValue(kreaResultsUls[indexUls], isUlsMiss) * multiplicator)
            }, new Torsor())
            {
                Level = Length.FromMeters(kreaResultsUls[indexUls].Niveau.Value)
            });
        }

        /// <summary>
        /// Builds envelopes on the given phasing from the Krea phase tree. For each leaf phase it
        /// walks the leaf's parent chain and puts the chain's phases into an envelope, starting a
        /// new envelope after every phase flagged Enveloppe. Each phase added to PhasesRef is
        /// linked to its current envelope.
        /// </summary>
        private IList<IPhase> ExtractPhasesWithEnvelopes(IPhasage phasage, out bool isDepth)
        {
            // Earlier phases from this source are discarded, so calling the method again does not
            // duplicate entries.
            PhaseSource.PhasesRef.Clear();
            isDepth = false;

            if (_kreaProject == null)
                return PhaseSource.PhasesRef;

            DonneesProjet donneesProjet = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall) ? _kreaProject.DonneesProjet1 : _kreaProject.DonneesProjet2;
            if (donneesProjet?.Phasage?.Phases == null)
                return PhaseSource.PhasesRef;

            // Positions in this list become the Number of each created phase, which the result
            // methods use to index the same ordered list.
            var phases = donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy();
            //Delete old envelopes
            phasage?.ClearEmptyEnvelopes();

            // Only leaf phases, those with no children, start a chain. ToList takes a snapshot
            // before any envelope is created.
            foreach (var lastChildrenPhase in phases.Where(p => p.GetChildren().Count == 0).ToList())
            {
                var parentPhases = lastChildrenPhase.GetAllParentPhases();

                // A leaf with an empty parent chain gives no envelope and no phases.
                if (parentPhases.Count == 0 || (parentPhases.Count == 0 && parentPhases[0].IndexInOrderedPhaseList == 0))
                    continue;

                //create a new envelope
                var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
                // Envelope numbers continue from the phasing's current envelope count. For
                // example, with 2 existing envelopes the next one is number 3 with the default
                // name "K-Réa env 3".
                envelope.Number = (phasage.Envelopes.Count + 1);
                envelope.Name = $"K-Réa env {phasage.Envelopes.Count + 1}";
                phasage.AddEnvelope(envelope);

                bool isFirstInEnvelope = true;
                for (int i = 0; i < parentPhases.Count; i++)
                {
                    var parentPhase = parentPhases[i];
                    // The phase at ordered index 0 never becomes an IPhase, in either extraction
                    // mode.
                    if (parentPhase.IndexInOrderedPhaseList == 0)
                        continue;

                    //Mettre le nom de l'enveloppe
                    if (isFirstInEnvelope)
                    {
                        // The envelope name starts with the first kept phase, and the chain's last
                        // phase or a phase flagged Enveloppe is appended after " - ". For a chain
                        // A, B, C with no flags, the name reads "A - C", where each part is the
                        // tab name followed by the phase name.
                        envelope.Name = $"{parentPhase.NomPhasePourOnglet} {parentPhase.NomPhase}";
                        isFirstInEnvelope = false;
                    }
                    else if (i == parentPhases.Count - 1 || parentPhase.Enveloppe)
                        envelope.Name +=  $" - {parentPhase.NomPhasePourOnglet} {parentPhase.NomPhase}";

                    var phasageScage = ServiceLocator.Current.GetInstance<IPhase>();
                    phasageScage.RefEnvelope = envelope;
                    phasageScage.PhaseSourceId = $"KR{PhaseSource.Number}";
                    // The position in the branch-ordered list of the chosen wall, not
                    // IndexInOrderedPhaseList.
                    phasageScage.Number = phases.FindIndex(x => x == parentPhase);
                    // When wall 2 is chosen and wall 1 has a phase at the same position, the name
                    // is taken from wall 1's phase at that position; otherwise it comes from the
                    // phase itself.
                    if (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || phasageScage.Number >= _kreaProject.DonneesProjet1.Phasage.Phases.Count)
                        phasageScage.Name = parentPhase.NomPhasePourOnglet + " " + parentPhase.NomPhase;
                    else
                        phasageScage.Name = _kreaProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[phasageScage.Number].NomPhasePourOnglet + " " + _kreaProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[phasageScage.Number].NomPhase;

                    
                    //Set the ULS situation
                    if (parentPhase.IsAccidental)
                        phasageScage.InitialUlsSituation = EnumUlsSituation.Accidental;
                    else if (parentPhase.EstDynamique)
                        phasageScage.InitialUlsSituation = EnumUlsSituation.Seismic;

                    // Accidental takes precedence over dynamic when both are set. Otherwise
                    // InitialUlsSituation keeps whatever default the located instance has. The
                    // plain phase is added before its MISS twin and its combinations, so PhasesRef
                    // lists each phase followed by its variants.
                    PhaseSource.PhasesRef.Add(phasageScage);

                    //Check if there is an MISS phase
                    if(_kreaProject.HasEluResults && parentPhase.EcranConsole && ActionHelper.IsMelWithSsimResult(parentPhase))
                    {
                        var missPhasageScage = ServiceLocator.Current.GetInstance<IPhase>();
                        missPhasageScage.RefEnvelope = envelope;
                        missPhasageScage.PhaseSourceId = $"KR{PhaseSource.Number}";
                        // Sharing the Number makes both phases read the same Krea phase. Only
                        // IsUlsMiss differs when results are fetched.
                        missPhasageScage.Number = phasageScage.Number;

                        if (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || missPhasageScage.Number >= _kreaProject.DonneesProjet1.Phasage.Phases.Count)
                            missPhasageScage.Name = parentPhase.NomPhasePourOnglet + " " + parentPhase.NomPhase;
                        else
                            missPhasageScage.Name = _kreaProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[missPhasageScage.Number].NomPhasePourOnglet + " " + _kreaProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[phasageScage.Number].NomPhase;
                            
                        //Set the ULS situation
                        if (parentPhase.IsAccidental)
                            missPhasageScage.InitialUlsSituation = EnumUlsSituation.Accidental;
                        else if (parentPhase.EstDynamique)
                            missPhasageScage.InitialUlsSituation = EnumUlsSituation.Seismic;

                        missPhasageScage.Name += " MISS";
                        missPhasageScage.IsUlsMiss = true;
                        // The suffix and the flag on the first phase are changed only here, after
                        // it was already added to PhasesRef. The list holds the object itself, so
                        // the change shows in the list.
                        phasageScage.Name += " MEL";
                        phasageScage.IsUlsMiss = false;

                        PhaseSource.PhasesRef.Add(missPhasageScage);
                    }

                    //Add combinaison(s)
                    var combinaisons = _kreaProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled ?
                        _kreaProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(parentPhase.IndexInOrderedPhaseList)
                        : new List<KReaBusinessLibraryV6.CasDeCharges.Combinaison>(); //Do not add combination if not  triggered on Krea Project

                    // One extra phase per requested load combination, but only when combinations
                    // are enabled in the project options. Otherwise the list is empty.
                    foreach (var combinaison in combinaisons)
                    {
                        var phasageScageCombinaison = ServiceLocator.Current.GetInstance<IPhase>();
                        phasageScageCombinaison.PhaseSourceId = $"KR{PhaseSource.Number}";
                        phasageScageCombinaison.RefEnvelope = envelope;
                        phasageScageCombinaison.Name = parentPhase.NomPhase + " - " + combinaison.Nom;
                        // A CombinaisonNumber other than -1 is what sends the result methods to
                        // the combination branch. Combination phases get no MISS twin.
                        phasageScageCombinaison.CombinaisonNumber = combinaison.Numero;
                        // Combination phases share the Number of their base phase, and the result
                        // methods find the combination by this Numero within that phase's
                        // requested list.
                        phasageScageCombinaison.Number = phasageScage.Number;

                        //Set the ULS situation
                        if (parentPhase.IsAccidental)
                            phasageScageCombinaison.InitialUlsSituation = EnumUlsSituation.Accidental;
                        else if (parentPhase.EstDynamique)
                            phasageScageCombinaison.InitialUlsSituation = EnumUlsSituation.Seismic;

                        PhaseSource.PhasesRef.Add(phasageScageCombinaison);
                    }

                    //Create a new envelope if next phase is a new one
                    if (parentPhase.Enveloppe)
                    {
                        // The phases after a flagged one go to a fresh envelope. If the flagged
                        // phase is the last in the chain, the new envelope gets no phases.
                        isFirstInEnvelope = true;
                        envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
                        envelope.Number = phasage.Envelopes.Count + 1;
                        envelope.Name = $"K-Réa env {phasage.Envelopes.Count + 1}";
                        phasage.AddEnvelope(envelope);
                    }
                }
            }
            // This is the same list instance PhaseSource holds, not a copy.
            return PhaseSource.PhasesRef;
        }

        /// <summary>
        /// Produces a flat list with one phase per ordered Krea phase, plus MISS twins and
        /// combinations, without creating any envelope.
        /// </summary>
        private IList<IPhase> ExtractPhasesWithoutEnvelopes(out bool isDepth)
        {
            PhaseSource.PhasesRef.Clear();
            isDepth = false;

            if (_kreaProject == null)
                return PhaseSource.PhasesRef;

            DonneesProjet donneesProjet = (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || !IsDoubleWall) ? _kreaProject.DonneesProjet1 : _kreaProject.DonneesProjet2;
            if (donneesProjet?.Phasage?.Phases == null)
                return PhaseSource.PhasesRef;

            var phases = donneesProjet.Phasage.GetPhasesOrderedByBranchHierarchy();

            for (int i = 0; i < phases.Count; i++)
            {
                var phase = phases[i];
                // Skips phases whose ordered index is 0 or negative.
                if (phase.IndexInOrderedPhaseList <= 0)
                    continue;

                var phasageScage = ServiceLocator.Current.GetInstance<IPhase>();
                phasageScage.PhaseSourceId = $"KR{PhaseSource.Number}";

                // Both branches build the name from the same phase, so the name is the tab name
                // followed by the phase name.
                if (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || i > _kreaProject.DonneesProjet1.Phasage.Phases.Count)
                    phasageScage.Name = phase.NomPhasePourOnglet + " " + phase.NomPhase;
                else
                    phasageScage.Name = phases[i].NomPhasePourOnglet + " " + phases[i].NomPhase;

                //Set the ULS situation
                if (phase.IsAccidental)
                    phasageScage.InitialUlsSituation = EnumUlsSituation.Accidental;
                else if (phase.EstDynamique)
                    phasageScage.InitialUlsSituation = EnumUlsSituation.Seismic;

                // Here Number is the phase's IndexInOrderedPhaseList, which the result methods use
                // to index the branch-ordered phase list.
                phasageScage.Number = phase.IndexInOrderedPhaseList;
                PhaseSource.PhasesRef.Add(phasageScage);

                //Check if there is an MISS phase
                if (_kreaProject.HasEluResults && phase.EcranConsole && ActionHelper.IsMelWithSsimResult(phase))
                {
                    // The MISS twin uses the same conditions as in envelope extraction and takes
                    // the same Number, with IsUlsMiss set to true below.
                    var missPhasageScage = ServiceLocator.Current.GetInstance<IPhase>();
                    missPhasageScage.PhaseSourceId = $"KR{PhaseSource.Number}";
                    missPhasageScage.Number = phase.IndexInOrderedPhaseList;
                    if (PhaseSource.KreaWallChoice == EnumWallChoice.Wall1 || missPhasageScage.Number >= _kreaProject.DonneesProjet1.Phasage.Phases.Count)
                        missPhasageScage.Name = phase.NomPhasePourOnglet + " " + phase.NomPhase;
                    else
                        missPhasageScage.Name =_kreaProject.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[missPhasageScage.Number].NomPhasePourOnglet;

                    // Whatever the wall branch above assigned, the MISS phase's name ends up as
                    // the tab name followed by the phase name, before " MISS" is appended.
                    missPhasageScage.Name = phase.NomPhasePourOnglet + " " + phase.NomPhase;
                    //Set the ULS situation
                    if (phase.IsAccidental)
                        missPhasageScage.InitialUlsSituation = EnumUlsSituation.Accidental;
                    else if (phase.EstDynamique)
                        missPhasageScage.InitialUlsSituation = EnumUlsSituation.Seismic;

                    missPhasageScage.Name += " MISS";
                    missPhasageScage.IsUlsMiss = true;
                    // The plain phase is already in PhasesRef, so the " MEL" suffix and the flag
                    // are applied to the listed object.
                    phasageScage.Name += " MEL";
                    phasageScage.IsUlsMiss = false;

                    PhaseSource.PhasesRef.Add(missPhasageScage);
                }

                //Add combinaison(s)
                var combinaisons = _kreaProject.ProjectOptions.CombinaisonsDeCharges.IsEnabled ?
                    _kreaProject.ProjectOptions.CombinaisonsDeCharges.GetCombinaisonsDemandeesForPhase(phase.IndexInOrderedPhaseList)
                    : new List<KReaBusinessLibraryV6.CasDeCharges.Combinaison>(); //Do not add combination if not  triggered on Krea Project

                // Combination phases are added only when combinations are enabled, one per
                // requested combination for this phase's ordered index.
                foreach (var combinaison in combinaisons)
                {
                    var phasageScageCombinaison = ServiceLocator.Current.GetInstance<IPhase>();
                    phasageScageCombinaison.PhaseSourceId = $"KR{PhaseSource.Number}";
                    // In this mode a combination is named with the tab name, whereas envelope
                    // extraction uses the phase name.
                    phasageScageCombinaison.Name = phase.NomPhasePourOnglet + " - " + combinaison.Nom;
                    phasageScageCombinaison.CombinaisonNumber = combinaison.Numero;
                    phasageScageCombinaison.Number = phase.IndexInOrderedPhaseList;

                    //Set the ULS situation
                    if (phase.IsAccidental)
                        phasageScageCombinaison.InitialUlsSituation = EnumUlsSituation.Accidental;
                    else if (phase.EstDynamique)
                        phasageScageCombinaison.InitialUlsSituation = EnumUlsSituation.Seismic;

                    PhaseSource.PhasesRef.Add(phasageScageCombinaison);
                }
            }
            // Returns PhaseSource's own PhasesRef list, now refilled.
            return PhaseSource.PhasesRef;
        }
    }
}
