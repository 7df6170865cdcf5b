/*
 * Holds a project's ordered list of phases, linked into branches through each phase's parent and
 * children, plus the ELS and ELU result envelopes and error messages computed over them. Most
 * operations fan out to every Phase in list order: integrity checks, automatic action updates,
 * inversion and transposition. Branch naming walks the hierarchy recursively and passes a branch
 * counter through the calls. Envelopes are built from each leaf phase's parent chain. Logger
 * exposes one settable ILogger shared by all callers.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.DonneesInitiales;
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6 {

    public static class Logger {
        public static ILogger Instance { get; set; }
    }

    public class Phasage : ITransposable {


	/// <summary>
	/// Excluded from XML serialization. The parameterless constructor leaves it null, and
	/// GetNiveauNappe and UpdateResultatsEnveloppes dereference it.
	/// </summary>
	[System.Xml.Serialization.XmlIgnore]
	public DonneesProjet ParentDonneesProjet { get; set; }
	public List<Phase> Phases { get; set; }

    /// <summary>
    /// The first list entry is the initial phase, so moving a phase to index 0 changes it; with no
    /// phases this is null.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Phase InitialPhase
    {
        get
        {
               return Phases.Count > 0 ? Phases[0] : null;
        }
    }


    public List<string> GetBranchLst()
    {
        return Phases.OrderBy(p => p.BranchName).ThenBy(c => c.PhaseNumberInBranch).Select(p=>p.BranchName).Distinct().ToList();
    }

    public List<Phase> GetPhasesOrderedByBranchHierarchy()
    {
        // Phases are grouped by branch in name order, then by PhaseNumberInBranch; the Contains
        // check keeps any phase from being added twice.
        var PhasesOrdonnees = Phases.OrderBy(p => p.BranchName).ThenBy(c => c.PhaseNumberInBranch);
        var branches = PhasesOrdonnees.Select(p => p.BranchName).Distinct().ToList();
        var phases = new List<Phase>();
        foreach (var branch in branches)
        {
            foreach (var p in PhasesOrdonnees.Where(p => p.BranchName == branch).ToList())
            {
                if (!phases.Contains(p))
                    phases.Add(p);
            }
        }
        return phases;
    }


    public List<ResultatsEnveloppe> ResultatsEnveloppesELS { get; set; }
	public List<ResultatsEnveloppe> ResultatsEnveloppesELU { get; set; }
	public ErrorMessages ErrorMessages { get; set; }
        /// <summary>
        /// True as soon as any phase has more than one child as returned by GetChildren(false).
        /// </summary>
        internal bool HasSeveralBranches  {
            get {
                foreach (Phase p in Phases)
                    if (p.GetChildren(false).Count > 1)
                        return true;
                return false;
            }
        }

        private Phasage() {
		ResultatsEnveloppesELS = new List<ResultatsEnveloppe>();
		ResultatsEnveloppesELU = new List<ResultatsEnveloppe>();
		ErrorMessages = new ErrorMessages();
		Phases = new List<Phase>();
	    }

	    public Phasage(DonneesProjet donneesProjet) : this() {
		ParentDonneesProjet = donneesProjet;
	    }

	    public void InitSource() {
		
		// Adds a phase only to an empty list, so repeated calls leave existing phases alone.
		if (Phases.Count == 0) {
		    Phase phase = new Phase(this);
		    Phases.Add(phase);
		}
	    }

	    /// <summary>
	    /// The phase is removed before it is inserted, so phaseIndexEnd refers to the shortened
	    /// list: moving 0 to 2 in [A,B,C,D] gives [B,C,A,D].
	    /// </summary>
	    public void MovePhase(int phaseIndexStart, int phaseIndexEnd) {
		Phase p = Phases[phaseIndexStart];
		Phases.RemoveAt(phaseIndexStart);
		Phases.Insert(phaseIndexEnd, p);
	    }

	    internal Data GetNiveauNappe(int numeroPhase, EnumCoteParoi duCote) {
		return ParentDonneesProjet.GetNiveauNappe2D(numeroPhase, duCote);
	    }

	    /// <summary>
	    /// Copies Enveloppe flags by position, so phasage needs at least as many phases as this one
	    /// or the indexing throws.
	    /// </summary>
	    public void ImportAskedEnv(Phasage phasage) {
		for (int i = 0; i < Phases.Count; i++) {
		    Phases[i].Enveloppe = phasage.Phases[i].Enveloppe;
		}
	    }

	    public bool CheckIntegrity() {
		bool ok = true;
		// Every phase is checked even after a failure, so each phase's own check always runs.
		foreach (Phase p in Phases)
		    if (!p.CheckIntegrity()) ok = false;
		return ok;
	    }


	public void UpdateActionsAutomatiques() {
	    foreach (Phase p in Phases) {
		p.UpdateActionsAutomatiques();
	    }
	}

	public void UpdateResultatsEnveloppes(EnumTypeVerification eLUELS) {
	    //iterate through last phases (without children) and create result envelopes along their parent phases.
	    foreach (Phase p in Phases.Where(p => p.GetChildren(true).Count == 0).ToList()) {
		List<Phase> parentPhase = p.GetAllParentPhases(true);
		if(parentPhase.Count > 2) { //if > 2, there is more results than ELUStatique --> we create envelopes                                            
		    ResultatsEnveloppe re;
		    // The group starts at chain index 1 and is only continued when that phase has results,
		    // so index 0 never joins an envelope.
		    List<Phase> phases2 = new List<Phase> { parentPhase[1] };
		    if(parentPhase[1].HasResults(eLUELS == EnumTypeVerification.ELU)) {
				// The loop stops before the last chain entry. Each phase with results joins the
				// group, and an Enveloppe flag closes the group into one envelope. Example: chain
				// [P0,P1,P2,P3,p], all with results, only P3 flagged, gives P1..P3; the leaf check
				// below then adds p..p.
				for (int i = 2; i < parentPhase.Count - 1; i++) {
					if (parentPhase[i].HasResults(eLUELS == EnumTypeVerification.ELU)) {
						phases2.Add(parentPhase[i]);
						if (parentPhase[i].Enveloppe) {
							re = new ResultatsEnveloppe(phases2[0], phases2.Last());
							re.InitFromResultats(this.ParentDonneesProjet.ParentProject, eLUELS, -1);
							if (eLUELS == EnumTypeVerification.ELS)
								ResultatsEnveloppesELS.Add(re);
							else
								ResultatsEnveloppesELU.Add(re);
							phases2.Clear();
						}
					}
				}
				// The leaf closes whatever group remains. If the leaf has no results, the open
				// group produces no envelope.
				if (p.HasResults(eLUELS == EnumTypeVerification.ELU)) {
				    phases2.Add(p);
				    re = new ResultatsEnveloppe(phases2[0], p);
				    re.InitFromResultats(ParentDonneesProjet.ParentProject, eLUELS, -1);
				    if (eLUELS == EnumTypeVerification.ELS)
					ResultatsEnveloppesELS.Add(re);
				    else
					ResultatsEnveloppesELU.Add(re);
				}
			    }
		}
	    }
	}

	public void ResetCoefficientsMEL() {
            var actions = ActionHelper.GetAllActionsOfType(this, EnumActions.CoefficientMEL, false);
            // Null means no such action was returned. Each item is cast to ActionCoefficientMEL by
            // the foreach.
            if (actions == null) return;
	    foreach (ActionCoefficientMEL a in actions) {
		a.GlobalInit();
	    }	    
	}
		
	internal void InverseAction() {
	    foreach (Phase p in Phases) {
		p.InverseAction();
	    }
	}

	    public void Transpose(double refValue) {
            foreach (var phase in Phases)
            {
                phase.Transpose(refValue);
            }
        }

        private static string GetBranchNameFromNumber(int iPhase, int iBranch)
        {
            // Branch 1 maps to "A" and 2 to "B"; a zero phase or branch number gives an empty
            // name.
            if(iPhase == 0 || iBranch == 0)
            {
                return string.Empty;
            }
            else
            {
                return ((char)(64 + iBranch)).ToString();
            }
        }

        /// <summary>
        /// Numbers this phase, then its children. Dynamic children stay in the current branch with
        /// the next numbers and are not recursed into. Non-dynamic children either continue the
        /// branch or open new ones. Returns the updated branch counter.
        /// </summary>
        internal int UpdateBranchNames(Phase phase, string currentBranch, int branchCount, int phaseNumber)
        {
            phase.PhaseNumberInBranch = phaseNumber;
            phase.BranchName = currentBranch;

            var children = phase.GetChildren(true);
            var childBranches = children.Where(p => !p.EstDynamique).ToList();

            if (childBranches.Count > 1)
            {
                foreach (var c in children.Where(p => p.EstDynamique).ToList())
                {
                    phaseNumber++;
                    c.PhaseNumberInBranch = phaseNumber;
                    c.BranchName = currentBranch;
                }

                // All siblings get their letters before any subtree is walked, so with a counter
                // of 1 two branches become "B" and "C" before their descendants claim "D" onward.
                foreach (var b in childBranches)
                {
                    branchCount++;
                    b.BranchName = GetBranchNameFromNumber(1, branchCount);
                }

                for (int iBranch = 0; iBranch < childBranches.Count; iBranch++)
                {
                    // Each new branch restarts numbering at 1. The returned counter feeds the next
                    // sibling, so letters are not reused.
                    branchCount = UpdateBranchNames(childBranches[iBranch], childBranches[iBranch].BranchName, branchCount, 1);
                }
            }
            else
            {
                foreach (var c in children.Where(p => p.EstDynamique).ToList())
                {
                    phaseNumber++;
                    c.PhaseNumberInBranch = phaseNumber;
                    c.BranchName = currentBranch;
                }

                if (childBranches.Count == 1)
                {
                    // A single non-dynamic child continues after the dynamic children: at number 3
                    // with two dynamic children, those get 4 and 5 and the child gets 6.
                    branchCount = UpdateBranchNames(childBranches[0], currentBranch, branchCount, phaseNumber + 1);
                }
            }

            return branchCount;
        }


        /// <summary>
        /// Returns the 1-based rank of the action among actions of the same type, in
        /// branch-hierarchy phase order. If it is the second CoefficientMEL action met, the result
        /// is 2.
        /// </summary>
        internal int CalcActionNumber(Guid identifiant, EnumActions typeAction)
        {
            int actionNumber = 1;

            var phases = GetPhasesOrderedByBranchHierarchy();
            foreach (var p in phases)
            {
                foreach (var a in p.Actions)
                {
                    if (a.TypeAction == typeAction)
                    {
                        if (a.Identifiant == identifiant)
                        {
                            return actionNumber;
                        }

                        actionNumber++;
                    }
                }
            }

            // Zero means no action of that type has the identifier.
            return 0;
        }

    }

}
