/*
 * Describes the facing of a composite wall by its screen characteristic, Young's modulus E and
 * thickness e. The product of inertia between piles is not stored: it is derived from E and e
 * through FormuleParoi each time it is read. CopyFrom copies values into the Data instances the
 * constructor created.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoiCompoParement
    {
        #region Proprietes

        public EnumCaracteristiquesEcranPieuxBeton CaracteristiquesEcran { get; set; }
        public Data ModuleYoung { get; set; }
        public Data Epaisseur { get; set; }
        /// <summary>
        /// XmlIgnore keeps this derived value out of serialization, so it is always rebuilt from
        /// ModuleYoung and Epaisseur and can never disagree with them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data ProduitInertieEntrePieux
        {
            get
            {
                return FormuleParoi.GetProduitInertieFrom_E_e(ModuleYoung, Epaisseur);
            }
        }

        #endregion Proprietes

        #region Constructors

        public AssistantParoiCompoParement()
        {
            CaracteristiquesEcran = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            ModuleYoung = new Data("E", EnumDataType.Rigidite, false);
            Epaisseur = new Data("e", EnumDataType.PetiteDistance, false);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Data.CopyFrom writes into the existing ModuleYoung and Epaisseur objects, which depends
        /// on the constructor having created them.
        /// </summary>
        public void CopyFrom(AssistantParoiCompoParement source)
        {
            CaracteristiquesEcran = source.CaracteristiquesEcran;
            ModuleYoung.CopyFrom(source.ModuleYoung);
            Epaisseur.CopyFrom(source.Epaisseur);
        }

        #endregion Methods
    }
}
