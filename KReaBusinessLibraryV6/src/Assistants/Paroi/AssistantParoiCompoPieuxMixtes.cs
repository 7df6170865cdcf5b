/*
 * Describes the concrete part of a mixed pile, a concrete pile combined with a steel profile:
 * concrete type, concrete modulus and concrete diameter. The spacing and all steel geometry come
 * from an AssistantParoiCompoProfileMetallique passed to GetProduitInertieBeton, which combines
 * both into a single product of inertia. CopyFrom copies values into the Data instances created by
 * the constructor.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoiCompoPieuxMixtes
    {
        #region Proprietes

        public EnumCaracteristiquesEcranPieuxBeton TypeBeton { get; set; }
        public Data ModuleYoungBeton { get; set; }
        public Data DiametreBeton { get; set; }

        #endregion Proprietes

        #region Constructors

        public AssistantParoiCompoPieuxMixtes()
        {
            TypeBeton = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            ModuleYoungBeton = new Data("E", EnumDataType.Rigidite, false);
            DiametreBeton = new Data("d", EnumDataType.PetiteDistance, false);
        }

        #endregion Constructors

        #region Methods

        public void CopyFrom(AssistantParoiCompoPieuxMixtes source)
        {
            TypeBeton = source.TypeBeton;
            ModuleYoungBeton.CopyFrom(source.ModuleYoungBeton);
            DiametreBeton.CopyFrom(source.DiametreBeton);
        }

        /// <summary>
        /// The concrete term uses the steel assistant's spacing with this class's E and d. The
        /// steel geometry is then evaluated twice: once with the concrete modulus and once through
        /// the steel assistant's own ProduitInertie.
        /// </summary>
        public Data GetProduitInertieBeton(AssistantParoiCompoProfileMetallique assistantMetallique)
        {
            Data produitInertieEntrePieuxBeton = FormuleParoi.GetProduitInertieFrom_E_eh_D(
                ModuleYoungBeton,
                assistantMetallique.EspacementPieux,
                DiametreBeton);
            Data produitInertieProfileMetallique = assistantMetallique.ProduitInertie;

            Data produitInertieMetalliqueFrom_E_eh_D_ep;
            if (assistantMetallique.MainTypeProfile == AssistantParoiCompoProfileMetallique.EnumMainTypeProfile.ProfileCirculaireEtCreux)
            {
                produitInertieMetalliqueFrom_E_eh_D_ep = FormuleParoi.GetProduitInertieFrom_E_eh_D_ep(
                    ModuleYoungBeton,
                    assistantMetallique.EspacementPieux,
                    assistantMetallique.DiametrePieux,
                    assistantMetallique.Epaisseur);
            }
            else
            {
                produitInertieMetalliqueFrom_E_eh_D_ep = FormuleParoi.GetProduitInertieFrom_E_eh_I(
                    ModuleYoungBeton,
                    assistantMetallique.EspacementPieux,
                    assistantMetallique.Inertie);
            }

            Data result = new Data("EI", EnumDataType.ProduitInertie, true);

            if (!DataHelper.IsNullOrVoid(produitInertieEntrePieuxBeton)
                && !DataHelper.IsNullOrVoid(produitInertieMetalliqueFrom_E_eh_D_ep)
                && !DataHelper.IsNullOrVoid(produitInertieProfileMetallique))
            {
                // The result is concrete EI minus steel geometry at concrete E plus steel EI. For
                // example, 100 − 10 + 50 = 140. If any of the three terms is void, the result is
                // returned with no value.
                result.Value = produitInertieEntrePieuxBeton.Value - produitInertieMetalliqueFrom_E_eh_D_ep.Value + produitInertieProfileMetallique.Value;
            }

            return result;
        }

        #endregion Methods
    }
}
