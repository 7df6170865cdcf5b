/*
 * Holds three section assistants and, according to SelectedAssistantSectionEcran3D, applies one of
 * them to a Section3D. The two wall assistants run their own integrity check before writing. The
 * palplanche case instead derives anisotropic values directly from that assistant's EI and EA. The
 * constructor creates all three assistants so that CopyFrom can copy into them.
 */
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Assistants.Paroi;
using MessagePack.Resolvers;
using KReaBusinessLibraryV6.DonneesInitiales;
using System.Xml.Schema;

namespace KReaBusinessLibraryV6.Assistants.Ecran3D
{
    public class AssistantSectionEcran3D : Assistant
    {
        public EnumSelectedAssistantSectionEcran3D SelectedAssistantSectionEcran3D { get; set; }
        public AssistantParoiMouleeIsotrope AssistantParoiMouleeIsotrope { get; set; }
        public AssistantParoiMouleeAnisotrope AssistantParoiMouleeAnisotrope { get; set; }
        public AssistantParoiRideauPalplanche AssistantPalplanche { get; set; }

        public AssistantSectionEcran3D()
        {
			AssistantParoiMouleeIsotrope = new AssistantParoiMouleeIsotrope();
			AssistantParoiMouleeAnisotrope = new AssistantParoiMouleeAnisotrope();
			AssistantPalplanche = new AssistantParoiRideauPalplanche();
        }

        public void CopyFrom(AssistantSectionEcran3D source)
        {
            SelectedAssistantSectionEcran3D = source.SelectedAssistantSectionEcran3D;
            // A null sub-assistant in the source is skipped, leaving this instance's copy as it
            // was.
            if (source.AssistantParoiMouleeIsotrope != null)
            {
                AssistantParoiMouleeIsotrope.CopyFrom(source.AssistantParoiMouleeIsotrope);
            }
            if (source.AssistantParoiMouleeAnisotrope != null)
            {
                AssistantParoiMouleeAnisotrope.CopyFrom(source.AssistantParoiMouleeAnisotrope);
            }
            if (source.AssistantPalplanche != null)
            {
                AssistantPalplanche.CopyFrom(source.AssistantPalplanche);
            }
        }

        public override bool CheckIntegrity()
        {
            // Always reports success; no checks are made at this level.
            return (true);
        }

        public void ApplyOnSection(Section3D section)
        {
            // Any enum value not listed below leaves the section untouched.
            switch (SelectedAssistantSectionEcran3D)
            {
                case EnumSelectedAssistantSectionEcran3D.ParoiMouleeIsotrope:
                    AssistantParoiMouleeIsotrope.ApplyOnSection(section);
                    break;

                case EnumSelectedAssistantSectionEcran3D.ParoiMouleeAnisotrope:
                    AssistantParoiMouleeAnisotrope.ApplyOnSection(section);
                    break;

                case EnumSelectedAssistantSectionEcran3D.Palplanche: // Ecran continu anisotrope
                    // Vertical values are taken as is, horizontal ones divided by 1000 and shear
                    // ones by 2000; for example, EI = 100 and EA = 2000 give EIv 100, EIh 0.1, EAv
                    // 2000, EAh 2, GAvh 1 and GIvh 0.05.
                    section.EIv.Value = this.AssistantPalplanche.EI.Value;
                    section.EIh.Value = this.AssistantPalplanche.EI.Value / 1000;
                    section.EAv.Value = this.AssistantPalplanche.EA.Value;
                    section.EAh.Value = this.AssistantPalplanche.EA.Value / 1000;
					section.GAvh.Value = this.AssistantPalplanche.EA.Value / 2000;
					section.GIvh.Value = this.AssistantPalplanche.EI.Value / 2000;

                    section.PoidsSurfacique.Value = this.AssistantPalplanche.PoidsSurfacique.Value;
                    // Vvh is reset to zero, as in the anisotropic wall case.
                    section.Vvh.Value = 0;
                    break;
            }
        }
    }
}
