/*
 * Tests three kinds of wall-section assistant: a continuous cylindrical wall, a composite wall of
 * piles or steel plus a facing, and a catalogue sheet pile. For each, the tests check the computed
 * stiffness and weight values, the integrity errors, and the line printed for the wizard. The wall
 * assistants are also passed into the AssistantParoi holder and the 3D section assistant. The
 * expected values come from the hand calculations in the comments, traced with the same units.
 */
using System;
using System.Linq;
using KReaBusinessLibraryV6.Assistants.Ecran3D;
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using Variante = KReaBusinessLibraryV6.Assistants.Paroi.AssistantParoiComposite.EnumTypeAssistantParoiComposite;
using Profil = KReaBusinessLibraryV6.Assistants.Paroi.AssistantParoiCompoProfileMetallique.EnumMainTypeProfile;

namespace KreaV6Provider.Tests.Assistants
{
    public class WallSectionAssistantsTests
    {
        /// <summary>
        /// Rounds both sides to 6 decimals before comparing them in order, so floating noise is
        /// ignored, while a wrong value or a different number of values still fails.
        /// </summary>
        private static void Near(double[] expected, params Data[] actual) =>
            Assert.Equal(expected.Select(x => Math.Round(x, 6)), actual.Select(d => Math.Round(d.Value, 6)));

        /// <summary>
        /// Builds a fresh cylindrical wall with deviation on each call: E = 3e7, e = 0.6 m, R = 10
        /// m, head and Z0 at 10, base at 0, D = 1 %, 4 sections, W = 15. Tests can then change it
        /// freely.
        /// </summary>
        private static AssistantParoiContinue Diaphragm()
        {
            var paroi = new AssistantParoiContinue { IsEnceinteCylindrique = true, OptionDeviation = true };
            paroi.ModuleYoung.Value = 3e7;
            paroi.EpaisseurEcran.Value = 0.6;
            paroi.RayonEnceinteCylindrique.Value = 10;
            paroi.Z0.Value = 10;
            paroi.Ztoit.Value = 10;
            paroi.Zbase.Value = 0;
            paroi.D.Value = 1;
            paroi.NSect.Value = 4;
            paroi.W.Value = 15;
            return paroi;
        }

        [Fact]
        public void ContinuousWall_GivesEIAndRc_SplitsItsDeviationSections_AndPrintsThroughAssistantParoi()
        {
            var paroi = Diaphragm();
            Assert.True(paroi.CheckIntegrity());
            // 0.6³ = 0.216, so 3e7 · 0.216 / 12 = 540000.
            Assert.Equal(540000, paroi.ProduitInertie.Value, 6); // E·e³/12
            // 3e7 · 0.6 / 10² = 180000.
            Assert.Equal(180000, paroi.RigiditeCylindrique.Value, 6); // E·e/t²

            // Four 2.5 m sections from 10 down to 0; each thickness loses 2·D%·(Z0 − its middle).
            var sections = paroi.CalculSousSectionsDeviation(EnumTypeProjetCotesProfondeurs.Cotes);
            Assert.Equal(new[] { 10, 7.5, 5, 2.5 }, sections.Select(s => s.Zt.Value));
            Assert.Equal(new[] { 7.5, 5, 2.5, 0 }, sections.Select(s => s.Zb.Value));
            Assert.All(sections, s => Assert.Equal((2.5, 10.0, 15.0), (s.H.Value, s.R.Value, s.W.Value)));
            // Top section, middle at 8.75: 0.6 − 2 · 0.01 · (10 − 8.75) = 0.575. Bottom section,
            // middle at 1.25: 0.6 − 0.175 = 0.425. Rounding to 9 decimals absorbs floating error.
            Assert.Equal(new[] { 0.575, 0.525, 0.475, 0.425 }, sections.Select(s => Math.Round(s.T.Value, 9)));
            // Rc scales with the reduced thickness: 180000 · 0.575 / 0.6 = 172500.
            Assert.Equal(180000 * 0.575 / 0.6, sections[0].Rc.Value, 6);
            // The same wall in depths (head 0, base 10, Z0 at the head) gives the same thicknesses.
            paroi.Z0.Value = 0;
            paroi.Ztoit.Value = 0;
            paroi.Zbase.Value = 10;
            sections = paroi.CalculSousSectionsDeviation(EnumTypeProjetCotesProfondeurs.Profondeurs);
            Assert.Equal(new[] { 2.5, 5, 7.5, 10 }, sections.Select(s => s.Zb.Value));
            // The top section's middle lies 1.25 below Z0 = 0, the same distance as in levels, so
            // it again gives 0.575.
            Assert.Equal(new[] { 0.575, 0.525, 0.475, 0.425 }, sections.Select(s => Math.Round(s.T.Value, 9)));

            var holder = new AssistantParoi();
            holder.UpdateFromAssistant(new AssistantParoiComposite());
            holder.UpdateFromAssistant(paroi);
            // After the continuous wall is loaded, the composite assistant loaded before it is no
            // longer held.
            Assert.Null(holder.AssistantParoiComposite);
            // The printed line is split into cells looked up by column name. E, R and Ep echo the
            // inputs, and EI and Rc the computed values.
            var cells = PrintedLine.Cells(holder.GetLineToPrintWizard("Initial"));
            Assert.Equal("Initial", cells["Action"]);
            Assert.Equal((3e7, 10.0, 0.6), (cells.Value("E"), cells.Value("R"), cells.Value("Ep")));
            Assert.Equal((540000.0, 180000.0), (Math.Round(cells.Value("EI"), 6), Math.Round(cells.Value("Rc"), 6)));

            paroi.D.Value = 150;
            paroi.NSect.Value = 200;
            // Both out-of-range settings fail together. Each adds its own message, in the order
            // asserted next.
            Assert.False(paroi.CheckIntegrity());
            Assert.Equal(new[] { "AssistantParoiContinue.dSupCent", "AssistantParoiContinue.nSectSupCent" }, paroi.ErrorMessages);
            // A wall that fails its integrity check yields no deviation sections.
            Assert.Empty(paroi.CalculSousSectionsDeviation(EnumTypeProjetCotesProfondeurs.Cotes));
        }

        [Fact]
        public void CompositeWall_AddsPilesAndFacing_ForEachVariant()
        {
            // Piles Ø1000 mm every 1 m, E = 30 GPa: π·1000⁴/64 mm⁴ = 4908738.5 cm⁴, EI = 1472621.6;
            // facing 200 mm: 3e7·0.2³/12 = 20000.
            var composite = new AssistantParoiComposite();
            Assert.False(composite.CheckIntegrity());
            // A new composite wall fails on its empty pile inputs. The three pile values set below
            // are enough to make it pass.
            Assert.Equal(3, composite.ErrorMessages.Count); // the facing may stay empty
            var piles = composite.AssistantParoiCompoPieuxCircSectionPleine;
            piles.ModuleYoung.Value = 3e7;
            piles.EspacementPieux.Value = 1;
            piles.DiametrePieux.Value = 1000;
            Assert.True(composite.CheckIntegrity());
            // 4908738.5 cm⁴ = 0.049087385 m⁴; × 3e7 over a 1 m spacing gives 1472621.6.
            Assert.Equal(1472621.6, composite.ProduitInertieMoyenEcran.Value, 1);
            Assert.False(piles.ShowWarningEspacement);
            composite.AssistantParoiCompoParement.ModuleYoung.Value = 3e7;
            composite.AssistantParoiCompoParement.Epaisseur.Value = 200;
            var cells = PrintedLine.Cells(composite.GetLineToPrintWizard());
            Assert.Equal((3e7, 1.0, 1000.0, 3e7, 200.0), (cells.Value("E1"), cells.Value("Eh1"), cells.Value("D1"), cells.Value("E2"), cells.Value("Ep2")));
            // Pile EI plus the facing: 1472621.6 + 20000.
            Assert.Equal(1492621.6, cells.Value("EI"), 1);

            // Steel tubes Ø508×10 mm every 2 m, E = 210 GPa: I = π(508⁴ − 488⁴)/64 = 48520.246 cm⁴,
            // EI = 2.1e8·I·1e-8/2 = 50946.258, plus the facing.
            var steel = new AssistantParoiCompoProfileMetallique();
            steel.ModuleYoung.Value = 2.1e8;
            steel.EspacementPieux.Value = 2;
            steel.DiametrePieux.Value = 508;
            steel.Epaisseur.Value = 10;
            composite.AssistantParoiCompoProfileMetallique = steel;
            // The steel assistant counts only once its variant is selected.
            composite.TypeAssistantParoiCompositeSelectionne = Variante.ProfilesMetalliques;
            Assert.True(composite.CheckIntegrity());
            // 50946.258 + 20000 facing = 70946.258.
            Assert.Equal(70946.258, composite.ProduitInertieMoyenEcran.Value, 3);
            // A rolled profile of I = 50000 cm⁴ every 2 m set in Ø800 concrete piles (E = 30 GPa):
            // concrete 3e7·(π·800⁴/64)/2 − the concrete the profile takes + the steel profile.
            steel.MainTypeProfile = Profil.ProfileBase;
            steel.Inertie.Value = 50000;
            steel.TypeProfile = new SteelSection { Nom = "HEB 300" };
            composite.AssistantParoiCompoPieuxMixtes = new AssistantParoiCompoPieuxMixtes();
            composite.AssistantParoiCompoPieuxMixtes.ModuleYoungBeton.Value = 3e7;
            composite.AssistantParoiCompoPieuxMixtes.DiametreBeton.Value = 800;
            composite.TypeAssistantParoiCompositeSelectionne = Variante.PieuxMixtes;
            Assert.True(composite.CheckIntegrity());
            // 800⁴ = 4.096e11 mm⁴; × π / 64 = 2.0106e10 mm⁴ = 0.020106 m⁴; × 3e7 / 2 m ≈ 301592.9.
            double concrete = 3e7 * Math.PI * Math.Pow(800, 4) / 64 * 1e-12 / 2;
            // 301592.9 − 7500 displaced concrete + 52500 steel + 20000 facing ≈ 366592.9.
            double expected = concrete - 3e7 * 50000e-8 / 2 + 2.1e8 * 50000e-8 / 2 + 20000;
            cells = PrintedLine.Cells(composite.GetLineToPrintWizard());
            Assert.Equal(("HEB 300", 50000.0, 3e7, 800.0), ((string)cells["Profile"], cells.Value("I1"), cells.Value("E12"), cells.Value("D2")));
            Assert.Equal(expected, cells.Value("EI"), 3);
        }

        [Fact]
        public void SheetPile_GivesCatalogueStiffnessAndWeight_And3DSectionsTakeTheChosenAssistant()
        {
            var palplanche = new AssistantParoiRideauPalplanche();
            Assert.False(palplanche.CheckIntegrity());
            // An unselected pile is the only error reported.
            Assert.Equal(new[] { "DefinitionEcranForm.NoPileSelected" }, palplanche.ErrorMessages);
            // AU 14: I = 28680 cm⁴/m, 132.3 kg/m² → EI = 2.1e8·I·1e-8, steel 132.3/7850 m²/m.
            palplanche.SelectedSerie = new PileSerie { Nom = "AU" };
            palplanche.SelectedPile = new Pile { NomSection = "AU 14" };
            palplanche.SelectedPile.Inertia.Value = 28680;
            palplanche.SelectedPile.Weight.Value = 132.3;
            Assert.True(palplanche.CheckIntegrity());
            // 28680 cm⁴ = 2.868e-4 m⁴; × 2.1e8 = 60228.
            Assert.Equal(60228, palplanche.EI.Value, 6);
            // 132.3 / 7850 ≈ 0.016854 m²/m of steel, so EA ≈ 3539236.
            Assert.Equal(2.1e8 * 132.3 / 7850, palplanche.EA.Value, 6);
            // 132.3 kg/m² × 9.81e-3 = 1.297863.
            Assert.Equal(1.297863, palplanche.PoidsSurfacique.Value, 6);
            Assert.True(palplanche.IsModificationBetaDAllowed); // U-shaped
            var holder = new AssistantParoi();
            holder.UpdateFromAssistant(palplanche);
            var cells = PrintedLine.Cells(holder.GetLineToPrintWizard("Initial"));
            Assert.Equal(("Initial", "AU", "AU 14", 60228.0), ((string)cells["Action"], (string)cells["Type"], (string)cells["Section"], Math.Round(cells.Value("EI"), 6)));
            palplanche.SelectedPile.NomSection = "AZ 18";
            // The flag follows the current section name. It is read after the rename, not kept
            // from the first selection.
            Assert.False(palplanche.IsModificationBetaDAllowed);

            // 3D: E = 30 GPa, e = 0.6 m → EI = 540000, EA = 1.8e7, w = 25·e; anisotropic shear terms
            // E·e/2000 and E·e³/24000; a sheet pile's horizontal terms are its vertical ones / 1000.
            var assistant3D = new AssistantSectionEcran3D { SelectedAssistantSectionEcran3D = EnumSelectedAssistantSectionEcran3D.ParoiMouleeIsotrope };
            var section = new Section3D();
            assistant3D.ApplyOnSection(section);
            Assert.True(section.EI.IsVoid); // E and e missing: the section is left as it was
            // E and e are set on both moulded-wall assistants, so switching to the anisotropic
            // variant below needs no further input.
            foreach (var moulee in new (Data E, Data e)[] { (assistant3D.AssistantParoiMouleeIsotrope.ModuleYoung, assistant3D.AssistantParoiMouleeIsotrope.EpaisseurEcran), (assistant3D.AssistantParoiMouleeAnisotrope.ModuleYoung, assistant3D.AssistantParoiMouleeAnisotrope.EpaisseurEcran) })
            {
                moulee.E.Value = 3e7;
                moulee.e.Value = 0.6;
            }
            assistant3D.ApplyOnSection(section);
            // EA = 3e7 · 0.6 = 1.8e7 and weight = 25 · 0.6 = 15. The isotropic assistant writes a
            // Poisson coefficient of 0.
            Near(new[] { 540000, 1.8e7, 15, 0 }, section.EI, section.EA, section.PoidsSurfacique, section.CoeffPoisson);
            assistant3D.SelectedAssistantSectionEcran3D = EnumSelectedAssistantSectionEcran3D.ParoiMouleeAnisotrope;
            assistant3D.ApplyOnSection(section);
            // GAvh = 3e7 · 0.6 / 2000 = 9000 and GIvh = 3e7 · 0.216 / 24000 = 270. Vertical and
            // horizontal terms are equal for this variant.
            Near(new[] { 540000, 540000, 1.8e7, 1.8e7, 9000, 270, 15 }, section.EIv, section.EIh, section.EAv, section.EAh, section.GAvh, section.GIvh, section.PoidsSurfacique);
            // The 3D sheet-pile assistant takes its series, section and catalogue values from the
            // one tested above.
            assistant3D.AssistantPalplanche.CopyFrom(palplanche);
            assistant3D.SelectedAssistantSectionEcran3D = EnumSelectedAssistantSectionEcran3D.Palplanche;
            assistant3D.ApplyOnSection(section);
            double ea = 2.1e8 * 132.3 / 7850;
            // Horizontal terms are the vertical ones / 1000: 60228 → 60.228. GIvh = 60228 / 2000 =
            // 30.114. The weight uses the same 9.81e-3 factor as PoidsSurfacique above.
            Near(new[] { 60228, 60.228, ea, ea / 1000, ea / 2000, 30.114, 132.3 * 9.81e-3 }, section.EIv, section.EIh, section.EAv, section.EAh, section.GAvh, section.GIvh, section.PoidsSurfacique);
        }
    }
}
