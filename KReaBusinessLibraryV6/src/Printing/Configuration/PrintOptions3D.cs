/*
 * Holds the print choices for 3D screen projects and fills the phase lists from a Project.
 * InitFromProject does work only for Ecran3D projects whose PrintOptions3D is still null; it then
 * rebuilds the per-phase lines through InitListPhase and selects the phases that have 3D results.
 * CoupeResultats, Snapshots and the line lists are get-only, so callers change their contents
 * rather than replacing them.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.Actions.Enums;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Snapshots;

namespace KReaBusinessLibraryV6.Printing.Configuration
{
    /// <summary>
    /// Classe du paramétrage d'impression pour les écrans 3D
    /// </summary>
    public class PrintOptions3D
    {
        #region Constructeur
        public bool DonneesGenerales { get; set; }

        public bool DonneesStructure3D { get; set; }

        public bool Resultats3D { get; set; }

        public bool Verifications3D { get; set; }

        public bool SyntheseResultats3D { get; set; }

        public bool SyntheseGraphique3D { get; set; }

        public List<int> EcransSyntheseGraphique { get; set; } = new List<int>();

        public bool EffortsLiernes { get; set; }

        public List<ActionLierne3D> LiernesToPrint { get; set; } = new List<ActionLierne3D>();

        public List<EnumSubResults3D> ResultatsLierneToPrint { get; set; }

        public bool ResultatsAncrages3D { get; set; }

        /// <summary>
        /// Created once with the options object; the cut-result settings are changed through its
        /// properties.
        /// </summary>
        public PrintOptions3DCoupeResultats CoupeResultats { get; } =
            new PrintOptions3DCoupeResultats();

        public List<int> PhasesSelectionnees { get; set; }

        public EnumTypeAffichage TypeResultat { get; set; }

        public bool Enveloppes { get; set; }
        public List<LigneParametrageImpressionEnveloppes3D> LignesParametrageImpressionEnveloppes { get; }

        public List<Snapshot> Snapshots { get; } = new List<Snapshot>();

        public List<PrintOptions.LigneParametrageImpressionParPhase> LignesParametrageImpressionParPhase { get; } =
            new List<PrintOptions.LigneParametrageImpressionParPhase>();

        /// <summary>
        /// LignesParametrageImpressionEnveloppes has no initializer, so this constructor is the
        /// only place it gets its list.
        /// </summary>
        public PrintOptions3D()
        {
            DonneesGenerales = false;
            SyntheseGraphique3D = false;
            Enveloppes = false;
            LignesParametrageImpressionEnveloppes = new List<LigneParametrageImpressionEnveloppes3D>();
            ResultatsAncrages3D = false;
            DonneesStructure3D = false;
            Resultats3D = false;
            Verifications3D = false;
            SyntheseResultats3D = false;
            PhasesSelectionnees = new List<int>();
            TypeResultat = EnumTypeAffichage.Els;
        }
        #endregion
        #region Methodes
        /// <summary>
        /// Initialisation des phases à imprimer pour les écrans 3D (via le projet).
        /// </summary>
        public void InitFromProject(Project project)
        {
            // Both guards return without touching any list, so non-3D projects, and projects that
            // already carry a PrintOptions3D, keep their current selections.
            if (project.ProjectOptions.TypeProjet != EnumTypeProjet.Ecran3D)
            {
                return;
            }
            if (project.PrintOptions3D != null)
            {
                return;
            }

            PhasesSelectionnees.Clear();
            InitListPhase(project);
            // Example: with phases 0, 1 and 2, where only phase 2 has 3D results, InitListPhase
            // gives lines for phases 1 and 2, and PhasesSelectionnees becomes [2].
            foreach (Phase itemPhase in project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (itemPhase.IndexInOrderedPhaseList != 0 && itemPhase.HasResultats3D)
                {
                    PhasesSelectionnees.Add(itemPhase.IndexInOrderedPhaseList);
                }

            }
        }

        /// <summary>
        /// Clears its own list first, so repeated calls do not duplicate lines. Unlike the 2D
        /// version, it lists every phase except index 0, whether or not that phase has results, and
        /// adds no combination lines.
        /// </summary>
        private void InitListPhase(Project project)
        {
            LignesParametrageImpressionParPhase.Clear();

            foreach (Phase itemPhase in project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy())
            {
                if (itemPhase.IndexInOrderedPhaseList != 0)
                {
                    LignesParametrageImpressionParPhase.Add(new PrintOptions.LigneParametrageImpressionParPhase(itemPhase.IndexInOrderedPhaseList, false, itemPhase.HideELS));
                }
            }
        }

        #endregion
    }
}
