/*
 * Checks the strut, tie and anchor stiffness assistants, the R and C coefficients, and βD against
 * worked numbers. Helpers fill each assistant with one fixed set of inputs. The tests then run
 * CheckIntegrity and read stiffness, prestress, allowable force, printed line cells and error
 * keys. The first group exposes results as fields, the v2 and 3D assistants through Get methods,
 * and in several cases a failed check leaves the result void.
 */
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using Mode = KReaBusinessLibraryV6.Assistants.AssistantTirantv2.EnumModeFadm;

namespace KreaV6Provider.Tests.Assistants
{
    public class StiffnessAssistantsTests
    {
        /// <summary>E = 210 GPa, S = 0.01 m², Lu = 10 m, eh = 3 m, P = 300 kN: K = E·S/(Lu·eh) = 70000.</summary>
        private static T Fill<T>(T a) where T : AssistantButonTirantAncrage
        {
            a.ModuleYoung.Value = 2.1e8;
            a.AireSection.Value = 0.01;
            a.LongueurUtile.Value = 10;
            a.EspacementPieux.Value = 3;
            // The prestress is divided by eh: 300 / 3 = 100, as PrecontrainteCalculee shows.
            a.Precontrainte.Value = 300;
            return a;
        }

        [Fact]
        public void ButonTirantAncrage_GiveEsOverLuEh_PrintTheirLines_AndRejectZeroLengthOrSpacing()
        {
            var buton = new AssistantButon();
            Assert.False(buton.CheckIntegrity()); // nothing entered: five required fields
            Assert.Equal(5, buton.ErrorMessages.Count);
            Fill(buton);
            Assert.True(buton.CheckIntegrity());
            // K = 2.1e8 · 0.01 / (10 · 3) = 2.1e6 / 30 = 70000.
            Assert.Equal((70000.0, 100.0), (buton.Raideur.Value, buton.PrecontrainteCalculee.Value));
            var cells = PrintedLine.Cells(buton.GetLineToPrintWizard(2));
            Assert.Equal(("2", 2.1e8, 0.01, 10.0, 3.0, 70000.0), ((string)cells["Numero"], cells.Value("E"), cells.Value("S"), cells.Value("Lu"), cells.Value("Eh"), cells.Value("K")));
            // Zero Lu and zero eh each give their own key, Lu first, and the stiffness is left
            // void rather than divided by zero.
            buton.LongueurUtile.Value = 0;
            buton.EspacementPieux.Value = 0;
            Assert.False(buton.CheckIntegrity());
            Assert.Equal(new[] { "AssistantCalculRaideurForm.LuEgalZero", "AssistantCalculRaideurForm.EhEgalZero" }, buton.ErrorMessages);
            Assert.True(buton.Raideur.IsVoid);

            var tirant = Fill(new AssistantTirant());
            tirant.EffortNormal.Value = 300;
            tirant.SecuriteLimiteElastique.Value = 1.5;
            tirant.SecuriteAction.Value = 1;
            tirant.LimiteElastique.Value = 500000;
            Assert.True(tirant.CheckIntegrity());
            Assert.Equal(300 / (3 * 1.5), tirant.ResistanceUltime.Value, 9); // Tp/(eh·F·γ)
            // The tie line shows P in as the entered 300 and P out as 300 / 3 = 100.
            cells = PrintedLine.Cells(tirant.GetLineToPrintWizard(3));
            Assert.Equal(("3", 70000.0, 300.0, 1.5, 1.0, 500000.0, 300.0, 100.0),
                ((string)cells["Numero"], cells.Value("K"), cells.Value("Tp"), cells.Value("F"), cells.Value("Y"), cells.Value("DeltaE"), cells.Value("PIn"), cells.Value("POut")));

            // An anchor saved with its section in mm² is brought back to m² when checked.
            var ancrage = Fill(new AssistantAncrageLiaison());
            // 10000 mm² equals 0.01 m², so once converted the stiffness is the same 70000 as the
            // strut's.
            ancrage.AireSection = new Data("S", 10000, EnumDataType.PetiteAire);
            Assert.True(ancrage.CheckIntegrity());
            Assert.Equal((EnumDataType.Aire, 70000.0), (ancrage.AireSection.DataTypeName, System.Math.Round(ancrage.Raideur.Value, 6)));
            Assert.Equal(70000, PrintedLine.Cells(ancrage.GetLineToPrintWizard(4)).Value("K"), 6);
            // Only the eh key appears here, as Lu is still 10.
            ancrage.EspacementPieux.Value = 0;
            Assert.False(ancrage.CheckIntegrity());
            Assert.Equal(new[] { "AssistantCalculRaideurForm.EhEgalZero" }, ancrage.ErrorMessages);
        }

        /// <summary>E = 210 GPa, S = 0.01 m², Lu = 10 m, eh = 3 m, P = 300 kN.</summary>
        private static AssistantButonv2 Butonv2()
        {
            var buton = new AssistantButonv2();
            buton.ModuleYoung.Value = 2.1e8;
            buton.AireSection.Value = 0.01;
            buton.LongueurUtile.Value = 10;
            buton.EntreAxe.Value = 3;
            buton.Precontrainte.Value = 300;
            return buton;
        }

        /// <summary>E = 210 GPa, S = 0.001 m², free length 10 m, bonded length 6 m, eh = 2.5 m, P = 300 kN.</summary>
        private static AssistantTirantv2 Tirantv2()
        {
            var tirant = new AssistantTirantv2();
            tirant.ModuleYoung.Value = 2.1e8;
            tirant.AireSection.Value = 0.001;
            tirant.LongueurLibre.Value = 10;
            tirant.LongueurScellee.Value = 6;
            tirant.EntreAxe.Value = 2.5;
            tirant.Precontrainte.Value = 300;
            return tirant;
        }

        /// <summary>E = 210 GPa, S = 0.001 m², free length 6 m, bonded length 8 m.</summary>
        private static AssistantTirant3d Tirant3d()
        {
            var tirant3d = new AssistantTirant3d();
            tirant3d.ModuleYoung.Value = 2.1e8;
            tirant3d.AireSection.Value = 0.001;
            tirant3d.LongueurLibre.Value = 6;
            tirant3d.LongueurScellee.Value = 8;
            return tirant3d;
        }

        [Fact]
        public void Butonv2_Tirantv2_Tirant3d_GiveStiffnessPrestressAndAllowableForce()
        {
            var buton = Butonv2();
            // With both directions on, compression gives 600 / 3 = 200 and traction 300 / 3 = 100,
            // each divided by the spacing like the prestress.
            buton.CalculerFadm = buton.EnCompression = buton.EnTraction = true;
            buton.EffortUltimeCompression.Value = 600;
            buton.EffortUltimeTraction.Value = 300;
            Assert.True(buton.CheckIntegrity());
            Assert.Equal((70000.0, 100.0, 200.0, 100.0), (buton.GetRaideur().Value, buton.GetPrecontrainte().Value, buton.GetEffortAdmissibleCompressionn().Value, buton.GetEffortAdmissibleTraction().Value));
            buton.ModeFadm = Mode.Contrainte; // σ·S/eh
            // The ultimate forces stay set, but once the mode is Contrainte the results come from
            // the stresses: 250000 · 0.01 / 3 and 100000 · 0.01 / 3.
            buton.ContrainteUltimeCompression.Value = 250000;
            buton.ContrainteUltimeTraction.Value = 100000;
            Assert.Equal(2500 / 3.0, buton.GetEffortAdmissibleCompressionn().Value, 9);
            Assert.Equal(1000 / 3.0, buton.GetEffortAdmissibleTraction().Value, 9);

            // Raking strut: k = E·S/Lu in series with Ksem·sin²α, per eh. α = 30°, Ksem = 210000:
            // 210000·52500/262500/3 = 14000.
            buton.OptionBracon = true;
            buton.Angle.Value = 30;
            buton.RaideurVerticaleSemelle.Value = 210000;
            Assert.Equal(14000, buton.GetRaideur().Value, 6);
            // Ksem from the footing: 9·EM·B·L / (λc·B·α + 2·0.6·(λd·B/0.6)^α) = 216000 / (0.6 + 1.2·√2).
            var footing = new AssistantButonv2();
            // The copy keeps the raking-strut inputs, and with AssistantKSem on the check derives
            // Ksem from the footing.
            footing.CopyFrom(buton);
            footing.AssistantKSem = true;
            footing.DimB.Value = 1.2;
            footing.DimL.Value = 2;
            footing.EM.Value = 10000;
            footing.AlphaRheo.Value = 0.5;
            footing.LambdaC.Value = 1;
            footing.LambdaD.Value = 1;
            Assert.True(footing.CheckIntegrity());
            // λc·B·α = 1.2·0.5 = 0.6 and 2·0.6·(1.2/0.6)^0.5 = 1.2·√2 ≈ 1.697, so 216000 / 2.297 ≈
            // 94033.4.
            Assert.Equal(94033.395, footing.RaideurVerticaleSemelle.Value, 3);
            var flat = new AssistantButonv2();
            flat.CopyFrom(buton);
            // A raking strut at 0° fails with the must-be-above-zero key.
            flat.Angle.Value = 0;
            Assert.False(flat.CheckIntegrity());
            Assert.Equal(new[] { "CommonErrors.InfEgalZero" }, flat.ErrorMessages);
            // Without a division by Lu or eh the value is 2.1e8 · 0.01 = 2.1e6.
            buton.Is3D = true; // a single strut: E·S, as a force
            buton.OptionBracon = false;
            Assert.Equal((2.1e6, EnumDataType.Effort), (buton.GetRaideur().Value, buton.GetRaideur().DataTypeName));

            var tirant = Tirantv2();
            tirant.CalculerFadm = true;
            tirant.EffortUltimeTraction.Value = 500;
            // The check's return value is ignored; HasError is read instead.
            tirant.CheckIntegrity();
            Assert.False(tirant.HasError);
            Assert.Equal(13, tirant.GetLongueurUtile().Value); // Ll + Ls/2
            Assert.Equal(2.1e5 / 32.5, tirant.GetRaideur().Value, 6); // E·S/(Lu·eh)
            // Prestress is 300 / 2.5 = 120 and the allowable traction is 500 / 2.5 = 200.
            Assert.Equal((120.0, 200.0), (tirant.GetPrecontrainte().Value, tirant.GetEffortAdmissible().Value));
            tirant.ModeFadm = Mode.Contrainte;
            // After switching to Contrainte, the unparseable stress gives only the format key.
            tirant.ContrainteUltimeTraction.SaveInputValue("abc");
            tirant.CheckIntegrity();
            Assert.Equal(new[] { "CommonErrors.ErreurFormat" }, tirant.ErrorMessages);
            // 1e6 · 0.001 / 2.5 = 400.
            tirant.ContrainteUltimeTraction.Value = 1e6;
            Assert.Equal(400, tirant.GetEffortAdmissible().Value, 9); // σ·S/eh

            var tirant3d = Tirant3d();
            tirant3d.EffortUltimeTraction.Value = 500;
            tirant3d.CheckIntegrity();
            Assert.False(tirant3d.HasError);
            // Lu = 6 + 8 / 2 = 10, and with no spacing set the allowable force is the ultimate 500
            // unchanged.
            Assert.Equal((10.0, 500.0), (tirant3d.GetLongueurUtile().Value, tirant3d.GetEffortAdmissible().Value));
            Assert.Equal(21000, tirant3d.GetRaideur().Value, 6); // E·S/Lu
            tirant3d.ModeFadm = AssistantTirant3d.EnumModeFadm3d.Contrainte;
            tirant3d.ContrainteUltimeTraction.Value = 1e6;
            // 1e6 · 0.001 = 1000, with no spacing to divide by.
            Assert.Equal(1000, tirant3d.GetEffortAdmissible().Value, 9);
        }

        [Fact]
        public void Butonv2_Tirantv2_Tirant3d_CheckTrueWhenValid_AndForgetACorrectedMistake()
        {
            var buton = Butonv2();
            var tirant = Tirantv2();
            var tirant3d = Tirant3d();
            foreach (var (assistant, young) in new (Assistant, Data)[] { (buton, buton.ModuleYoung), (tirant, tirant.ModuleYoung), (tirant3d, tirant3d.ModuleYoung) })
            {
                // An unparseable Young's modulus fails each assistant. After a number is set, the
                // next check returns true and no message from the first failure remains.
                young.SaveInputValue("abc");
                Assert.False(assistant.CheckIntegrity());
                young.Value = 2.1e8;
                Assert.True(assistant.CheckIntegrity());
                Assert.Empty(assistant.ErrorMessages);
            }
        }

        [Fact]
        public void Butonv2_Tirantv2_Tirant3d_PrintTheirValues()
        {
            var cells = PrintedLine.Cells(Tirantv2().GetLineToPrintWizard(4));
            // 6461.54 is 2.1e5 / 32.5 rounded, and POut is 300 / 2.5.
            Assert.Equal(("4", 2.1e8, 0.001, 13.0, 2.5, 6461.54, 300.0, 120.0), ((string)cells["Numero"], cells.Value("E"), cells.Value("S"), cells.Value("Lu"),
                cells.Value("Eh"), System.Math.Round(cells.Value("K"), 2), cells.Value("PIn"), cells.Value("POut")));
            cells = PrintedLine.Cells(Butonv2().GetLineToPrintWizard(2));
            Assert.Equal(("2", 0.01, 10.0, 3.0, 70000.0, 300.0, 100.0), ((string)cells["Numero"], cells.Value("S"), cells.Value("Lu"),
                cells.Value("Eh"), cells.Value("K"), cells.Value("PIn"), cells.Value("POut")));
            cells = PrintedLine.Cells(Tirant3d().GetLineToPrintWizard(3));
            // Tirant3d prints E, the useful length 10 and K = 21000.
            Assert.Equal(("3", 2.1e8, 10.0, 21000.0), ((string)cells["Numero"], cells.Value("E"), cells.Value("Lu"), System.Math.Round(cells.Value("K"), 6)));
        }

        [Fact]
        public void RC_AndBetaD_FollowTheirModes()
        {
            var rc = new AssistantRC();
            // The default mode takes La and Lb as entered: R = 2/4 = 0.5 and C = 3/4/0.5 = 1.5.
            rc.e.Value = 4;
            rc.La.Value = 2;
            rc.Lb.Value = 3;
            Assert.Equal((0.5, 1.5), (rc.GetR().Value, rc.GetC().Value)); // R = La/e, C = Lb/e/R
            // NF P 94-282: La = min(3D, e) in frictional soil around a circle, Lb = La, C = 1.
            rc.ModeSaisie = AssistantRC.EnumModeRC.NormeNFP94282;
            rc.TypeSol = AssistantRC.EnumTypeSol.Frottant;
            rc.e.Value = 2.5;
            rc.D.Value = 1;
            // min(3·1, 2.5) = 2.5 = e, so R = 1, and Lb follows La.
            Assert.Equal((1.0, 1.0, 2.5), (rc.GetR().Value, rc.GetC().Value, rc.Lb.Value));
            rc.TypeSol = AssistantRC.EnumTypeSol.PurementCoherent; // min(L1 + L2, e)
            rc.TypeGeometrie = AssistantRC.EnumTypeGeometrie.Rectangulaire;
            rc.L1.Value = 0.5;
            rc.L2.Value = 0.4;
            // L1 + L2 = 0.9 is below e = 2.5, so R = 0.36.
            Assert.Equal(0.9 / 2.5, rc.GetR().Value, 9);
            // A negative length fails the check, and R is left void.
            rc.L2.Value = -1;
            Assert.False(rc.CheckIntegrity());
            Assert.Equal(new[] { "CommonErrors.InfZero" }, rc.ErrorMessages);
            Assert.True(rc.GetR().IsVoid);

            var betaD = new AssistantBetaD { Reglement = AssistantBetaD.EnumReglementBetaD.Ec3, NombreAppuis = AssistantBetaD.EnumNombreAppuisBetaD.UnAppui };
            // Ec3 with one support gives 0.5 with no numeric input.
            Assert.True(betaD.CheckIntegrity());
            Assert.Equal(0.5, betaD.CoefficientBetaD.Value);
            betaD.TypePalplanche = AssistantBetaD.EnumTypePalplancheBetaD.Double;
            betaD.TypeSol = AssistantBetaD.EnumTypeSolBetaD.Lache;
            // A double sheet pile in loose soil gives 0.7, read after the check as in the first
            // case.
            betaD.CheckIntegrity();
            Assert.Equal(0.7, betaD.CoefficientBetaD.Value);
            betaD.Reglement = AssistantBetaD.EnumReglementBetaD.Personnalise;
            // In the custom mode the value is entered directly and must lie between 0 and 1, so
            // 1.2 fails.
            betaD.CoefficientBetaD.Value = 1.2;
            Assert.False(betaD.CheckIntegrity());
            Assert.Equal(new[] { "AssistantBetaD.BetaDEntreZeroEtUn" }, betaD.ErrorMessages);
        }
    }
}
