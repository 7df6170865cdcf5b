/*
 * Describes one section of a 3D wall: its base level, isotropic stiffnesses (EA, EI, Poisson
 * ratio), anisotropic ones (vertical and horizontal EA and EI, shear terms, vvh), thermal
 * expansion coefficients, surface weight and an optional AssistantSectionEcran3D. Drawing code
 * reads BaseSection as the bottom and EI as the plotted value. CheckIntegrity checks only the
 * stiffness set chosen by the anisotropie flag, plus the matching thermal coefficients when the
 * active project turns 3D thermal effects on.
 */
using KReaBusinessLibraryV6.Assistants.Ecran3D;
using KReaBusinessLibraryV6.Assistants.Paroi;
using KReaBusinessLibraryV6.ConvertibleData;
using System;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// cette classe designe une section 3D d'un ecran.
    /// </summary>
    public class Section3D : IDrawableSection
    {
        public Data BaseSection { get; set; }
        public Data EA { get; set; }
        public Data EI { get; set; }
        public Data CoeffPoisson { get; set; }
        public Data CoefficientDilatationThermiqueLineiqueIsotrope { get; set; }
        public Data EAv { get; set; }
        public Data EAh { get; set; }
        public Data EIv { get; set; }
        public Data EIh { get; set; }
        public Data GAvh { get; set; }
        public Data GIvh { get; set; }
        public Data Vvh { get; set; }
        public Data PoidsSurfacique { get; set; }
        public Data CoefficientDilatationThermiqueHorizontal { get; set; }
        public Data CoefficientDilatationThermiqueVertical { get; set; }

        public AssistantSectionEcran3D AssistantSectionEcran3D { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Data BottomForDrawing { get => BaseSection; }

        [System.Xml.Serialization.XmlIgnore]
        public Data ValueForDrawing { get => EI; }

        public Section3D()
        {
            InitData();
        }

        /// <summary>
        /// Rejects null, creates fresh Data through InitData, then copies every value into them.
        /// The AssistantSectionEcran3D is rebuilt only when the source has one and stays null
        /// otherwise.
        /// </summary>
        public Section3D(Section3D section3D)
        {
            if (section3D == null)
            {
                throw new ArgumentNullException(nameof(section3D));
            }

            InitData();

            BaseSection.CopyFrom(section3D.BaseSection);
            EA.CopyFrom(section3D.EA);
            EI.CopyFrom(section3D.EI);
            CoeffPoisson.CopyFrom(section3D.CoeffPoisson);
            CoefficientDilatationThermiqueLineiqueIsotrope.CopyFrom(section3D.CoefficientDilatationThermiqueLineiqueIsotrope);
            EAv.CopyFrom(section3D.EAv);
            EAh.CopyFrom(section3D.EAh);
            EIv.CopyFrom(section3D.EIv);
            EIh.CopyFrom(section3D.EIh);
            GAvh.CopyFrom(section3D.GAvh);
            GIvh.CopyFrom(section3D.GIvh);
            Vvh.CopyFrom(section3D.Vvh);
            CoefficientDilatationThermiqueHorizontal.CopyFrom(section3D.CoefficientDilatationThermiqueHorizontal);
            CoefficientDilatationThermiqueVertical.CopyFrom(section3D.CoefficientDilatationThermiqueVertical);
            PoidsSurfacique.CopyFrom(section3D.PoidsSurfacique);

            if (section3D.AssistantSectionEcran3D != null)
            {
                AssistantSectionEcran3D = new AssistantSectionEcran3D();
                AssistantSectionEcran3D.CopyFrom(section3D.AssistantSectionEcran3D);
            }
        }

        void InitData()
        {
            // Defaults set here: 0.2 for both Poisson ratios and 1e-05 for each thermal
            // coefficient. Several Data get names that differ from their property (zBase,
            // ProduitEA, ProduitEI, vvh).
            BaseSection = BaseSection.GetInitializedData("zBase", EnumDataType.DistanceCote);
            EA = EA.GetInitializedData("ProduitEA", EnumDataType.Raideur);
            EI = EI.GetInitializedData("ProduitEI", EnumDataType.ProduitInertie, isPerUnit: true);
            CoeffPoisson = CoeffPoisson.GetInitializedData(nameof(CoeffPoisson), 0.2, EnumDataType.SansUnite);
            CoefficientDilatationThermiqueLineiqueIsotrope = CoefficientDilatationThermiqueLineiqueIsotrope.GetInitializedData(nameof(CoefficientDilatationThermiqueLineiqueIsotrope), 1e-05, EnumDataType.ParVariationTemperature);
            EAv = EAv.GetInitializedData(nameof(EAv), EnumDataType.Raideur);
            EAh = EAh.GetInitializedData(nameof(EAh), EnumDataType.Raideur);
            EIv = EIv.GetInitializedData(nameof(EIv), EnumDataType.ProduitInertie, isPerUnit: true);
            EIh = EIh.GetInitializedData(nameof(EIh), EnumDataType.ProduitInertie, isPerUnit: true);
            GAvh = GAvh.GetInitializedData(nameof(GAvh), EnumDataType.Raideur);
            GIvh = GIvh.GetInitializedData(nameof(GIvh), EnumDataType.ProduitInertie, isPerUnit: true);
            Vvh = Vvh.GetInitializedData("vvh", 0.2, EnumDataType.SansUnite);
            CoefficientDilatationThermiqueHorizontal = CoefficientDilatationThermiqueHorizontal.GetInitializedData(nameof(CoefficientDilatationThermiqueHorizontal), 1e-05, EnumDataType.ParVariationTemperature);
            CoefficientDilatationThermiqueVertical = CoefficientDilatationThermiqueVertical.GetInitializedData(nameof(CoefficientDilatationThermiqueVertical), 1e-05, EnumDataType.ParVariationTemperature);
            PoidsSurfacique = PoidsSurfacique.GetInitializedData(nameof(PoidsSurfacique), EnumDataType.Pression);
        }

        /// <summary>
        /// Runs every applicable check instead of stopping at the first failure, so each invalid
        /// field collects its own messages. coteTete is the head level that the base must not
        /// exceed.
        /// </summary>
        public bool CheckIntegrity(bool anisotropie, Data coteTete)
        {
            var isValid = true;
            isValid &= BaseSection.DataBasicCheckIntegrity();
            if (anisotropie)
            {
                isValid &= EAv.DataBasicCheckIntegrity();
                isValid &= EAh.DataBasicCheckIntegrity();
                isValid &= EIv.DataBasicCheckIntegrity();
                isValid &= EIh.DataBasicCheckIntegrity();
                isValid &= GAvh.DataBasicCheckIntegrity();
                isValid &= GIvh.DataBasicCheckIntegrity();
                isValid &= Vvh.DataBasicCheckIntegrity();
            }
            else
            {
                isValid &= EA.DataBasicCheckIntegrity();
                isValid &= CoeffPoisson.DataBasicCheckIntegrity();
                isValid &= EI.DataBasicCheckIntegrity();
            }

            // Raw values are compared: a base of 3 under a head of 2 fails, while equal values
            // pass.
            if(BaseSection.Value > coteTete.Value)
            {
                isValid = false;
                BaseSection.ErrorMessages.Add("Structure.BaseSectionSuperieureCoteTete");
            }

            // Without an active project or options, thermal effects count as off and no thermal
            // coefficient is checked.
            var options = Project.ActiveProject?.ProjectOptions;
            var thermal = options?.UseThermalEffects3D ?? false;

            if (thermal)
            {
                if (anisotropie)
                {
                    isValid &= CoefficientDilatationThermiqueHorizontal.DataBasicCheckIntegrity();
                    isValid &= CoefficientDilatationThermiqueVertical.DataBasicCheckIntegrity();
                }
                else
                {
                    isValid &= CoefficientDilatationThermiqueLineiqueIsotrope.DataBasicCheckIntegrity();
                }
            }
            // Surface weight is checked in both stiffness modes.
            isValid &= PoidsSurfacique.DataBasicCheckIntegrity();

            return isValid;
        }
    }
}
