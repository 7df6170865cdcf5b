using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AutomaticValidation.Entities;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Resultats.Resultats3D;
using KReaBusinessLibraryV6.Resultats.Services;
using KReaBusinessLibraryV6.Validation;
using KReaBusinessLibraryV6.Validation.Donnees;
using KreaV6Provider.Krea;
using KreaV6Provider.Tests.Helpers;
using Xunit;
using static KreaV6Provider.Tests.Library.PrintingAndSnapshotsTests;

namespace KreaV6Provider.Tests.Library
{
    public class ValidationTests : KeyLocalizedTests
    {
        private readonly CultureInfo _savedCulture = Thread.CurrentThread.CurrentCulture;
        private readonly string _dir = ProjectBuilder.TempFolder();

        public ValidationTests() => Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        public override void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _savedCulture;
            base.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The sample project with SLS results at P1..P3 (head displacement 2, 4, 6 unless given; moment
        /// 10 d, shear -d, butée ratio 1.2345) and a strut force of 120.456 at P2 and P3.
        /// </summary>
        private static Project WithResults(double d2 = 4)
        {
            Project project = ProjectBuilder.Sample();
            Project.ActiveProject = project;
            var ordered = project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy();
            var strut = ordered[2].Actions.OfType<ActionButon>().Single();
            for (int i = 1; i <= 3; i++)
            {
                ordered[i].ResultatsELS = Els(i == 2 ? d2 : 2 * i, 1.2345);
                if (i > 1) ordered[i].ResultatsELS.ResultatsEffortsAncrages[strut] = new ResultatsEffortsAncrage(new Data("F", 120.456, EnumDataType.Effort), null, null);
            }
            return project;
        }

        private void Write(Project project, string folder, string name, SyntheseEncoder.EnumTypeSortie type)
        {
            Directory.CreateDirectory(Path.Combine(_dir, folder));
            SyntheseEncoder.GenereFichierSyntheseResultat(project, Path.Combine(_dir, folder, name), type, K0CombinaisonsDecoder.GetNewInstance(project));
        }

        [Fact]
        public void Encoder_WritesThePhaseSynthesisAsCsvAndXml()
        {
            Project project = WithResults();
            Write(project, "out", "case.csv", SyntheseEncoder.EnumTypeSortie.Csv);
            Write(project, "out", "case_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);

            // Rows: phase; combination; head and max displacement; moment; shear; ratio (3 digits); strut force
            // (the strut exists from P2: at P1 its value is void, written 0).
            var csv = File.ReadAllLines(Path.Combine(_dir, "out", "case.csv"));
            Assert.Equal("case", csv[0]);
            Assert.EndsWith(";False;False;False;False;3;", csv[3]);
            Assert.Equal("Ecran 1 - ELS", csv[5]);
            Assert.Equal(new[] { "1;0;2;2;20;-2;1.235;0;", "2;0;4;4;40;-4;1.235;120.46;", "3;0;6;6;60;-6;1.235;120.46;" }, csv.Skip(7));

            var xml = ProjectSyntheseResult.LoadFromXML(Path.Combine(_dir, "out", "case_SYNTHESE.xml"));
            Assert.False(xml.doublerideaux || xml.IsProject3D || xml.verificationsELU);
            var p3 = xml.syntheseELSEcran1.lignesSyntheseELS[2];
            Assert.Equal(new[] { 3, 6, 6, 60, -6, 1.235, 120.46 }, new[] { p3.NumeroPhase, p3.deplacementEnTete, p3.deplacementMax, p3.momentMax, p3.effortTranchantMax, p3.rapportButee, p3.effortsAncrages.Single() });

            // A file that cannot be written is reported, not thrown.
            Write(project, "out", Path.Combine("missing", "x.csv"), SyntheseEncoder.EnumTypeSortie.Csv);
            Assert.False(File.Exists(Path.Combine(_dir, "out", "missing", "x.csv")));
        }

        [Fact]
        public void Encoder_Writes3DPhasesWithTheLargerMagnitudeOfEachPair()
        {
            Project project = ProjectBuilder.Sample();
            project.ProjectOptions.TypeProjet = EnumTypeProjet.Ecran3D;
            var phase = project.DonneesProjet1.Phasage.GetPhasesOrderedByBranchHierarchy()[2];
            var results = new Resultats3D
            {
                UMin = new ResultDataStruct(-0.0456, "u", EnumDataType.PetiteDistance), UMax = new ResultDataStruct(0.0123, "u", EnumDataType.PetiteDistance),
                MyyMin = new ResultDataStruct(-10, "m", EnumDataType.Moment), MyyMax = new ResultDataStruct(30.444, "m", EnumDataType.Moment),
                NyyMin = new ResultDataStruct(-5, "n", EnumDataType.Effort), SyMax = new ResultDataStruct(7.5, "s", EnumDataType.Effort),
            };
            results.EcransButee[new Coordinates(0, 0)] = 2.5;
            results.EcransButee[new Coordinates(1, 0)] = 1.98765;
            results.TirantsForces.Add(new TirantsForce(1, 55.5));
            phase.Resultats3D = results;
            Write(project, "out", "3d_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);
            Write(project, "out", "3d.csv", SyntheseEncoder.EnumTypeSortie.Csv);

            var line = ProjectSyntheseResult.LoadFromXML(Path.Combine(_dir, "out", "3d_SYNTHESE.xml")).Synthese3D.LignesResultats.Single();
            Assert.Equal(new[] { 2, -0.05, 30.44, -5, 7.5, 1.988, 55.5 },
                new[] { line.NumeroPhase, line.DeplacementMax, line.MomentMax, line.EffortNormalMax, line.EffortTranchantMax, line.RapportButeeMin, line.EffortsAncrage.Single() });
            Assert.Equal(new[] { "Projet 3D", "Numero de phase; Deplacement Max; Moment Max; Effort Normal Max; Effort Tranchant Max; Rapport Butée Min; Ancrages;", "2;-0.05;30.44;-5;7.5;1.988;55.5;" },
                File.ReadAllLines(Path.Combine(_dir, "out", "3d.csv")).Skip(5));
        }

        [Fact]
        public void Comparaison_CountsAValueThatLeftZeroAsAnInfiniteDeviation_WhateverItsSign()
        {
            Write(WithResults(d2: 0), "ref", "case_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);
            Write(WithResults(d2: -3), "new", "case_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);
            var validation = new ProjectValidation();

            // P2: displacement 0 -> -3, moment 0 -> -30, shear 0 -> 3.
            var comparaison = new SyntheseComparaison(new SyntheseContext(Path.Combine(_dir, "ref"), Path.Combine(_dir, "new"), "K6P"), "case", "case", validation);
            var row = comparaison.Comparaison.syntheseELSEcran1.lignesSyntheseELS[1];
            Assert.Equal(new[] { double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity }, new[] { row.deplacementEnTete, row.momentMax, row.effortTranchantMax });
            Assert.Equal(double.PositiveInfinity, comparaison.EcartsMax);
            Assert.Equal(new[] { "Déplacement en tête", "Déplacement max", "Moment max", "Effort tranchant max" },
                validation.Cases.Single().Values.Where(v => v.Status == EnumValid.Invalid).Select(v => v.Name));
        }

        [Fact]
        public void Comparaison_ReportsTheLargestRelativeDeviationAndEveryComparedValue()
        {
            Write(WithResults(), "ref", "case_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);
            Write(WithResults(d2: 5), "new", "case_SYNTHESE.xml", SyntheseEncoder.EnumTypeSortie.Xml);
            var context = new SyntheseContext(Path.Combine(_dir, "ref"), Path.Combine(_dir, "new"), "K6P");
            var validation = new ProjectValidation();

            // P2 went from 4 to 5 in displacements, moment (40 -> 50) and shear: 25 %.
            var comparaison = new SyntheseComparaison(context, "case", "case", validation);
            Assert.True(comparaison.ExistReferenceSyntheseFile && comparaison.ExistNewCalculSyntheseFile && comparaison.Identiques);
            Assert.Equal(0.25, comparaison.EcartsMax, 12);
            var rows = comparaison.Comparaison.syntheseELSEcran1.lignesSyntheseELS;
            Assert.Equal(new[] { 0.25, 0.25, 0.25, 0.25, 0, 0 }, new[] { rows[1].deplacementEnTete, rows[1].deplacementMax, rows[1].momentMax, rows[1].effortTranchantMax, rows[1].rapportButee, rows[1].effortsAncrages.Single() });
            Assert.Equal(0, rows[0].momentMax);
            Assert.Equal("case;non;oui;oui;non;non;non;0.25", comparaison.ToCSV());

            var values = validation.Cases.Single().Values;
            Assert.Equal("Simple écran", validation.Cases.Single().Name);
            Assert.Equal(18, values.Count); // 3 rows of 5 values and the strut
            Assert.Equal(new[] { "Déplacement en tête", "Déplacement max", "Moment max", "Effort tranchant max" },
                values.Where(v => v.Status == EnumValid.Invalid).Select(v => v.Name));
            Assert.Equal(new[] { "40", "50" }, new[] { values[8].Reference, values[8].Current }); // P2 moment

            // Missing new calculation, then missing reference: nothing is compared.
            var noNew = new SyntheseComparaison(context, "case", "other", validation);
            Assert.True(noNew.ExistReferenceSyntheseFile);
            Assert.False(noNew.ExistNewCalculSyntheseFile);
            Assert.Null(noNew.Comparaison);
            Assert.False(new SyntheseComparaison(context, "other", "case", validation).ExistReferenceSyntheseFile);
        }
    }
}
