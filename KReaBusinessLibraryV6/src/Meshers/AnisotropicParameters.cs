/*
 * Holds the input values for a stiffness calculation as plain settable properties, with no logic,
 * covering both the isotropic values (EA, EI, Poisson) and the _h/_v pairs. The three Alpha values
 * are nullable, so they can be absent, while every other double defaults to zero.
 */
using MessagePack.Formatters;
using KReaBusinessLibraryV6.ConvertibleData;
using MessagePack;

namespace KReaBusinessLibraryV6.Meshers
{
    public class AnisotropicParameters
    {
        public bool IsAnisotropic { get; set; }
        public bool UsePlateFormula { get; set; }
        public double EA { get; set; }
        public double EI { get; set; }
        public double CoefficientPoisson { get; set; }
        public bool UseThermal { get; set; }
        public double? AlphaIso { get; set; }
        public double EA_h { get; set; }
        public double EA_v { get; set; }
        public double EI_h { get; set; }
        public double EI_v { get; set; }
        public double Nu_vh { get; set; }
        public double GA_vh { get; set; }
        public double GI_vh { get; set; }
        public double? Alpha_h { get; set; }
        public double? Alpha_v { get; set; }
        public double ModuleYoung { get; set; }
        public double Epaisseur { get; set; }
    }
}
