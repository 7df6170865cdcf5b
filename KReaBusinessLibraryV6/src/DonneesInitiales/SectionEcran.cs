/*
 * Holds one section of a screen: a level (CoteSection), the values ProduitInertieSection,
 * RigiditeCylindriqueSection, RayonSection and PoidsSurfaciqueSection, and an AssistantParoi. Each
 * Check method parses one value through DataHelper.CheckDataFormat, copies the parsed result back,
 * and on a format failure clears the input and returns false; CheckIntegrity chains them all.
 * CompareSectionsByCote orders sections by level under the project's level convention, and
 * Transpose shifts only the level. The drawing properties hand the level and ProduitInertieSection
 * to drawing code.
 */
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class SectionEcran : ISectionEcran, ITransposable, IDrawableSection
    {
        public int Numero { get; set; }
        public Data CoteSection { get; set; }
        public Data ProduitInertieSection { get; set; }
        public Data RigiditeCylindriqueSection { get; set; }
        public Data RayonSection { get; set; }
        public Data PoidsSurfaciqueSection { get; set; }
        public AssistantParoi AssistantParoi { get; set; }

        [XmlIgnore]
        public Data BottomForDrawing
        {
            get { return CoteSection; }
        }

        [XmlIgnore]
        public Data ValueForDrawing
        {
            get { return ProduitInertieSection; }
        }

        /// <summary>
        /// The two value assignments must follow InitDataMembers, because they dereference the Data
        /// objects that it creates; a section built this way starts with RigiditeCylindriqueSection
        /// 0 and RayonSection 1.
        /// </summary>
        public SectionEcran()
        {
            Numero = -1;
            AssistantParoi = new AssistantParoi();

            InitDataMembers();

            this.RigiditeCylindriqueSection.Value = 0;
            this.RayonSection.Value = 1;
        }

        private void InitDataMembers()
        {
            // In the default constructor each current value is still null when passed in;
            // RayonSection shares the DistanceCote data type with the level.
            this.CoteSection = DataHelper.GetInitializedData(this.CoteSection, "z", EnumDataType.DistanceCote, false);
            this.ProduitInertieSection = DataHelper.GetInitializedData(this.ProduitInertieSection, "EI", EnumDataType.ProduitInertie, true);
            this.RigiditeCylindriqueSection = DataHelper.GetInitializedData(this.RigiditeCylindriqueSection, "Rc", EnumDataType.RigiditeCylindrique, false);
            this.PoidsSurfaciqueSection = DataHelper.GetInitializedData(this.PoidsSurfaciqueSection, "W", EnumDataType.PoidsSurfacique, true);
            this.RayonSection = DataHelper.GetInitializedData(this.RayonSection, "rS", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Only the level is shifted by refValue; the other values are left unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            this.CoteSection.Transpose(refValue);
        }

        /// <summary>
        /// Builds a new Data for each value and a fresh AssistantParoi filled by CopyFrom, so the
        /// new section does not share these objects with sec.
        /// </summary>
        public SectionEcran(SectionEcran sec)
        {
            this.Numero = sec.Numero;

            this.CoteSection = new Data(sec.CoteSection);
            this.ProduitInertieSection = new Data(sec.ProduitInertieSection);
            this.RigiditeCylindriqueSection = new Data(sec.RigiditeCylindriqueSection);
            this.PoidsSurfaciqueSection = new Data(sec.PoidsSurfaciqueSection);
            this.RayonSection = new Data(sec.RayonSection);

            this.AssistantParoi = new AssistantParoi();
            this.AssistantParoi.CopyFrom(sec.AssistantParoi);
        }

        /// <summary>
        /// Comparaison des sections par cote (pour Tri)
        /// </summary>
        /// <returns>0 Si sections équivalentes 1 Si section 1 plus basse que section 2 -1 si section 1 plus haute que section 2</returns>
        public static int CompareSectionsByCote(Project project, SectionEcran section1, SectionEcran section2)
        {
            if (section1 == null && section2 == null)
            {
                return 0;
            }
            if (section1 == null || section2 == null)
            {
                // Null toujours après
                return (section1 != null ? -1 : 1);
            }

            if (DataHelper.IsNullOrVoid(section1.CoteSection) && DataHelper.IsNullOrVoid(section2.CoteSection))
            {
                return 0;
            }
            if (DataHelper.IsNullOrVoid(section1.CoteSection) || DataHelper.IsNullOrVoid(section2.CoteSection))
            {
                // Cote null toujours après
                return (!DataHelper.IsNullOrVoid(section1.CoteSection) ? -1 : 1);
            }

            // If both sections hold the very same Data object, they are equal without asking
            // SoilHelper.
            if (ReferenceEquals(section1.CoteSection, section2.CoteSection))
            {
                return 0;
            }
            // A section that is above the other sorts first, so the list runs from top to
            // bottom; equal levels return 0, which keeps the comparison symmetric for
            // ties.
            if (!SoilHelper.Point1EstEnDessousDePoint2(section1.CoteSection, section2.CoteSection, project.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                // Example: if section1 is not below section2 and section2 is below section1, this
                // returns -1 and section1 sorts first; if neither is below the other, it returns
                // 0.
                return SoilHelper.Point1EstEnDessousDePoint2(section2.CoteSection, section1.CoteSection, project.ProjectOptions.TypeProjetCotesProfondeurs) ? -1 : 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first failing check, so later values are not
        /// normalized and get no error messages; the level is checked first.
        /// </summary>
        public bool CheckIntegrity(Project project)
        {
            return CheckCoteSection(project) && CheckProduitInertie() && CheckRayon() && CheckPoidsSurfacique() && this.CheckRigiditeCylindrique();
        }

        /// <summary>
        /// No range is enforced here: any well-formed value, including zero or a negative one,
        /// passes.
        /// </summary>
        public bool CheckRigiditeCylindrique()
        {
            bool result = true;

            // If the parse fails, the input text is cleared and false is returned; on success the
            // parsed result replaces the stored value.
            var dataCheck = DataHelper.CheckDataFormat(this.RigiditeCylindriqueSection);
            if (!DataHelper.IsNullOrVoid(dataCheck))
            {
                this.RigiditeCylindriqueSection.CopyFrom(dataCheck);
            }
            else
            {
                this.RigiditeCylindriqueSection.InputString = string.Empty;
                result = false;
            }

            return result;
        }

        public bool CheckRayon()
        {
            bool result = true;

            Data dataCheck = DataHelper.CheckDataFormat(RayonSection);
            if (!DataHelper.IsNullOrVoid(dataCheck))
            {
                // The parsed value is stored before the range tests, so a negative radius is kept
                // even though the check fails.
                this.RayonSection.CopyFrom(dataCheck);

                // A radius of 0 is silently replaced by 1 and still passes. For example, an input
                // of 0 yields Value 1 and true, while -2 adds the RayonInfZero key and returns
                // false.
                if (dataCheck.Value == 0)
                {
                    this.RayonSection.Value = 1;
                }
                if (dataCheck.Value < 0)
                {
                    RayonSection.ErrorMessages.Add("DefinitionEcranForm.RayonInfZero");
                    result = false;
                }
            }
            else
            {
                this.RayonSection.InputString = string.Empty;
                result = false;
            }

            return result;
        }

        public bool CheckPoidsSurfacique()
        {
            bool result = true;

            // Like the RigiditeCylindriqueSection check, this only tests the format and puts no
            // limit on the value.
            var dataCheck = DataHelper.CheckDataFormat(PoidsSurfaciqueSection);
            if (!DataHelper.IsNullOrVoid(dataCheck))
            {
                this.PoidsSurfaciqueSection.CopyFrom(dataCheck);
            }
            else
            {
                this.PoidsSurfaciqueSection.InputString = string.Empty;
                result = false;
            }

            return result;
        }

        public bool CheckProduitInertie()
        {
            bool result = true;

            Data dataCheck = DataHelper.CheckDataFormat(ProduitInertieSection);
            if (!DataHelper.IsNullOrVoid(dataCheck))
            {
                this.ProduitInertieSection.CopyFrom(dataCheck);

                // Unlike the radius, zero is rejected here: the value must be strictly positive.
                if (dataCheck.Value <= 0)
                {
                    ProduitInertieSection.ErrorMessages.Add("DefinitionEcranForm.EiInfZero");
                    result = false;
                }
            }
            else
            {
                this.ProduitInertieSection.InputString = string.Empty;
                result = false;
            }

            return result;
        }

        public bool CheckCoteSection(Project project)
        {
            bool result = true;

            Data dataCheck = DataHelper.CheckDataFormat(CoteSection);
            if (!DataHelper.IsNullOrVoid(dataCheck))
            {
                // The parsed level is stored first, so a level that the project then rejects still
                // remains in CoteSection along with its error message.
                this.CoteSection.CopyFrom(dataCheck);

                string newMessage;
                // The project decides whether this level is acceptable and supplies the message
                // text that is added to the level's errors.
                if (!project.CheckNiveau(dataCheck, out newMessage))
                {
                    this.CoteSection.ErrorMessages.Add(newMessage);
                    result = false;
                }
            }
            else
            {
                this.CoteSection.InputString = string.Empty;
                result = false;
            }

            return result;
        }
    }
}
