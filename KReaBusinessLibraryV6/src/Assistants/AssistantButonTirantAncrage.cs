using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Shared base for struts, ties and anchors; it computes stiffness and prestress per metre of
    /// wall.
    /// </summary>
    public abstract class AssistantButonTirantAncrage : Assistant
    {
        /// <summary>
        /// Module de Young du butons
        /// </summary>
        public Data ModuleYoung
        {
            get;
            set;
        }

        /// <summary>
        /// Aire de la section du butons
        /// </summary>
        public Data AireSection
        {
            get;
            set;
        }

        /// <summary>
        /// Longueur utile ou encastrée du butons.
        /// </summary>
        public Data LongueurUtile
        {
            get;
            set;
        }

        /// <summary>
        /// Espacement entre deux butons rapportés à la longueur des butons.
        /// </summary>
        public Data EspacementPieux
        {
            get;
            set;
        }

        /// <summary>
        /// Raideur des butons : K = (Module de Young * Aire de la section) / (Longeur utile * Espacement entre deux butons).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data Raideur
        {
            get
            {
                Data data = new Data("K", EnumDataType.Raideur);
                // K stays void unless all four inputs are set and both divisors are non-zero.
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(LongueurUtile) && !DataHelper.IsNullOrVoid(EspacementPieux) && !DataHelper.IsNullOrVoid(AireSection) && LongueurUtile.Value != 0.0 && EspacementPieux.Value != 0.0)
                {
                    double rigiditeAxiale = ModuleYoung.Value * AireSection.Value;
                    // For example, E = 2.1e8, S = 0.01, Lu = 10 and eh = 3 give K = 2.1e6/30 =
                    // 70000.
                    data.Value = rigiditeAxiale / (LongueurUtile.Value * EspacementPieux.Value);
                }

                return data;
            }
        }

        /// <summary>
        /// Diamètre de la section des butons.
        /// </summary>
        public Data DiametreSection
        {
            get;
            set;
        }

        /// <summary>
        /// Précontrainte appliquée sur les butons.
        /// </summary>
        public Data Precontrainte
        {
            get;
            set;
        }

        /// <summary>
        /// Précontrainte calculée sur les butons
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data PrecontrainteCalculee
        {
            get
            {
                Data data = new Data("P", EnumDataType.Effort);
                if (!DataHelper.IsNullOrVoid(Precontrainte) && !DataHelper.IsNullOrVoid(EspacementPieux) && EspacementPieux.Value != 0.0)
                {
                    // P/eh gives the prestress per metre of wall; for example, P = 300 and eh = 3
                    // give 100.
                    data.Value = Precontrainte.Value / EspacementPieux.Value;
                }

                return data;
            }
        }

        /// <summary>
        /// Constructeur d'un assistant.
        /// </summary>
        protected AssistantButonTirantAncrage()
        {
            InitUnitData();
        }

        /// <summary>
        /// Initialisation des unités.
        /// </summary>
        protected void InitUnitData()
        {
            // The conversion runs before GetInitializedData, and only while the type is still
            // PetiteAire; the factor 1E-06 turns a small-area value into the Aire unit, for
            // example 100 becomes 1E-4. Calling this again on an area already stored as Aire does
            // not rescale it.
            if (AireSection != null && !AireSection.IsVoid && AireSection.DataTypeName == EnumDataType.PetiteAire)
            {
                AireSection.Value *= 1E-06;
            }

            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, isVoid: false);
            AireSection = DataHelper.GetInitializedData(AireSection, "S", EnumDataType.Aire, isVoid: false);
            LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote, isVoid: false);
            EspacementPieux = DataHelper.GetInitializedData(EspacementPieux, "eh", EnumDataType.DistanceCote, isVoid: false);
            DiametreSection = DataHelper.GetInitializedData(DiametreSection, "d", EnumDataType.PetiteDistance, isVoid: false);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, isVoid: false);
        }

        /// <summary>
        /// Méthode de copie des attributs d'un assistant dans un autre.
        /// </summary>
        /// <param name="source">Source de copy.</param>
        public void CopyFrom(AssistantButonTirantAncrage source)
        {
            // This copies the values into existing instances, so InitUnitData must already have
            // created every field; Raideur and PrecontrainteCalculee are recomputed on read.
            ModuleYoung.CopyFrom(source.ModuleYoung);
            AireSection.CopyFrom(source.AireSection);
            LongueurUtile.CopyFrom(source.LongueurUtile);
            EspacementPieux.CopyFrom(source.EspacementPieux);
            DiametreSection.CopyFrom(source.DiametreSection);
            ErrorMessages.CopyFrom(source.ErrorMessages);
            Precontrainte.CopyFrom(source.Precontrainte);
        }

        /// <summary>
        /// Methodes de mise à jours du LineToPrintWizards
        /// </summary>
        protected void UpdateLineToPrintWizard(LineToPrintWizardAncrage line)
        {
            // Only E, S, Lu, eh and K are printed; the prestress and d are not included.
            line.E = new Data(ModuleYoung);
            line.S = new Data(AireSection);
            line.Lu = new Data(LongueurUtile);
            line.Eh = new Data(EspacementPieux);
            line.K = new Data(Raideur);
        }
    }
}
