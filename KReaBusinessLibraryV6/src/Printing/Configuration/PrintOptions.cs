/*
 * Holds the user's print choices for 2D screen projects and builds the per-phase and envelope line
 * lists from a Project. InitFromProject is the entry point: it rebuilds the per-phase list through
 * InitListPhase and AddPhaseCombinaisons, then the ELS envelope lists for the first screen and,
 * for DoubleEcran projects, the second. The nested line classes store phase numbers as
 * IndexInOrderedPhaseList values plus graphic and table selection flags, and build their labels on
 * demand from the localizer and Project.ActiveProject.
 */
using BaseForms;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Printing.Configuration
{
    public class PrintOptions
    {
        #region Constructeur
        public bool GroupedGraphic { get; set; }

        public bool ParametresEcran1 { get; set; }

        public bool ParametresEcran2 { get; set; }

        public EnumTypeAffichage TypeResultat { get; set; }

        public bool Verifications { get; set; }

        public bool DefaultButee { get; set; }

        public bool EquilibreVertical { get; set; }

        public bool VerificationKranz { get; set; }

        public bool DonneesProjet { get; set; }

        public bool Assistants { get; set; }

        public bool SyntheseGraphique { get; set; }

        /// <summary>
        /// Liste de paramétrage d'impression des enveloppes 2D
        /// </summary>
        public List<LigneParametrageImpressionEnveloppes> LignesParametrageImpressionEnveloppes { get; set; }

        /// <summary>
        /// Liste de paramétrage d'impression des enveloppes 2D
        /// </summary>
        public List<LigneParametrageImpressionEnveloppes> LignesParametrageImpressionEnveloppesEcran2 { get; set; }

        public bool SyntheseResultats { get; set; }

        public bool LimitPressureAsked { get; set; }

        /// <summary>
        /// Liste de liste de choix d'impression par phase
        /// </summary>
        public List<LigneParametrageImpressionParPhase> LignesParametrageImpressionParPhase { get; set; }

        /// <summary>
        /// All three line lists are created here, so InitFromProject can call Clear and Add without
        /// null checks; GroupedGraphic, DefaultButee and EquilibreVertical are not set and keep
        /// false.
        /// </summary>
        public PrintOptions()
        {
            DonneesProjet = false;
            SyntheseGraphique = false;
            LignesParametrageImpressionEnveloppes = new List<LigneParametrageImpressionEnveloppes>();
            LignesParametrageImpressionEnveloppesEcran2 = new List<LigneParametrageImpressionEnveloppes>();
            LignesParametrageImpressionParPhase = new List<LigneParametrageImpressionParPhase>();
            SyntheseResultats = false;
            TypeResultat = EnumTypeAffichage.Els;
            Verifications = false;
            VerificationKranz = false;
            ParametresEcran1 = false;
            ParametresEcran2 = false;
            Assistants = false;
            LimitPressureAsked = false;
        }
        #endregion
        #region Methodes
        public void InitFromProject(Project project)
        {
            // Clearing must happen before InitListPhase, because InitListPhase and
            // AddPhaseCombinaisons only append; without it, a second call would duplicate every
            // phase line.
            LignesParametrageImpressionParPhase.Clear();
            InitListPhase(project);
            LignesParametrageImpressionEnveloppes.Clear();
            foreach (ResultatsEnveloppe resultatsEnveloppe in project.DonneesProjet1.Phasage.ResultatsEnveloppesELS)
            {
                LignesParametrageImpressionEnveloppes.Add(new LigneParametrageImpressionEnveloppes(resultatsEnveloppe.PhaseDebut
                    .IndexInOrderedPhaseList,
                    resultatsEnveloppe.PhaseFin.IndexInOrderedPhaseList,
                    resultatsEnveloppe.HideIfELS));
            }
            // The second-screen envelope list is cleared and refilled only for DoubleEcran
            // projects; for any other project type it keeps whatever it held before.
            if (project.ProjectOptions.TypeProjet == DonneesInitiales.EnumTypeProjet.DoubleEcran)
            {
                LignesParametrageImpressionEnveloppesEcran2.Clear();
                foreach (ResultatsEnveloppe resultatsEnveloppe in project.DonneesProjet2.Phasage.ResultatsEnveloppesELS)
                {
                    LignesParametrageImpressionEnveloppesEcran2.Add(new LigneParametrageImpressionEnveloppes(resultatsEnveloppe.PhaseDebut
                        .IndexInOrderedPhaseList,
                        resultatsEnveloppe.PhaseFin.IndexInOrderedPhaseList,
                        resultatsEnveloppe.HideIfELS));
                }
            }
        }

        /// <summary>
        /// Walks the phases in branch-hierarchy order, skipping index 0 and any phase with no
        /// results for the current ELU-check setting. Example: phases 1 and 2 have results and
        /// phase 2 has two requested combinations A and B; the list becomes (1, plain), (2, plain),
        /// (2, A), (2, B), so each phase's combination lines follow its own plain line.
        /// </summary>
        private void InitListPhase(Project project)
        {
            foreach (Phase itemPhase in project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (itemPhase.IndexInOrderedPhaseList != 0 && itemPhase.HasResults(project.ProjectOptions.EffectuerVerificationsELU))
                {
                    LignesParametrageImpressionParPhase.Add(new LigneParametrageImpressionParPhase(itemPhase.IndexInOrderedPhaseList, false, itemPhase.HideELS));
                    AddPhaseCombinaisons(project, itemPhase);
                }
            }
        }
        /// <summary>
        /// Adds nothing when load combinations are disabled. Otherwise it adds one line per
        /// combination requested for this phase index, marked IsCombinaison, with the combination
        /// attached and the phase's HideELS copied.
        /// </summary>
        private void AddPhaseCombinaisons(Project project, Phase itemPhase)
        {
            if (project.ProjectOptions.CombinaisonsDeCharges.IsEnabled)
            {
                foreach (Combinaison comb in project.ProjectOptions.CombinaisonsDeCharges
                    .GetCombinaisonsDemandeesForPhase(itemPhase.IndexInOrderedPhaseList))
                {
                    LignesParametrageImpressionParPhase.Add(new LigneParametrageImpressionParPhase(itemPhase.IndexInOrderedPhaseList, true, itemPhase.HideELS, comb));
                }
            }
        }
        #endregion

        #region Sous class
        /// <summary>
        /// One selectable envelope line between a start phase and an end phase, both stored as
        /// IndexInOrderedPhaseList values; both selection flags start false.
        /// </summary>
        public class LigneParametrageImpressionEnveloppes : IHideIfELS
        {
            public LigneParametrageImpressionEnveloppes()
            {
            }
            public LigneParametrageImpressionEnveloppes(int numeroPhaseDebut, int numeroPhaseFin, bool hideIfELS)
            {
                NumeroPhaseDebut = numeroPhaseDebut;
                NumeroPhaseFin = numeroPhaseFin;
                IsGraphiqueSelectionne = false;
                IsTableauSelectionne = false;
                HideIfELS = hideIfELS;
            }

            public int NumeroPhaseDebut { get; set; }

            public int NumeroPhaseFin { get; set; }

            public bool IsGraphiqueSelectionne { get; set; }

            public bool IsTableauSelectionne { get; set; }

            /// <summary>
            /// This property is get-only, so it is fixed at construction; the parameterless
            /// constructor leaves it false.
            /// </summary>
            public bool HideIfELS { get; }

            /// <summary>
            /// Rebuilt on every read from the localizer and Project.ActiveProject, so the label
            /// reflects the project active at read time rather than the one passed to
            /// InitFromProject.
            /// </summary>
            public string LibelleEnveloppe => $"{Project.Localizer["ImpressionForm.Control.lblPhase", LocalizedGroup.Controls]} {Project.ActiveProject.GetPhaseStringFromIndex(NumeroPhaseDebut)} " +
                $"{Project.Localizer["ImpressionForm.Control.lblEnveloppeA", LocalizedGroup.Controls]} {Project.ActiveProject.GetPhaseStringFromIndex(NumeroPhaseFin)}";


        }
        public class LigneParametrageImpressionParPhase : IHideIfELS
        {
            public LigneParametrageImpressionParPhase()
            {
            }

            /// <summary>
            /// comb is needed only when isCombinaison is true, because LibellePhase then reads
            /// Combinaison.Nom; plain phase lines leave it null.
            /// </summary>
            public LigneParametrageImpressionParPhase(int numeroPhase, bool isCombinaison, bool hideELS, Combinaison comb = null)
            {
                NumeroPhase = numeroPhase;
                IsCombinaison = isCombinaison;
                HideIfELS = hideELS;
                Combinaison = comb;
                IsGraphiqueSelectionne = false;
                IsTableauSelectionne = false;
            }

            public int NumeroPhase { get; set; }

            public bool IsCombinaison { get; }

            public bool HideIfELS { get; }

            public Combinaison Combinaison { get; }

            public bool IsGraphiqueSelectionne { get; set; }

            public bool IsTableauSelectionne { get; set; }

            public string LibellePhase
            {
                get
                {
                    // A combination line appends " - " and the combination's name to the same
                    // phase label that a plain line uses.
                    if (IsCombinaison)
                    {
                        return $"{Project.Localizer["ImpressionForm.Control.lblPhase", LocalizedGroup.Controls]} {Project.ActiveProject.GetPhaseStringFromIndex(NumeroPhase)} - {Combinaison.Nom}";

                    }

                    return $"{Project.Localizer["ImpressionForm.Control.lblPhase", LocalizedGroup.Controls]} {Project.ActiveProject.GetPhaseStringFromIndex(NumeroPhase)}";
                }
            }


        }
        #endregion
    }
    /// <summary>
    /// Sous classe de définition de la ligne d'impression d'une enveloppe 3D.
    /// </summary>
    public class LigneParametrageImpressionEnveloppes3D
    {
        public List<int> SelectedScreen { get; set; }

        public Helpers.Enveloppe Enveloppe { get; set; }
    }
}
