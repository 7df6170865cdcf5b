/*
 * Checks the subgrade reaction assistant, which holds the Balay, Schmitt and Chadeisson methods
 * and reports kh from the one selected, against worked values. It then checks each method's range
 * errors. The selected method decides both the value and the printed line's cells; Chadeisson
 * reads a chart and rounds its result.
 */
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using Methode = KReaBusinessLibraryV6.Assistants.AssistantCoefficientReaction.EnumAssistantCoefficientReaction;
using Etat = KReaBusinessLibraryV6.Assistants.ProgramSoilType.EnumSoilTypeState;

namespace KreaV6Provider.Tests.Assistants
{
    public class SubgradeReactionAssistantsTests
    {
        [Fact]
        public void CoefficientReaction_GivesTheSelectedMethodsKh_AndPrintsItsLine()
        {
            var soil = new Soil();
            soil.AngleFrottement.Value = 30;
            soil.Cohesion.Value = 10;
            var kh = new AssistantCoefficientReaction(soil); // Chadeisson starts from the soil's φ and c

            // The rheological α helper maps a soil state to a soil type and α; normally
            // consolidated sand and gravel give 0.25.
            var alpha = new AssistantCoefRheologiqueAlpha { EtatSol = Etat.SableEtGraviers_NormalementConsolide };
            Assert.Equal((ProgramSoilType.EnumSoilType.SableEtGraviers, 0.25), (alpha.TypeSol, alpha.ParametreRheologique.Value));

            kh.AssistantBalay.ModuleDeformationPressiometriqueCouche.Value = 10000;
            kh.AssistantBalay.CoefficientRheologiqueCouche.Value = 0.5;
            kh.AssistantBalay.ParametreDimensionnel.Value = 2;
            kh.AssistantSelectionne = Methode.Balay;
            // With a = 2: 10000 / (0.5·2/2 + 0.133·18^0.5) = 10000 / 1.0643 ≈ 9396.1.
            Assert.True(kh.CheckIntegrity());
            Assert.Equal(9396.101, kh.CoefficientReaction.Value, 3); // Em / (α·a/2 + 0.133·(9a)^α)
            var cells = PrintedLine.Cells(kh.GetLineToPrintWizard("Initial", "Argile"));
            Assert.Equal(("Initial", "Argile"), ((string)cells["Action"], (string)cells["NomCouche"]));
            Assert.Equal((10000.0, 0.5, 2.0, 9396.101), (cells.Value("Em"), cells.Value("Alpha"), cells.Value("A"), System.Math.Round(cells.Value("Kh"), 3)));

            kh.AssistantSchmitt.ModuleDeformationPressiometriqueCouche.Value = 10000;
            kh.AssistantSchmitt.CoefficientRheologiqueCouche.Value = 0.5;
            kh.AssistantSchmitt.ProduitInertieMoyenEcran.Value = 50000;
            kh.AssistantSelectionne = Methode.Schmitt;
            // (10000/0.5)^(4/3) ≈ 542884; twice that over 50000^(1/3) ≈ 36.84 gives ≈ 29472.
            Assert.True(kh.CheckIntegrity());
            Assert.Equal(29472.252, kh.CoefficientReaction.Value, 3); // 2·(Em/α)^(4/3) / EI^(1/3)
            cells = PrintedLine.Cells(kh.GetLineToPrintWizard("Initial", "Argile"));
            Assert.Equal((50000.0, 29472.252), (cells.Value("EI"), System.Math.Round(cells.Value("Kh"), 3)));

            // φ = 30°, c = 10 kPa lies between the 20000 curve (φ = 23.889 at c = 10) and the 30000 one
            // (φ = 30.089): 30000 − 10000·0.089/6.2, rounded.
            kh.AssistantSelectionne = Methode.Chadeisson;
            Assert.True(kh.CheckIntegrity());
            // 29856.45 rounds to 29856, and only that exact value counts as coming from this
            // assistant.
            Assert.Equal(29856, kh.CoefficientReaction.Value);
            Assert.True(kh.IsFromThisAssistant(new Data("kh", 29856, EnumDataType.CoefficientReaction, true)));
            Assert.False(kh.IsFromThisAssistant(new Data("kh", 30000, EnumDataType.CoefficientReaction, true)));
            cells = PrintedLine.Cells(kh.GetLineToPrintWizard("Initial", "Argile"));
            // The printed c and φ are the soil's 10 and 30, taken in by the constructor.
            Assert.Equal((10.0, 30.0, 29856.0), (cells.Value("C"), cells.Value("Phi"), cells.Value("Kh")));
            // Zero φ and c are still on the chart and give 0.
            kh.AssistantChadeisson.AngleFrottement.Value = 0;
            kh.AssistantChadeisson.Cohesion.Value = 0;
            Assert.Equal(0, kh.CoefficientReaction.Value); // the chart's lowest corner
        }

        [Fact]
        public void Methods_ReportInputsOutsideTheirRange()
        {
            var kh = new AssistantCoefficientReaction { AssistantSelectionne = Methode.Balay };
            // A format error in the selected method shows among the main assistant's messages.
            kh.AssistantBalay.ParametreDimensionnel.SaveInputValue("abc");
            Assert.False(kh.CheckIntegrity());
            Assert.Contains("CommonErrors.ErreurFormat", kh.ErrorMessages);

            var balay = new AssistantBalay();
            // a = 0 and Em = −1 fail with keys from two different forms, a first, while α = 0.5
            // passes.
            balay.ParametreDimensionnel.Value = 0;
            balay.CoefficientRheologiqueCouche.Value = 0.5;
            balay.ModuleDeformationPressiometriqueCouche.Value = -1;
            Assert.False(balay.CheckIntegrity());
            Assert.Equal(new[] { "AssistantCoefReactionForm.DataSuperieurZero", "AssistantCoefPartielsForm.DataSuperieurZero" }, balay.ErrorMessages);

            var schmitt = new AssistantSchmitt();
            schmitt.ModuleDeformationPressiometriqueCouche.Value = 10000;
            schmitt.CoefficientRheologiqueCouche.Value = 0.5;
            // EI = 0 is reported on the field itself.
            schmitt.ProduitInertieMoyenEcran.Value = 0;
            Assert.False(schmitt.CheckIntegrity());
            Assert.Equal(new[] { "AssistantCoefReactionForm.DataSuperieurZero" }, schmitt.ProduitInertieMoyenEcran.ErrorMessages);

            var chadeisson = new AssistantChadeisson();
            // φ = 50 and c = 100 both lie off the chart, each with its own key.
            chadeisson.AngleFrottement.Value = 50;
            chadeisson.Cohesion.Value = 100;
            Assert.False(chadeisson.CheckIntegrity());
            Assert.Equal(new[] { "AssistantCoefReactionForm.DataHorsAbaquesChadeissonPhi", "AssistantCoefReactionForm.DataHorsAbaquesChadeissonC" }, chadeisson.ErrorMessages);
        }
    }
}
