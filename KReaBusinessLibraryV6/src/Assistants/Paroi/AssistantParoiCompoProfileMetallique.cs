/*
 * Describes the steel profile of a composite or mixed wall: the profile kind, an optional
 * SteelSection, modulus E, spacing eh, inertia I, diameter d and thickness e. ProduitInertie picks
 * the FormuleParoi overload based on MainTypeProfile, and AssistantParoiCompoPieuxMixtes reuses
 * both that property and the same branch rule. CopyFrom deep-copies the section, and
 * GetLineToPrintWizard copies all inputs into a print line.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoiCompoProfileMetallique
    {
        #region Classess

        /// <summary>
        /// Only ProfileCirculaireEtCreux is tested in the shown code, so ProfilePArticulier and
        /// ProfileBase both take the inertia path.
        /// </summary>
        public enum EnumMainTypeProfile
        {
            ProfileCirculaireEtCreux,
            ProfilePArticulier,
            ProfileBase,
        }

        #endregion Classes

        #region Proprietes

        public EnumMainTypeProfile MainTypeProfile { get; set; }
        public SteelSection TypeProfile { get; set; }
        public Data ModuleYoung { get; set; }
        public Data EspacementPieux { get; set; }
        public Data Inertie { get; set; }
        public Data DiametrePieux { get; set; }
        public Data Epaisseur { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public Data ProduitInertie
        {
            get
            {
                // A circular hollow profile uses its diameter and thickness, while any other kind
                // uses the stored inertia I. So which inputs matter depends on MainTypeProfile.
                if (MainTypeProfile == EnumMainTypeProfile.ProfileCirculaireEtCreux)
                {
                    return FormuleParoi.GetProduitInertieFrom_E_eh_D_ep(ModuleYoung, EspacementPieux, DiametrePieux, Epaisseur);
                }
                else
                {
                    return FormuleParoi.GetProduitInertieFrom_E_eh_I(ModuleYoung, EspacementPieux, Inertie);
                }
            }
        }

        #endregion Proprietes

        #region Constructors

        /// <summary>
        /// The kind defaults to circular and hollow with no SteelSection selected, so
        /// ProduitInertie first reads E, eh, d and e.
        /// </summary>
        public AssistantParoiCompoProfileMetallique()
        {
            MainTypeProfile = EnumMainTypeProfile.ProfileCirculaireEtCreux;
            TypeProfile = null;
            ModuleYoung = new Data("E", EnumDataType.Rigidite, false);
            EspacementPieux= new Data("eh", EnumDataType.DistanceCote, false);
            Inertie = new Data("I", EnumDataType.Inertie, false);
            DiametrePieux = new Data("d", EnumDataType.PetiteDistance, false);
            Epaisseur= new Data("e", EnumDataType.PetiteDistance, false);
        }

        #endregion Constructors

        #region Methods

        public void CopyFrom(AssistantParoiCompoProfileMetallique source)
        {
            MainTypeProfile = source.MainTypeProfile;
            // A non-null section is rebuilt as a new SteelSection and filled by CopyFrom, so the
            // two assistants never share one.
            if (source.TypeProfile == null)
            {
                TypeProfile = null;
            }
            else
            {
                TypeProfile = new SteelSection();
                TypeProfile.CopyFrom(source.TypeProfile);
            }
            ModuleYoung.CopyFrom(source.ModuleYoung);
            EspacementPieux.CopyFrom(source.EspacementPieux);
            Inertie.CopyFrom(source.Inertie);
            DiametrePieux.CopyFrom(source.DiametrePieux);
            Epaisseur.CopyFrom(source.Epaisseur);
        }

        /// <summary>
        /// When no SteelSection is selected, the null-conditional operator leaves Profile null
        /// instead of throwing. Each Data is passed to the Data constructor, giving the print line
        /// its own objects.
        /// </summary>
        public LineToPrintWizardParoiCompositeProfileMetallique GetLineToPrintWizard()
        {
            LineToPrintWizardParoiCompositeProfileMetallique result = new LineToPrintWizardParoiCompositeProfileMetallique()
            {
                Profile = TypeProfile?.Nom,
                E1 = new Data(ModuleYoung),
                Eh1 = new Data(EspacementPieux),
                D1 = new Data(DiametrePieux),
                Ep1 = new Data(Epaisseur),
                I1 = new Data(Inertie),
            };

            return result;
        }

        #endregion Methods
    }
}
