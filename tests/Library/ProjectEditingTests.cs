using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KreaV6Provider.Tests.Helpers;
using Xunit;

namespace KreaV6Provider.Tests.Library
{
    public class ProjectEditingTests : KeyLocalizedTests
    {
        private static List<Phase> Ordered(Project project) => project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();

        private static string Tabs(Project project) => string.Join(" ", Ordered(project).Select(p => p.NomPhasePourOnglet));

        private static string Names(IEnumerable<EnumActions> actions) => string.Join(" ", actions);

        /// <summary>The sample project with each action validated once, as its panel does on OK (this fills the hidden force limits).</summary>
        private static Project ValidatedSample()
        {
            Project project = ProjectBuilder.Sample();
            project.DonneesProjet1.Phasage.Phases.SelectMany(p => p.Actions).ToList().ForEach(a => a.CheckIntegrity());
            return project;
        }

        [Fact]
        public void Phases_AddInsertRemoveAndMove_KeepTheTreeNamesAndCombinationRows()
        {
            Project project = ProjectBuilder.NewProject();
            var rows = project.ProjectOptions.CombinaisonsDeCharges;
            rows.IsEnabled = true;
            Phase p1 = project.AddNewPhase();
            Phase p2 = project.AddNewPhase();
            Phase p3 = project.AddNewPhase(p1);
            var r = rows.PhasageCombinaisons.ToArray();
            Assert.Equal("P0 P1 A-P1 B-P1", Tabs(project));
            Assert.True(project.HasSeveralBranches);

            Phase x = project.InsertPhaseAfterPhase(p1, true);
            Assert.Equal("P0 P1 P2 A-P1 B-P1", Tabs(project));
            Assert.Same(x, p2.PreviousPhase);
            Assert.Same(x, p3.PreviousPhase);
            Assert.Equal(2, project.SelectedPhaseIndex);

            Assert.Null(project.InsertPhaseBeforePhase(project.DonneesProjet1.Phasage.InitialPhase, false));
            Phase y = project.InsertPhaseBeforePhase(p1, false);
            Assert.Same(y, p1.PreviousPhase);
            Assert.Equal("P0 P1 P2 P3 A-P1 B-P1", Tabs(project));
            Assert.Equal(new[] { y, p1, x, p2, p3 }, Ordered(project).Skip(1));

            Assert.Equal(string.Empty, project.RemovePhase(3, _ => true));
            Assert.Same(p1, p2.PreviousPhase);
            Assert.Equal("P0 P1 P2 A-P1 B-P1", Tabs(project));
            Assert.Equal(3, project.SelectedPhaseIndex);
            project.RemovePhase(0, _ => true);
            Assert.Equal(5, project.PhasesCount);
            // Rows follow the phases: y's row first, x's row gone.
            Assert.Equal(new[] { rows.PhasageCombinaisons[0], r[0], r[1], r[2] }, rows.PhasageCombinaisons);
            Assert.Equal(new[] { 1, 2, 3, 4 }, rows.PhasageCombinaisons.Select(row => row.NumPhase));

            project.MovePhaseFromTo(4, 1);
            Assert.Equal(new[] { p3, y, p1, p2 }, project.DonneesProjet1.Phasage.Phases.Skip(1));
            Assert.Equal(new[] { r[2], rows.PhasageCombinaisons[1], r[0], r[1] }, rows.PhasageCombinaisons);
            Assert.Equal(1, project.SelectedPhaseIndex);
            project.MovePhaseFromTo(0, 2);
            Assert.Same(p3, project.DonneesProjet1.Phasage.Phases[1]);

            // At the cap of 100 phases nothing is inserted and nothing moves.
            while (project.AddNewPhase() != null) { }
            var full = project.DonneesProjet1.Phasage.Phases.ToList();
            Assert.Null(project.InsertPhaseBeforePhase(p1, false));
            Assert.Null(project.InsertPhaseAfterPhase(p1, false));
            Assert.Equal(full, project.DonneesProjet1.Phasage.Phases);
        }

        [Fact]
        public void Actions_AddInSelectedPhaseWithItsRules_AndMove()
        {
            Project project = ProjectBuilder.Sample();
            var phases = Ordered(project);
            project.SelectedPhaseIndex = 1;
            var refused = project.AddActionInSelectedPhase(EnumActions.PoseBlindage, _ => true);
            Assert.Null(refused.Item1);
            Assert.Equal("MainForm.AddPoseBlindageActionMissPousseeReduite", refused.Item2);
            Assert.DoesNotContain(phases[1].Actions, a => a.TypeAction == EnumActions.PoseBlindage);

            project.SelectedPhaseIndex = 0;
            Assert.Same(phases[0], project.AddActionInSelectedPhase(EnumActions.PousseeReduite, _ => true).Item1.ParentPhase);
            project.SelectedPhaseIndex = 1;
            var added = project.AddActionInSelectedPhase(EnumActions.PoseBlindage, _ => true);
            Assert.Equal(string.Empty, added.Item2);
            Assert.Contains(added.Item1, phases[1].Actions);

            var strut = phases[2].Actions.OfType<ActionButon>().Single();
            project.MoveAction(strut, phases[3]);
            Assert.Same(phases[3], strut.ParentPhase);
            Assert.DoesNotContain(strut, phases[2].Actions);
            Assert.Empty(ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, phases[2], true));
            Assert.Equal(new KReaAction[] { strut }, ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, phases[3], true));

            // A strut in a cantilever phase anchors it: its MEL action gives way to one Kranz options action.
            phases[1].EcranConsole = true;
            project.AddActionInSelectedPhase(EnumActions.Buton, _ => true);
            Assert.False(phases[1].EcranConsole);
            Assert.Single(phases[1].Actions, a => a.TypeAction == EnumActions.OptionsKranz);
            Assert.DoesNotContain(phases[1].Actions, a => a.TypeAction == EnumActions.CoefficientMEL);
        }

        [Fact]
        public void CheckIntegrity_FlagsWrongLevelsEmptyPhasesAndPartialFactors()
        {
            Project project = ValidatedSample();
            project.CheckIntegrity();
            Assert.False(project.HasError);

            var phases = Ordered(project);
            phases[3].Actions.OfType<ActionExcavationEau>().Single().NiveauExcavation.Value = 2; // above the ground left at -6
            Phase empty = project.AddNewPhase(); // anchored wall, no action: nothing to compute
            project.IsModified = true;
            project.CheckIntegrity();
            Assert.True(project.HasError);
            Assert.Contains("EnumActions.ExcavationEau: ExcavationEauPanel.ZhSupNiveauSol", phases[3].ErrorMessages);
            Assert.Equal(new[] { "MainForm.ErrorPhaseIsEmptyOrWithOnlyStressLessAnchors" }, empty.ErrorMessages);

            project = ValidatedSample();
            project.ProjectOptions.EffectuerVerificationsELU = true;
            project.ProjectOptions.SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises;
            project.ProjectOptions.PersonalizedPartialCoef = new CoefficientsPartiels(ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises);
            project.CheckIntegrity();
            Assert.True(project.HasError);
        }

        [Fact]
        public void RehausseEcran_DeactivatingTheFootSpanRaisesTheFoot_AndKeepsTheHead()
        {
            Project project = ProjectBuilder.Sample();
            Phase p1 = Ordered(project)[1];
            ProjectBuilder.AddAction<ActionRehausseEcran>(p1, EnumActions.RehausseEcran, a =>
            {
                a.TypeModif = ActionRehausseEcran.EnumTypeModifGeometrieEcran.Desactivation;
                a.NiveauTeteSection.Value = -8;
                a.NiveauBaseSection.Value = -12;
            });

            Assert.Equal(new[] { 0.0, -8 }, new[] { ProjectHelper.GetWallTopAtPhase(p1).Value, ProjectHelper.GetWallBottomAtPhase(p1).Value });
        }

        [Fact]
        public void Beam3D_AnActivationNeedsNoTarget_AModificationOrDeactivationDoes()
        {
            Project project = ProjectBuilder.NewProject();
            project.ProjectOptions.TypeProjet = EnumTypeProjet.Ecran3D;
            Phase p1 = project.AddNewPhase();
            foreach (EnumActiverDesactiver type in new[] { EnumActiverDesactiver.Activer, EnumActiverDesactiver.Modifier, EnumActiverDesactiver.Desactiver })
            {
                var beam = ProjectBuilder.AddAction<ActionPoutre3D>(p1, EnumActions.Poutre3D, a => a.TypeActivation = type);
                beam.CheckIntegrity();
                Assert.Equal(type != EnumActiverDesactiver.Activer, beam.ErrorMessages.Contains("LiernePanel3D.AucuneSelection"));
            }
        }

        [Fact]
        public void Excavation3D_TwoOnOneSideOfTheSameWalls_AreRefused()
        {
            Project project = ProjectBuilder.NewProject();
            project.ProjectOptions.TypeProjet = EnumTypeProjet.Ecran3D;
            var section = new Section3D();
            section.BaseSection.Value = -12;
            project.Structure3D.Sections.Add(section);
            Phase p1 = project.AddNewPhase();
            ProjectBuilder.AddAction<ActionExcavation3D>(p1, EnumActions.Excavation3D, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -3; });
            var second = ProjectBuilder.AddAction<ActionExcavation3D>(p1, EnumActions.Excavation3D, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -4; });
            Assert.False(second.CheckIntegrity());
            Assert.Equal(new[] { "CommonErrors.CoteApplicationNonDisponible3d" }, second.ErrorMessages);
        }

        [Fact]
        public void Transpose_SwitchesBetweenLevelsAndDepths_AndBack()
        {
            Project project = ValidatedSample();
            var data = project.DonneesProjet1;
            var excavation = Ordered(project)[3].Actions.OfType<ActionExcavationEau>().Single();
            project.Transpose(0);
            Assert.Equal(EnumTypeProjetCotesProfondeurs.Profondeurs, project.ProjectOptions.TypeProjetCotesProfondeurs);
            Assert.Equal(new[] { 0.0, 5 }, data.CouchesSol.Select(s => s.NiveauToitCouche.Value));
            Assert.Equal(new[] { 3.0, 9, 12 }, new[] { data.NiveauPhreatique.Value, excavation.NiveauExcavation.Value, data.ProprietesEcran.GetNiveauPiedEcranInitial().Value });
            project.CheckIntegrity();
            Assert.False(project.HasError);

            data.NiveauPhreatique.Value = -1;
            Assert.False(data.CheckIntegrity(out _));
            Assert.Contains("CommonErrors.NiveauNegatifProjetProfondeur", data.NiveauPhreatique.ErrorMessages);
            data.NiveauPhreatique.Value = 3;

            project.Transpose(10); // depths back to levels with the head at 10
            Assert.Equal(EnumTypeProjetCotesProfondeurs.Cotes, project.ProjectOptions.TypeProjetCotesProfondeurs);
            Assert.Equal(new[] { 7.0, 1 }, new[] { data.NiveauPhreatique.Value, excavation.NiveauExcavation.Value });
        }

        [Fact]
        public void DoubleWall_SharedAnchorOnBothWalls_AndInverseModeleTwiceRestoresTheModel()
        {
            Project project = ProjectBuilder.NewProject(doubleWall: true);
            Phase p1 = project.AddNewPhase();
            Phase p2 = project.AddNewPhase();
            DonneesProjet w1 = project.DonneesProjet1, w2 = project.DonneesProjet2;
            Assert.Equal(3, w2.Phasage.Phases.Count);
            var left = ProjectBuilder.AddAction<ActionExcavationEau>(p1, EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauExcavation.Value = -3; });
            var right = ProjectBuilder.AddAction<ActionExcavationEau>(w2.Phasage.Phases[1], EnumActions.ExcavationEau, a => { a.CoteApplication = EnumCoteParoi.Droite; a.NiveauExcavation.Value = -5; });
            project.SelectedPhaseIndex = 1;
            var anchor = (ActionAncrageLiaison)project.AddActionInSelectedPhase(EnumActions.AncrageLiaison, _ => true).Item1;
            anchor.NiveauAncrageEcran1.Value = -1;
            anchor.NiveauAncrageEcran2.Value = -2;
            Assert.Contains(anchor, w2.Phasage.Phases[1].Actions);
            var side = anchor.CoteApplication;

            project.MoveAction(anchor, p2);
            Assert.Contains(anchor, w2.Phasage.Phases[2].Actions);
            Assert.DoesNotContain(anchor, w2.Phasage.Phases[1].Actions);
            Assert.Same(p2, anchor.ParentPhase);

            project.InverseModele();
            Assert.Same(w2, project.DonneesProjet1);
            Assert.Equal(EnumCoteParoi.Gauche, right.CoteApplication);
            Assert.Equal(EnumCoteParoi.Droite, left.CoteApplication);
            Assert.Equal(new[] { -2.0, -1 }, new[] { anchor.NiveauAncrageEcran1.Value, anchor.NiveauAncrageEcran2.Value });
            Assert.Equal(side, anchor.CoteApplication);

            project.InverseModele();
            Assert.Same(w1, project.DonneesProjet1);
            Assert.Equal(EnumCoteParoi.Gauche, left.CoteApplication);
            Assert.Equal(new[] { -1.0, -2 }, new[] { anchor.NiveauAncrageEcran1.Value, anchor.NiveauAncrageEcran2.Value });

            Assert.Equal(string.Empty, project.RemovePhase(1, _ => true));
            Assert.Equal(2, w2.Phasage.Phases.Count);
        }

        [Fact]
        public void ActionFactory_ReadsTheSeismicFlagOfTheSelectedPhaseInBranchOrder()
        {
            Project project = ProjectBuilder.Sample(branches: true);
            Phase p5 = project.DonneesProjet1.Phasage.Phases.Last(); // ordered before P4
            p5.EstDynamique = true;
            var all = new List<EnumActions> { EnumActions.Buton, EnumActions.RehausseEcran };
            try
            {
                Project.ActiveProject = project;
                project.SelectedPhaseIndex = Ordered(project).IndexOf(p5);
                Assert.Equal("Buton", Names(ActionFactory.FilterFromContext(all)));
                project.SelectedPhaseIndex++; // P4
                Assert.Equal("Buton RehausseEcran", Names(ActionFactory.FilterFromContext(all)));
            }
            finally
            {
                Project.ActiveProject = null;
            }
        }

        [Fact]
        public void ActionFactory_CreatesByType_AndFiltersByContext()
        {
            Project project = ProjectBuilder.Sample();
            Phase p1 = Ordered(project)[1];
            Assert.IsType<ActionTirant>(ActionFactory.CreateAction(EnumActions.Tirant, p1));
            Assert.IsType<ActionModificationRaideurEcran>(ActionFactory.CreateAction(EnumActions.AssistantCorrosion, p1));
            Assert.Throws<NotSupportedException>(() => ActionFactory.CreateAction(EnumActions.Deplacement, p1));

            var all = new List<EnumActions> { EnumActions.PousseeReduite, EnumActions.PoseBlindage, EnumActions.AncrageLiaison, EnumActions.Buton,
                EnumActions.RehausseEcran, EnumActions.Excavation3D, EnumActions.Bracon };
            try
            {
                Project.ActiveProject = null;
                Assert.Same(all, ActionFactory.FilterFromContext(all));
                Project.ActiveProject = project;
                project.SelectedPhaseIndex = 0;
                Assert.Equal("PousseeReduite Buton RehausseEcran", Names(ActionFactory.FilterFromContext(all)));
                project.SelectedPhaseIndex = 1;
                Assert.Equal("PoseBlindage Buton RehausseEcran", Names(ActionFactory.FilterFromContext(all)));
                Phase seismic = project.AddNewPhase();
                seismic.EstDynamique = true;
                project.SelectedPhaseIndex = seismic.IndexInPhasageList;
                Assert.Equal("PoseBlindage Buton", Names(ActionFactory.FilterFromContext(all)));

                Project.ActiveProject = ProjectBuilder.NewProject(doubleWall: true);
                Assert.Contains(EnumActions.AncrageLiaison, ActionFactory.FilterFromContext(all));
                Project.ActiveProject = ProjectBuilder.NewProject();
                Project.ActiveProject.AddNewPhase();
                Project.ActiveProject.ProjectOptions.TypeProjet = EnumTypeProjet.Ecran3D;
                Project.ActiveProject.SelectedPhaseIndex = 1;
                Assert.Equal("Excavation3D", Names(ActionFactory.FilterFromContext(all)));
            }
            finally
            {
                Project.ActiveProject = null;
            }
        }

        [Fact]
        public void ActionHelper_FollowsActivationModificationAndDeactivationChains()
        {
            Project project = ProjectBuilder.NewProject();
            Phase p1 = project.AddNewPhase(), p2 = project.AddNewPhase(), p3 = project.AddNewPhase(), branch = project.AddNewPhase(p1);
            ActionButon Strut(Phase p, double z, EnumActiverDesactiver type = EnumActiverDesactiver.Activer, ActionDesactivable cible = null) =>
                ProjectBuilder.AddAction<ActionButon>(p, EnumActions.Buton, a => { a.CoteApplication = EnumCoteParoi.Gauche; a.NiveauApplication.Value = z; a.TypeActivation = type; a.ActionCible = cible; });
            var s1 = Strut(p1, -1);
            var s2 = Strut(p1, -2);
            var modified = Strut(p2, -1, EnumActiverDesactiver.Modifier, s1);
            var removed = Strut(p3, -1, EnumActiverDesactiver.Desactiver);
            Assert.Equal(new ActionDesactivable[] { s2, modified }, removed.GetDesactivableActions());
            removed.ActionCible = modified;

            Assert.Equal(new KReaAction[] { s2, modified }, ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, p2, true));
            Assert.Equal(new KReaAction[] { s2 }, ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, p3, true));
            Assert.Equal(new KReaAction[] { s2, modified }, ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, p3));
            Assert.Equal(new KReaAction[] { s1, s2 }, ActionHelper.GetActionsActivesAtPhase(EnumActions.Buton, branch, true));
            Assert.Equal(new KReaAction[] { s1, s2, modified }, ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.Buton, p3));
            Assert.Equal(new KReaAction[] { s1, s2, modified }, project.DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.Buton));
            Assert.Equal(new KReaAction[] { s1, s2 }, project.DonneesProjet1.Phasage.GetAllActionsOfType(EnumActions.Buton, true));
            Assert.True(project.DonneesProjet1.Phasage.CheckIfActionIsDesactiveOrModify(s1));
            Assert.False(project.DonneesProjet1.Phasage.CheckIfActionIsDesactiveOrModify(s2));
            Assert.Same(s1, removed.ActionOriginelle);
            Assert.Equal(new[] { 1, 2, 1 }, new[] { removed.NumeroAction, s2.NumeroAction, modified.NumeroAction });
            Assert.Same(removed, ActionHelper.GetDerniereAction(EnumActions.Buton, EnumCoteParoi.Gauche, p3));
            Assert.Same(s2, ActionHelper.GetDerniereAction(EnumActions.Buton, EnumCoteParoi.Gauche, p1));
            Assert.Null(ActionHelper.GetDerniereAction(EnumActions.Buton, EnumCoteParoi.Gauche, p1, s1));
            Assert.Same(modified, ActionHelper.GetDerniereAction(EnumActions.Buton, EnumCoteParoi.Gauche, p3, removed));

            // Removing the phase that activates s1 asks first, then drops the chain built on it.
            string asked = null;
            Assert.Equal(string.Empty, project.RemovePhase(1, m => { asked = m; return false; }));
            Assert.Equal(5, project.PhasesCount);
            Assert.NotNull(asked);
            project.RemovePhase(1, _ => true);
            Assert.DoesNotContain(modified, p2.Actions);
            Assert.DoesNotContain(removed, p3.Actions);
            Assert.Same(project.DonneesProjet1.Phasage.InitialPhase, p2.PreviousPhase);
        }

        [Fact]
        public void PartialFactorsIndices_NumberTheDistinctSetsOfThePhases()
        {
            Project project = ProjectBuilder.Sample();
            var phases = Ordered(project);
            ActionCoefficientPartiels Set(Phase p, ProgramCoefficientsPartiels.EnumCoefficientsPartiels norme) =>
                ProjectBuilder.AddAction<ActionCoefficientPartiels>(p, EnumActions.CoefficientPartiels, a => a.SelectedPartialCoef = norme);
            Set(phases[1], ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Approche_1_1);
            Set(phases[2], ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises);
            Set(phases[3], ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Approche_1_1);
            Phase branch = project.AddNewPhase(phases[1]);
            Set(branch, ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7);

            var manager = new PartialFactorsIndiceManager(project);
            Assert.Equal(3, manager.PartialFactorsCount);
            Assert.Same(project.ProjectOptions, manager.GetFromIndex(0).Factors);
            Assert.Equal(new[] { 1, 2, 3, 2, 1 }, new[] { phases[0], phases[1], phases[2], phases[3], branch }.Select(manager.GetIndiceForPhase));

            // A new set starts from the project's own.
            project.ProjectOptions.SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Approche_3;
            Assert.Equal(ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Approche_3, ((ActionCoefficientPartiels)ActionFactory.CreateAction(EnumActions.CoefficientPartiels, branch)).SelectedPartialCoef);
        }
    }
}
