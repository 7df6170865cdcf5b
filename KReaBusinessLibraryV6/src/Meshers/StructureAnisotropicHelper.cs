/*
 * Computes eight stiffness coefficients, membrane B terms and bending D terms, plus two thermal
 * coefficients. ComputeAnisotropic picks a formula by flags: plate from modulus and thickness when
 * UsePlateFormula is set, otherwise isotropic from EA and EI, otherwise orthotropic from
 * per-direction values. Each path returns zero stiffness, keeping its thermal values, when inputs
 * are not positive or a denominator is near zero, NaN or infinite. Otherwise R rounds the
 * stiffness terms to STRUCTURE_DIGIT decimals.
 */
using KReaBusinessLibraryV6.Meshers;
using System;

namespace KReaBusinessLibraryV6.Meshers
{
    /// <summary>
    /// The nullable alphas let a missing thermal coefficient be told apart from a zero one.
    /// </summary>
    public class AnisotropieParameters
    {
        // obligatoires
        public double EA_h { get; set; }
        public double EA_v { get; set; }
        public double Nu_vh { get; set; }
        public double GA_vh { get; set; }

        public double EI_h { get; set; }
        public double EI_v { get; set; }
        public double GI_vh { get; set; }

        // optionnels (thermique)
        public bool UseThermal { get; set; }
        public double? Alpha_h { get; set; }
        public double? Alpha_v { get; set; }
    }

    public class StructureResults
    {
        // outputs (arrondis)
        public double Bx { get; set; }
        public double By { get; set; }
        public double B1 { get; set; }
        public double Bxy { get; set; }

        public double Dx { get; set; }
        public double Dy { get; set; }
        public double D1 { get; set; }
        public double Dxy { get; set; }

        // thermique outputs
        public double AlphaX { get; set; }
        public double AlphaY { get; set; }
    }

    public static class StructureAnisotropicHelper
    {
        /// <summary>
        /// This field is public and mutable, so a change applies to every later call; Math.Round
        /// accepts only 0 to 15 digits and throws outside that range.
        /// </summary>
        public static int STRUCTURE_DIGIT = 10;

        /// <summary>
        /// Denominators with a magnitude below this are treated as singular and produce the zero
        /// result.
        /// </summary>
        private const double EPS = 1e-12;

        // arrondi central
        private static double R(double v) => Math.Round(v, STRUCTURE_DIGIT);

        /// <summary>
        /// Point d'entrée unifié :
        ///   2) UsePlateFormula == true           → apparaux
        ///   3) IsAnisotropic == false            → isotrope pur
        ///   4) IsAnisotropic == true             → orthotrope (modèle excentré)
        /// </summary>
        public static AnisotropicResults ComputeAnisotropic(AnisotropicParameters p)
        {
            if (p == null) throw new ArgumentNullException(nameof(p));

            // UsePlateFormula wins over IsAnisotropic when both are set.
            if (p.UsePlateFormula)
                return ComputePlateInternal(p);

            if (!p.IsAnisotropic)
                return ComputeIsotropicInternal(p);

            return ComputeAnisotropicInternal(p);
        }

        // ── Résultats nuls ─────────────────────────────────────────────

        private static AnisotropicResults ZeroIso(AnisotropicParameters p) =>
            new AnisotropicResults { Bx = 0, By = 0, B1 = 0, Bxy = 0, Dx = 0, Dy = 0, D1 = 0, Dxy = 0,
                AlphaX = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0,
                AlphaY = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0 };

        /// <summary>
        /// Same as ZeroIso, except that the thermal values come from Alpha_h and Alpha_v instead of
        /// AlphaIso.
        /// </summary>
        private static AnisotropicResults ZeroAniso(AnisotropicParameters p) =>
            new AnisotropicResults { Bx = 0, By = 0, B1 = 0, Bxy = 0, Dx = 0, Dy = 0, D1 = 0, Dxy = 0,
                AlphaX = (p.UseThermal && p.Alpha_h.HasValue) ? p.Alpha_h.Value : 0,
                AlphaY = (p.UseThermal && p.Alpha_v.HasValue) ? p.Alpha_v.Value : 0 };

        // ────────────────────────────────────────────────────────────────
        // 2) ISOTROPE PUR
        //    Bx=By = E·A/(1−ν²)   B1 = ν·E·A/(1−ν²)
        //    Bxy   = E·A/(2(1+ν))          [module de cisaillement]
        //    Dx=Dy = E·I/(1−ν²)   D1 = ν·E·I/(1−ν²)
        //    Dxy   = E·I/(2(1+ν))
        // ────────────────────────────────────────────────────────────────
        private static AnisotropicResults ComputeIsotropicInternal(AnisotropicParameters p)
        {
            // EA and EI are used as given, with no thickness or modulus applied, unlike the plate
            // path.
            double E  = p.EA;
            double I  = p.EI;
            double nu = p.CoefficientPoisson;
            double nu2 = nu * nu;

            if (E <= 0 || I <= 0)
                return ZeroIso(p);

            double denom = 1.0 - nu2;
            // This also catches ν = ±1, where 1−ν² is exactly 0, so ν = −1 never reaches the 1+ν
            // divisions below.
            if (Math.Abs(denom) < EPS || double.IsNaN(denom) || double.IsInfinity(denom))
                return ZeroIso(p);

            // Example: EA = 1000 and ν = 0.2 give denom 0.96, Bx = By = 1041.6666666667, B1 =
            // 208.3333333333 and Bxy = 1000/2.4 = 416.6666666667.
            double Bx  = E / denom;
            double By  = E / denom;
            double B1  = nu * E / denom;
            double Bxy = E / (2.0 * (1.0 + nu));

            double Dx  = I / denom;
            double Dy  = I / denom;
            double D1  = nu * I / denom;
            double Dxy = I / (2.0 * (1.0 + nu));

            // Only the stiffness terms are rounded; the thermal values pass through as stored.
            return new AnisotropicResults
            {
                Bx  = R(Bx), By  = R(By), B1  = R(B1), Bxy = R(Bxy),
                Dx  = R(Dx), Dy  = R(Dy), D1  = R(D1), Dxy = R(Dxy),
                AlphaX = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0,
                AlphaY = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0 
            };
        }

        // ────────────────────────────────────────────────────────────────
        // 3) ORTHOTROPE / MODÈLE EXCENTRÉ
        //    Chaque axe a ses propres EA et EI.
        //
        //    Bx  = EA_h / (1 − ν_vh²·EA_h/EA_v)
        //    By  = EA_v / (1 − ν_vh²·EA_h/EA_v)
        //    B1  = ν_vh·EA_h / (1 − ν_vh²·EA_h/EA_v)
        //    Bxy = GA_vh
        // ────────────────────────────────────────────────────────────────
        private static AnisotropicResults ComputeAnisotropicInternal(AnisotropicParameters p)
        {
            // Validation minimale : EA et EI doivent être > 0
            if (p.EA_v <= 0 || p.EI_v <= 0 || p.EA_h <= 0  || p.EI_h <= 0)
                return ZeroAniso(p);

            // ── Membrane ────────────────────────────────────────────────
            double denomEA_h = 1.0 - p.Nu_vh * p.Nu_vh * (p.EA_h / p.EA_v);
            // EA_v > 0 was checked above, so the ratio is finite; e.g. EA_h = 2000, EA_v = 1000
            // and ν_vh = 0.3 give 1 − 0.09·2 = 0.82.
            if (Math.Abs(denomEA_h) < EPS || double.IsNaN(denomEA_h) || double.IsInfinity(denomEA_h))
                return ZeroAniso(p);

            // With that denominator, Bx = 2439.0243902439, By = 1219.512195122 and B1 =
            // 731.7073170732.
            double Bx  = p.EA_h / denomEA_h;
            double By  = p.EA_v / denomEA_h;   // Notez que By utilise le denomEA_h pour l'excentrement
            double B1  = p.Nu_vh * p.EA_h / denomEA_h;
            // The shear term is copied from GA_vh with no check on its sign or size.
            double Bxy = p.GA_vh;

            // ── Flexion ─────────────────────────────────────────────────
            double denomEI_h = 1.0 - p.Nu_vh * p.Nu_vh * (p.EI_h / p.EI_v);
            // A failure here discards the membrane terms already computed and returns the zero
            // result; with EI_h = EI_v this denominator reduces to 1 − ν_vh².
            if (Math.Abs(denomEI_h) < EPS || double.IsNaN(denomEI_h) || double.IsInfinity(denomEI_h))
                return ZeroAniso(p);

            double Dx  = p.EI_h / denomEI_h;
            double Dy  = p.EI_v / denomEI_h;
            double D1  = p.Nu_vh * p.EI_h / denomEI_h;
            double Dxy = p.GI_vh;

            // Alpha_h feeds AlphaX and Alpha_v feeds AlphaY, each only when UseThermal is set and
            // the value exists.
            return new AnisotropicResults
            {
                Bx  = R(Bx), By  = R(By), B1  = R(B1), Bxy = R(Bxy),
                Dx  = R(Dx), Dy  = R(Dy), D1  = R(D1), Dxy = R(Dxy),
                AlphaX = (p.UseThermal && p.Alpha_h.HasValue) ? p.Alpha_h.Value : 0,
                AlphaY = (p.UseThermal && p.Alpha_v.HasValue) ? p.Alpha_v.Value : 0
            };
        }

        // ────────────────────────────────────────────────────────────────
        // 1) APPARAUX  (UsePlateFormula = true)
        //    Cx=Cy = E·e/(1−ν²)
        //    C1    = ν·E·e/(1−ν²)
        //    Cxy   = E·e/(2(1+ν))
        //    Mx=My = E·e³/(12(1−ν²))
        //    M1    = ν·E·e³/(12(1−ν²))
        //    Mxy   = E·e³/(24(1+ν))
        // ────────────────────────────────────────────────────────────────
        private static AnisotropicResults ComputePlateInternal(AnisotropicParameters p)
        {
            // Here E is a modulus and e a thickness, combined below into section stiffnesses.
            double E  = p.ModuleYoung;
            double e  = p.Epaisseur;
            double nu = p.CoefficientPoisson;
            double nu2 = nu * nu;

            // A non-positive modulus or thickness yields ZeroIso, so the thermal values still come
            // from AlphaIso.
            if (E <= 0 || e <= 0)
                return ZeroIso(p);

            double denom = 1.0 - nu2;
            if (Math.Abs(denom) < EPS || double.IsNaN(denom) || double.IsInfinity(denom))
                return ZeroIso(p);

            // Example: E = 30000, e = 0.2 and ν = 0.2 give Ee = 6000 and Ee3 = 240, then Cx =
            // 6250, C1 = 1250, Cxy = 2500, Mx = 20.8333333333, M1 = 4.1666666667 and Mxy =
            // 8.3333333333.
            double Ee  = E * e;
            double Ee3 = E * e * e * e;

            // Composantes membranaires
            double Cx  = Ee / denom;
            double Cy  = Ee / denom;
            double C1  = nu * Ee / denom;
            double Cxy = Ee / (2.0 * (1.0 + nu));

            // Composantes de flexion
            double Mx  = Ee3 / (12.0 * denom);
            double My  = Ee3 / (12.0 * denom);
            double M1  = nu * Ee3 / (12.0 * denom);
            double Mxy = Ee3 / (24.0 * (1.0 + nu));

            // The C and M terms fill the B and D slots, so callers read the same fields whichever
            // path ran.
            return new AnisotropicResults
            {
                Bx  = R(Cx),  By  = R(Cy),  B1  = R(C1),  Bxy = R(Cxy),
                Dx  = R(Mx),  Dy  = R(My),  D1  = R(M1),  Dxy = R(Mxy),
                AlphaX = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0,
                AlphaY = (p.UseThermal && p.AlphaIso.HasValue) ? p.AlphaIso.Value : 0
            };
        }
    }
}
