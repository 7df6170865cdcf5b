/*
 * Describes circular solid piles in a composite wall: modulus E, horizontal spacing eh and
 * diameter d. Three read-only properties chain together: InertieElementPrincipal gives the pile
 * inertia Ip from d, InertieEquivalente divides it by eh, and ProduitInertie multiplies that by a
 * fixed factor and E. None of them is serialized, so they always follow the stored inputs.
 * ShowWarningEspacement compares the spacing with the diameter, and GetLineToPrintWizard copies
 * the three inputs into a print line.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoiCompoPieuxCircSectionPleine
    {
        #region Proprietes

        public EnumCaracteristiquesEcranPieuxBeton CaracteristiquesPieux { get; set; }
        public Data ModuleYoung { get; set; }
        public Data EspacementPieux { get; set; }
        public Data DiametrePieux { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public Data ProduitInertie
        {
            get
            {
                // The returned EI keeps no value unless E, eh and d are all non-void.
                Data result = new Data("EI", EnumDataType.ProduitInertie, true);

                double factor = 0.00000001;

                if (!DataHelper.IsNullOrVoid(ModuleYoung)
                    && !DataHelper.IsNullOrVoid(EspacementPieux)
                    && !DataHelper.IsNullOrVoid(DiametrePieux))
                {
                    // Computed as Ie × 1e-8 × E. For example, Ie = 0.01 and E = 3 give 0.01 ×
                    // 0.00000001 × 3 = 3e-10.
                    result.Value = InertieEquivalente.Value * factor * ModuleYoung.Value;
                }

                return result;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public Data InertieElementPrincipal
        {
            get
            {
                // Without a diameter an empty "Ip" Data is returned instead of calling the
                // formula, so callers always get an object.
                if (!DataHelper.IsNullOrVoid(DiametrePieux))
                {
                    return FormuleParoi.GetInertieFrom_D(DiametrePieux);
                }
                else
                {
                    return new Data("Ip", EnumDataType.Inertie, false);
                };
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public Data InertieEquivalente
        {
            get
            {
                Data result = new Data("Ie", EnumDataType.Inertie, false);

                // The zero test on eh guards the division below. With d or eh missing, or eh equal
                // to 0, Ie is returned with no value set.
                if (!DataHelper.IsNullOrVoid(DiametrePieux)
                    && !DataHelper.IsNullOrVoid(EspacementPieux)
                    && EspacementPieux.Value != 0)
                {
                    result.Value = InertieElementPrincipal.Value / EspacementPieux.Value;
                }

                return result;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ShowWarningEspacement
        {
            get
            {
                double factor = 1.3;
                double mmToM = 0.001;
                // The diameter is converted with mmToM before the comparison. For d = 800 the
                // limit is 1.3 × 800 × 0.001 = 1.04, so eh = 1.2 raises the warning and eh = 1.0
                // does not.
                return EspacementPieux.Value > factor * DiametrePieux.Value * mmToM;
            }
        }

        public bool PieuxMemeLongueur { get; set; }

        #endregion Proprietes

        #region Constructors

        public AssistantParoiCompoPieuxCircSectionPleine()
        {
            CaracteristiquesPieux = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            ModuleYoung = new Data("E", EnumDataType.Rigidite, false);
            EspacementPieux = new Data("eh", EnumDataType.DistanceCote, false);
            DiametrePieux = new Data("d", EnumDataType.PetiteDistance, false);
            PieuxMemeLongueur = true;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Copies values into the existing Data instances and copies the two plain fields directly.
        /// </summary>
        public void CopyFrom(AssistantParoiCompoPieuxCircSectionPleine source)
        {
            CaracteristiquesPieux = source.CaracteristiquesPieux;
            ModuleYoung.CopyFrom(source.ModuleYoung);
            EspacementPieux.CopyFrom(source.EspacementPieux);
            DiametrePieux.CopyFrom(source.DiametrePieux);
            PieuxMemeLongueur = source.PieuxMemeLongueur;
        }

        /// <summary>
        /// Each Data is passed to the Data constructor, so the print line gets its own Data objects
        /// rather than this assistant's instances.
        /// </summary>
        public LineToPrintWizardParoiCompositePieuxCirculaire GetLineToPrintWizard()
        {
            LineToPrintWizardParoiCompositePieuxCirculaire result = new LineToPrintWizardParoiCompositePieuxCirculaire()
            {
                E1 = new Data(ModuleYoung),
                Eh1 = new Data(EspacementPieux),
                D1 = new Data(DiametrePieux),
            };

            return result;
        }

        #endregion Methods
    }
}
