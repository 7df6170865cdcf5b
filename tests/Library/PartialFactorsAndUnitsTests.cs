using System;
using System.Globalization;
using System.Threading;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KReaBusinessLibraryV6.Localization;
using Xunit;
using Norme = KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels.ProgramCoefficientsPartiels.EnumCoefficientsPartiels;

namespace KreaV6Provider.Tests.Library
{
    public class PartialFactorsAndUnitsTests
    {
        private static CoefficientsPartiels Program(Norme norme) =>
            ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(norme);

        private static void InCulture(string name, Action action)
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = name == null ? CultureInfo.InvariantCulture : new CultureInfo(name);
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = saved; }
        }

        [Fact]
        public void ProgramSets_FeedProjectOptionsAsPrivateCopies_AndLegacyOptionsAreMigrated()
        {
            var nf = Program(Norme.NF94_282_Eurocode7); // tables "approche 2": MISS and MEL differ
            Assert.Equal((1.00, 1.35), (nf.Coefficients.PressionActiveSol.Value, nf.CoefficientsMEL.PressionActiveSol.Value));
            Assert.True(Program(Norme.Personnalises).EstEgalA(nf));

            var options = new ProjectOptionsSimpleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.French);
            var coefs = options.PartialCoefs;
            Assert.True(coefs.EstEgalA(nf));
            coefs.Coefficients.PressionEau.Value = 2;
            Assert.Equal(1.00, nf.Coefficients.PressionEau.Value);
            options.SelectedPartialCoef = Norme.Approche_1_1;
            Assert.Equal(1.35, options.PartialCoefs.Coefficients.PressionActiveSol.Value);
            options.SelectedPartialCoef = Norme.Personnalises;
            options.PersonalizedPartialCoef = new CoefficientsPartiels(Norme.Personnalises);
            Assert.Same(options.PersonalizedPartialCoef, options.PartialCoefs);

            var legacy = new ProjectOptionsSimpleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.French)
            {
                CoefficientsPartiels = new CoefficientsPartiels(Norme.Approche_3) { MethodePonderationResistance = ProgramCoefficientsPartiels.EnumMethodePonderationResistances.Rankine }
            };
            Assert.True(legacy.PartialCoefs.EstEgalA(Program(Norme.Approche_3)));
            Assert.Equal(Norme.Approche_3, legacy.SelectedPartialCoef);
            Assert.Equal(ProgramCoefficientsPartiels.EnumMethodePonderationResistances.Rankine, legacy.MethodePonderationResistance);
            Assert.Null(legacy.CoefficientsPartiels);
        }

        [Fact]
        public void NameFromPredefinedValues_AndCopyIntoOptions()
        {
            var coefs = new CoefficientsPartiels();
            coefs.CopyFrom(Program(Norme.Approche_1_1));
            coefs.CoefficientsPartielsName = Norme.Unitaires;
            coefs.UpdateCoefficientsPartielsNameFromPredefined(Configuration.EnumProgram.Krea);
            Assert.Equal(Norme.Approche_1_1, coefs.CoefficientsPartielsName);

            coefs.Coefficients.Cohesion.Value = 1.7;
            coefs.UpdateCoefficientsPartielsNameFromPredefined(Configuration.EnumProgram.Krea);
            Assert.Equal(Norme.Personnalises, coefs.CoefficientsPartielsName);
            Assert.Equal(Norme.Approche_1_1, coefs.CoefficientsPartielsNamePersonnalized);

            IPartialFactorsOptions custom = new ProjectOptionsSimpleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.French);
            custom.CopyFrom(coefs);
            Assert.Equal(Norme.Personnalises, custom.SelectedPartialCoef);
            Assert.Equal(1.7, ((ProjectOptions)custom).PartialCoefs.Coefficients.Cohesion.Value);

            IPartialFactorsOptions named = new ProjectOptionsSimpleEcran(EnumUnitSystem.MetricSystem1_KN, EnumProgramLanguage.French);
            named.CopyFrom(Program(Norme.Approche_3));
            Assert.Equal(Norme.Approche_3, named.SelectedPartialCoef);
            Assert.True(named.PersonalizedPartialCoef.EstEgalA(Program(Norme.Approche_3)));
        }

        [Fact]
        public void Data_DisplaysWithUnitAndPrecision_AndTakesValuesFromDisplayStrings() => InCulture(null, () =>
        {
            var level = new Data("z", 1.23456, EnumDataType.DistanceCote);
            Assert.Equal("1.23 m", level.DisplayValueAndUnit);
            var moment = new Data("M", -12.5, EnumDataType.Moment, true);
            Assert.Equal("[kN.m/ml] = -12.50", moment.DisplayUnitAndValue);
            Assert.Equal("kN/m³/ml", KreaV6Provider.Tests.Helpers.ProjectBuilder.NewProject().GetUnitLabel(EnumDataType.CoefficientReaction, true));
            Assert.Equal("4", new Data("n", 3.6, EnumDataType.Entier).DisplayValue);
            Assert.Equal("1.2345678E+007", new Data("k", 12345678, EnumDataType.SansUnite).DisplayValue);

            Assert.True(level.TrySetValueFromDisplay("1.2349", out var parsed));
            Assert.Equal(1.23, parsed.Value);
            Assert.Equal(1.23456, level.Value);
            level.SetValue("2*(3+1.5)");
            Assert.Equal(9, level.Value);
            Assert.Equal("2*(3+1.5)", level.DisplayValue);
            level.SetValue("abc");
            Assert.Equal(9, level.Value);
            level.SetValue("");
            Assert.True(level.IsVoid);
            Assert.Equal("-", level.DisplayValueAndUnit);

            var missing = new Data("c", EnumDataType.Cohesion) { InputString = string.Empty };
            Assert.Null(missing.CheckDataFormat());
            Assert.Equal(new[] { "CommonErrors.ErreurChampObligatoire" }, missing.ErrorMessages);
            var wrong = new Data("c", EnumDataType.Cohesion) { InputString = "x" };
            Assert.False(wrong.DataBasicCheckIntegrity());
            Assert.Contains("CommonErrors.ErreurFormat", wrong.ErrorMessages);
            var typed = new Data("c", EnumDataType.Cohesion) { InputString = "4/2" };
            Assert.True(typed.DataBasicCheckIntegrity());
            Assert.Equal(2, typed.Value);
            Assert.Null(typed.InputString);
        });

        [Fact]
        public void Formulas_FollowPrecedence_AndWorkInACommaCulture()
        {
            Assert.Equal(-4, StringToFormula.EvalWithException("-2^2"));
            Assert.Equal(512, StringToFormula.EvalWithException("2^3^2"));
            Assert.Equal(1.5, StringToFormula.EvalWithException("1.5e-3*1000"), 12);
            Assert.Throws<FormatException>(() => StringToFormula.EvalWithException("(1+2"));
            Assert.Throws<FormatException>(() => StringToFormula.EvalWithException("2 3"));

            InCulture("fr-FR", () =>
            {
                var ratio = new Data("r", EnumDataType.SansUnite);
                ratio.SetValue("1/4");
                Assert.Equal(0.25, ratio.Value);
                ratio.SetValue("1.5");
                Assert.Equal(1.5, ratio.Value);
                ratio.SetValue("2,5*2");
                Assert.Equal(5, ratio.Value);
            });
        }
    }
}
