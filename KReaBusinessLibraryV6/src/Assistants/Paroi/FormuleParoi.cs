using System;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Formules de section des assistants de paroi. Unités internes : E en kPa, diamètres et
    /// épaisseurs (PetiteDistance) en mm, espacement eh en m, inerties en cm⁴, EI en kN.m²/m.
    /// </summary>
    public static class FormuleParoi
    {
        /// <summary>
        /// Passage des mm⁴ aux cm⁴.
        /// </summary>
        private const double Mm4VersCm4 = 1e-4;

        /// <summary>
        /// Passage des cm⁴ aux m⁴ (même facteur que Pile.EI et les pieux circulaires).
        /// </summary>
        private const double Cm4VersM4 = 1e-8;

        /// <summary>
        /// Passage des mm aux m.
        /// </summary>
        private const double MmVersM = 1e-3;

        /// <summary>
        /// Inertie d'une section circulaire pleine de diamètre D (mm) : I = π.D⁴/64, en cm⁴.
        /// Vide si D est vide.
        /// </summary>
        public static Data GetInertieFrom_D(Data d)
        {
            Data result = new Data("Ip", EnumDataType.Inertie, false);
            if (!DataHelper.IsNullOrVoid(d))
            {
                result.Value = InertieCirculaire(d.Value, 0.0);
            }
            return result;
        }

        /// <summary>
        /// Inertie d'une section circulaire creuse de diamètre extérieur D et d'épaisseur ep (mm) :
        /// I = π.(D⁴ - (D - 2.ep)⁴)/64, en cm⁴. Vide si D ou ep est vide.
        /// </summary>
        public static Data GetInertieFrom_D_ep(Data d, Data ep)
        {
            Data result = new Data("I", EnumDataType.Inertie, false);
            if (!DataHelper.IsNullOrVoid(d) && !DataHelper.IsNullOrVoid(ep))
            {
                // An ep of D/2 or more leaves no hole: the section is then full.
                double diametreInterieur = Math.Max(0.0, d.Value - 2.0 * ep.Value);
                result.Value = InertieCirculaire(d.Value, diametreInterieur);
            }
            return result;
        }

        /// <summary>
        /// Produit d'inertie par mètre d'un voile continu de module E (kPa) et d'épaisseur e (mm) :
        /// EI = E.e³/12, e converti en m. Vide si E ou e est vide.
        /// </summary>
        public static Data GetProduitInertieFrom_E_e(Data e, Data epaisseur)
        {
            Data result = new Data("EI", EnumDataType.ProduitInertie, true);
            if (!DataHelper.IsNullOrVoid(e) && !DataHelper.IsNullOrVoid(epaisseur))
            {
                // Example: E = 3e7 kPa and e = 200 mm give 3e7 × 0.2³ / 12 = 20000.
                result.Value = e.Value * Math.Pow(epaisseur.Value * MmVersM, 3) / 12.0;
            }
            return result;
        }

        /// <summary>
        /// Produit d'inertie par mètre de pieux circulaires pleins de diamètre D espacés de eh :
        /// EI = E.(π.D⁴/64)/eh. Vide si une donnée est vide ou si eh vaut 0.
        /// </summary>
        public static Data GetProduitInertieFrom_E_eh_D(Data e, Data eh, Data d)
        {
            return GetProduitInertieFrom_E_eh_I(e, eh, GetInertieFrom_D(d));
        }

        /// <summary>
        /// Produit d'inertie par mètre de tubes de diamètre D et d'épaisseur ep espacés de eh :
        /// EI = E.(π.(D⁴ - (D - 2.ep)⁴)/64)/eh. Vide si une donnée est vide ou si eh vaut 0.
        /// </summary>
        public static Data GetProduitInertieFrom_E_eh_D_ep(Data e, Data eh, Data d, Data ep)
        {
            return GetProduitInertieFrom_E_eh_I(e, eh, GetInertieFrom_D_ep(d, ep));
        }

        /// <summary>
        /// Produit d'inertie par mètre d'éléments d'inertie I (cm⁴) espacés de eh (m) :
        /// EI = E.I/eh, I converti en m⁴. Vide si une donnée est vide ou si eh vaut 0.
        /// </summary>
        public static Data GetProduitInertieFrom_E_eh_I(Data e, Data eh, Data inertie)
        {
            Data result = new Data("EI", EnumDataType.ProduitInertie, true);
            if (!DataHelper.IsNullOrVoid(e)
                && !DataHelper.IsNullOrVoid(eh)
                && !DataHelper.IsNullOrVoid(inertie)
                && eh.Value != 0)
            {
                // Example: E = 3e7 kPa, I = 2,000,000 cm⁴ and eh = 1 m give 600000.
                result.Value = e.Value * inertie.Value * Cm4VersM4 / eh.Value;
            }
            return result;
        }

        /// <summary>
        /// π.(D⁴ - d⁴)/64 avec les diamètres en mm, rendu en cm⁴.
        /// </summary>
        private static double InertieCirculaire(double diametreExterieur, double diametreInterieur)
        {
            return Math.PI * (Math.Pow(diametreExterieur, 4) - Math.Pow(diametreInterieur, 4)) / 64.0 * Mm4VersCm4;
        }
    }
}
