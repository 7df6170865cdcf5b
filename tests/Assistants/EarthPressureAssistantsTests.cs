/*
 * Checks the active, passive and at-rest earth pressure assistants against hand-computed values.
 * It covers Rankine and Coulomb, the cohesion coefficients Kac and Kpc, K0, and the KayKpy
 * assistant, which hands the work to the one of Rankine, Coulomb or the Kerisel–Absi chart that is
 * selected. The chart is reached only through an IKeriselAbsiReader passed in by the caller, so a
 * recording fake supplies closed-form answers and lets the test inspect arguments and call counts.
 * Each test fills inputs, runs CheckIntegrity, then reads coefficients, printed line cells and
 * error messages, which are compared by their keys.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using Milieu = KReaBusinessLibraryV6.Assistants.AssistantKeriselAbsi.EnumTypeMilieu;
using Choix = KReaBusinessLibraryV6.Assistants.AssistantKayKpy.EnumAssistantKayKpy;
using Sens = KReaBusinessLibraryV6.Assistants.AssistantCoulomb.EnumAssistantCoulombType;

namespace KreaV6Provider.Tests.Assistants
{
    public class EarthPressureAssistantsTests : KeyLocalizedTests
    {
        /// <summary>
        /// The caller's chart reader: records what it is asked and answers tan²(45° − φ'/2) (its
        /// inverse in passive), φ' being data4 for heavy soils and data1 for weightless soil.
        /// </summary>
        private sealed class Reader : IKeriselAbsiReader
        {
            /// <summary>
            /// Every chart query in arrival order, so a test can check both the arguments a side
            /// passes and whether the chart was asked at all.
            /// </summary>
            public readonly List<(Milieu, double, double, double, double)> Calls = new List<(Milieu, double, double, double, double)>();

            public EnumTypeResultatKerisel GetData(Milieu milieu, double d1, double d2, double d3, double d4, out Data result)
            {
                Calls.Add((milieu, d1, d2, d3, d4));
                // Degrees are turned into radians before Tan. For φ' = 30 the active answer is
                // tan²30° = 1/3, which is why the heavy and weightless cases below both expect
                // Cos20 / 3.
                double ka = Math.Pow(Math.Tan((45 - (milieu == Milieu.MilieuNonPesant ? d1 : d4) / 2) * Math.PI / 180), 2);
                // Passive gets the inverse 1/ka = tan²(45° + φ'/2), which is 3 for φ' = 30. The
                // Data is unitless, like any coefficient.
                result = new Data("k", milieu == Milieu.ButeeMilieuPesant ? 1 / ka : ka, EnumDataType.SansUnite);
                // Always reports an interpolated reading.
                return EnumTypeResultatKerisel.Interpole;
            }
        }

        /// <summary>
        /// cos δ for δ = (2/3)·30° = 20°, the obliquity of the active cases; horizontal values are
        /// the inclined ones times cos δ.
        /// </summary>
        private static readonly double Cos20 = Math.Cos(20 * Math.PI / 180);

        [Fact]
        public void Rankine_AndCoulomb_GiveTheirFormulas_AndRejectSlopeOrObliquityOutOfRange()
        {
            var rankine = new AssistantRankine();
            rankine.AngleFrottement.Value = 30;
            rankine.InclinaisonTalus.Value = 10;
            Assert.True(rankine.CheckIntegrity());
            // cos β (cos β ∓ √(cos²β − cos²φ)) / (cos β ± √(cos²β − cos²φ))
            Assert.Equal(0.349520, rankine.CoefficientPousseeActiveHorizontale.Value, 6);
            // With φ' = 30 and β = 10, cos β ≈ 0.98481 and the root √(0.96985 − 0.75) ≈ 0.46888.
            // That gives 0.98481·0.51593/1.45369 ≈ 0.34952 active, and the inverse ratio gives ≈
            // 2.7748 passive.
            Assert.Equal(2.774796, rankine.CoefficientPousseePassiveHorizontale.Value, 6);
            var cells = PrintedLine.Cells(rankine.GetLineToPrintWizard());
            // The printed line carries the inputs back as the Phi and Beta cells.
            Assert.Equal((30.0, 10.0), (cells.Value("Phi"), cells.Value("Beta")));
            // −35° makes cos²β smaller than cos²φ', so the root has no real value. Rankine
            // attaches the error to the slope field, not to the assistant.
            rankine.InclinaisonTalus.Value = -35;
            Assert.False(rankine.CheckIntegrity());
            Assert.Equal(new[] { "RankineForm.BetaHorsLimite" }, rankine.InclinaisonTalus.ErrorMessages);

            var coulomb = new AssistantCoulomb();
            coulomb.AngleFrottementSol.Value = 30;
            // β = 10°, λ = 5°, δ = 20°: cos²(λ−φ) / (cos²λ cos(λ+δ) (1 + √(sin(φ+δ) sin(φ−β) / (cos(λ+δ) cos(λ−β))))²)
            coulomb.InclinaisonSurfaceLibreRapportHorizontale.Value = 10;
            coulomb.AngleEcranVerticale.Value = 5;
            // δ/φ' = 2/3 gives δ = 20°, which is why the horizontal value is the inclined one
            // times Cos20.
            coulomb.RapportObliquiteContraintesSurAngleFrottement.Value = 2 / 3.0;
            Assert.True(coulomb.CheckIntegrity());
            Assert.Equal(0.385729, coulomb.ValeurInclinee.Value, 6);
            Assert.Equal(0.385729 * Cos20, coulomb.ValeurHorizontale.Value, 6);
            coulomb.TypePousseeButee = Sens.Butee; // δ/φ' = −0.5: cos²(λ+φ) / (cos²λ cos(λ+δ) (1 − √(sin(φ−δ) sin(φ+β) / …))²)
            coulomb.InclinaisonSurfaceLibreRapportHorizontale.Value = 0;
            coulomb.AngleEcranVerticale.Value = 0;
            coulomb.RapportObliquiteContraintesSurAngleFrottement.Value = -0.5;
            // With λ = β = 0 and δ = −15°: 0.75 / (cos 15° · (1 − √(sin 45° · sin 30° / cos
            // 15°))²) ≈ 0.75 / (0.96593 · 0.15602) ≈ 4.9765.
            Assert.Equal(4.976500, coulomb.ValeurInclinee.Value, 6);
            cells = PrintedLine.Cells(coulomb.GetLineToPrintWizard());
            Assert.Equal((30.0, 0.0, -0.5), (cells.Value("Phi"), cells.Value("Lambda"), cells.Value("DeltaSurPhi")));
            // β = 35 above φ' = 30 and δ/φ' = 1.5 fail together. Coulomb collects both keys on the
            // assistant itself, slope first.
            coulomb.InclinaisonSurfaceLibreRapportHorizontale.Value = 35;
            coulomb.RapportObliquiteContraintesSurAngleFrottement.Value = 1.5;
            Assert.False(coulomb.CheckIntegrity());
            Assert.Equal(new[] { "CoulombForm.BetaHorsLimite", "CoulombForm.DeltaPhiHorsLimite" }, coulomb.ErrorMessages);
        }

        [Fact]
        public void KacKpc_AndK0_GiveTheirFormulas_PrintTheirLines_AndReportOutOfRangeInputs()
        {
            // Kac and Kpc are computed from the constructor's φ', δa/φ' and δp/φ' and are read
            // here without a prior CheckIntegrity call.
            var k = new AssistantKacKpc(new Data("φ'", 30, EnumDataType.Angle), new Data("δa/φ", 2 / 3.0, EnumDataType.SansUnite), new Data("δp/φ", -0.5, EnumDataType.SansUnite));
            Assert.Equal(1.238029, k.Kac.Value, 6);
            Assert.Equal(5.694377, k.Kpc.Value, 6);
            // The boolean picks the side: false prints the Kpc line with the passive obliquity,
            // and true prints Kac instead.
            var cells = PrintedLine.Cells(k.GetLineToPrintWizard(false, "Initial", "Sable"));
            Assert.Equal(("Initial", "Sable", "KReaPrintAssistantsTab.Kpc"), ((string)cells["Action"], (string)cells["NomCouche"], (string)cells["Coefficient"]));
            Assert.Equal((30.0, -0.5, 5.694377), (cells.Value("Phi"), cells.Value("DeltaSurPhi"), Math.Round(cells.Value("Valeur"), 6)));
            Assert.Equal(1.238029, Math.Round(PrintedLine.Cells(k.GetLineToPrintWizard(true, "Initial", "Sable")).Value("Valeur"), 6));
            // Both ratios are pushed outside their accepted range; each side reports its own key,
            // active first.
            k.ObliquiteContraintePoussee.Value = 1.5;
            k.ObliquteContrainteButee.Value = -2;
            Assert.False(k.CheckIntegrity());
            Assert.Equal(new[] { "AssistantKacKpcForm.DeltaAPhiHorsLimite", "AssistantKacKpcForm.DeltaPPhiHorsLimite" }, k.ErrorMessages);
            // Kac is still read after the failed check; at φ' = 0 it comes out as exactly 2.
            k.AngleFrottement.Value = 0;
            Assert.Equal(2, k.Kac.Value);

            var k0 = new AssistantCoefficientPousseeTerresRepos(new Data("φ", 30, EnumDataType.Angle));
            k0.InclinaisonTerrain.Value = 10;
            // Roc = 4 enters as √4 = 2: (1 + 0.17365)·0.5·2 ≈ 1.17365.
            k0.RapportSurconsolidation.Value = 4;
            Assert.True(k0.CheckIntegrity());
            Assert.Equal(1.173648, k0.CoefficientPousseeTerresRepos.Value, 6); // (1 + sin β)(1 − sin φ)√Roc
            cells = PrintedLine.Cells(k0.GetLineToPrintWizard("Initial", "Sable"));
            Assert.Equal((30.0, 10.0, 4.0, 1.173648), (cells.Value("Phi"), cells.Value("Beta"), cells.Value("Roc"), Math.Round(cells.Value("K0"), 6)));
            // β = 40 above φ = 30 and a negative Roc each add a key, slope first, and the
            // coefficient is left void.
            k0.InclinaisonTerrain.Value = 40;
            k0.RapportSurconsolidation.Value = -1;
            Assert.False(k0.CheckIntegrity());
            Assert.Equal(new[] { "AssistantPressionTerresReposForm.PhiInfBeta", "CommonErrors.InfZero" }, k0.ErrorMessages);
            Assert.True(k0.CoefficientPousseeTerresRepos.IsVoid);
        }

        [Fact]
        public void K0_FollowsTheFormulaUpToBetaEqualToPhi()
        {
            var k0 = new AssistantCoefficientPousseeTerresRepos(new Data("φ", 30, EnumDataType.Angle));
            // β equal to φ is still accepted, so the slope bound is inclusive: (1 + 0.5)(1 − 0.5)
            // = 0.75.
            k0.InclinaisonTerrain.Value = 30;
            Assert.True(k0.CheckIntegrity());
            Assert.Equal(0.75, k0.CoefficientPousseeTerresRepos.Value, 9); // (1 + sin 30°)(1 − sin 30°)
        }

        [Fact]
        public void KayKpy_TakesTheChosenAssistant_AndKeriselAbsiAsksTheCallersReaderInItsOrder()
        {
            var reader = new Reader();
            var kayKpy = new AssistantKayKpy();
            // The Kerisel–Absi assistant belongs to KayKpy; its active and passive sides get the
            // same φ', λ and β/φ' here.
            var kerisel = kayKpy.AssistantKeriselAbsi;
            foreach (var side in new[] { kerisel.AssistantKa, kerisel.AssistantKp })
            {
                side.AngleFrottementSol.Value = 30;
                side.AngleEcranVerticale.Value = 10;
                side.RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul.Value = 0.2;
            }
            kerisel.AssistantKa.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.Value = 2 / 3.0;
            // The unparseable passive obliquity fails the check even though the active heavy soil
            // is selected, and only the format key is reported.
            kerisel.AssistantKp.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.SaveInputValue("x");
            kerisel.TypeMilieuSelectionne = Milieu.PousseeMilieuPesant; // both heavy-soil sides are checked
            Assert.False(kerisel.CheckIntegrity());
            Assert.Equal(new[] { "CommonErrors.ErreurFormat" }, kerisel.ErrorMessages);
            kerisel.AssistantKp.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.Value = 0;
            Assert.True(kerisel.CheckIntegrity());

            // Heavy soil: the reader gets (β/φ', δ/φ', λ, φ'); the horizontal value is K·cos δ.
            kayKpy.SelectedAssistantKa = Choix.KeriselAbsi;
            // KaNew asks the reader with d4 = φ' = 30, gets 1/3, and multiplies by cos 20°.
            Assert.Equal(Cos20 / 3, kayKpy.KaNew(reader).Value, 9);
            Assert.Equal((Milieu.PousseeMilieuPesant, 0.2, 2 / 3.0, 10.0, 30.0), reader.Calls[0]);
            // A value copied from LastCalculatedKa is recognised as this assistant's, while an
            // unrelated 0.4 is not.
            Assert.True(kayKpy.IsFromThisAssistant(new Data(kayKpy.LastCalculatedKa), Sens.Poussee, reader));
            Assert.False(kayKpy.IsFromThisAssistant(new Data("Ka", 0.4, EnumDataType.SansUnite), Sens.Poussee, reader));
            // The printed line takes the same reader and gives the chart inputs λ, φ' and β/φ'
            // their own cells.
            var cells = PrintedLine.Cells(kayKpy.GetLineToPrintWizard(Sens.Poussee, Choix.KeriselAbsi, "Initial", "Sable", reader));
            Assert.Equal(("Initial", "Sable", "KReaPrintAssistantsTab.KaY"), ((string)cells["Action"], (string)cells["NomCouche"], (string)cells["Coefficient"]));
            Assert.Equal((10.0, 30.0, 0.2), (cells.Value("Lambda"), cells.Value("Phi"), cells.Value("BetaSurPhi")));
            Assert.Equal(Cos20 / 3, cells.Value("Valeur"), 9);

            // Weightless soil: the reader gets (φ', Ω, α, δ) and δ is in degrees.
            var nonPesant = kerisel.AssistantNonPesant;
            // Here d1 is φ' = 30, so the fake again returns 1/3, and δ = 20 entered directly
            // yields the same Cos20 / 3 as the heavy case.
            nonPesant.AngleFrottementSolCalcul.Value = 30;
            nonPesant.AngleSurfaceLibreEcranCalcul.Value = 90;
            nonPesant.ObliquiteChargeQ.Value = 5;
            nonPesant.ObliquiteContraintesPousseeButee.Value = 20;
            kerisel.TypeMilieuSelectionne = Milieu.MilieuNonPesant;
            Assert.True(kerisel.CheckIntegrity());
            Assert.Equal(Cos20 / 3, kerisel.GetValeurRetenueHorizontale(Milieu.MilieuNonPesant, reader).Value, 9);
            Assert.Equal((Milieu.MilieuNonPesant, 30.0, 90.0, 5.0, 20.0), reader.Calls[reader.Calls.Count - 1]);

            // Passive side: Rankine, then Coulomb's own passive inputs; none gives no value and no line.
            kayKpy.AssistantRankine.AngleFrottement.Value = 30;
            // Rankine passive with flat ground is tan²60° = 3.
            kayKpy.AssistantRankine.InclinaisonTalus.Value = 0;
            kayKpy.SelectedAssistantKp = Choix.Rankine;
            Assert.Equal(3, kayKpy.KpNew(reader).Value, 9);
            cells = PrintedLine.Cells(kayKpy.GetLineToPrintWizard(Sens.Butee, Choix.Rankine, "Initial", "Sable", reader));
            Assert.Equal(("KReaPrintAssistantsTab.KpY", 3.0), ((string)cells["Coefficient"], Math.Round(cells.Value("Valeur"), 9)));
            // The passive Coulomb assistant is separate from the active one. Its horizontal value
            // is the 4.9765 from the first test times cos 15°, ≈ 4.80693.
            var coulombKp = kayKpy.AssistantCoulombKp;
            coulombKp.TypePousseeButee = Sens.Butee;
            coulombKp.AngleFrottementSol.Value = 30;
            coulombKp.InclinaisonSurfaceLibreRapportHorizontale.Value = 0;
            coulombKp.AngleEcranVerticale.Value = 0;
            coulombKp.RapportObliquiteContraintesSurAngleFrottement.Value = -0.5;
            kayKpy.SelectedAssistantKp = Choix.Coulomb;
            Assert.Equal(4.806930, kayKpy.KpNew(reader).Value, 6);
            Assert.Equal(4.806930, PrintedLine.Cells(kayKpy.GetLineToPrintWizard(Sens.Butee, Choix.Coulomb, "Initial", "Sable", reader)).Value("Valeur"), 6);

            // A soil keeps a chosen assistant while its coefficient shows the assistant's last value,
            // also in a copy of the soil.
            var soil = new KReaBusinessLibraryV6.DonneesInitiales.Soil(0, 18, 10, 30, 0, 0, -0.66, 0.66, 0.5, 0.5, 1, 0.3, 5, 0, 0, 20000, 0, 0.1, 10000);
            // CopyFrom brings the selected assistants with their inputs, and the soil's passive
            // coefficient is then set from the same KpNew result.
            soil.AssistantKayKpy.CopyFrom(kayKpy);
            soil.CoefficientPousseePassiveHorizontale.CopyFrom(soil.AssistantKayKpy.KpNew(reader));
            var copy = new KReaBusinessLibraryV6.DonneesInitiales.Soil();
            copy.CopyFrom(soil);
            // The copy is checked against a fresh project while its coefficient equals Coulomb's
            // last value, and the Coulomb choice survives.
            copy.CheckIntegrity(ProjectBuilder.NewProject(), null, false);
            Assert.Equal(Choix.Coulomb, copy.AssistantKayKpy.SelectedAssistantKp);
            // With no assistant chosen there is nothing to compute or print: a void value and a
            // null line.
            kayKpy.SelectedAssistantKp = Choix.Aucun;
            Assert.True(kayKpy.KpNew(reader).IsVoid);
            Assert.Null(kayKpy.GetLineToPrintWizard(Sens.Butee, Choix.Aucun, "Initial", "Sable", reader));

            // A heavy soil with φ' = 0 is not read from the chart: the value stays 1.
            int asked = reader.Calls.Count;
            // The fake would answer tan²45° = 1 here too, so only the unchanged call count shows
            // that the chart was skipped.
            kerisel.AssistantKa.AngleFrottementSol.Value = 0;
            Assert.Equal(1, kerisel.GetValeurRetenueInclinee(Milieu.PousseeMilieuPesant, reader).Value);
            Assert.Equal(asked, reader.Calls.Count);
        }
    }
}
