/*
 * Derives anisotropic stiffness values for a continuous wall from ModuleYoung (E) and
 * EpaisseurEcran (e), then writes them onto a Section3D. The two inputs are held as Data objects.
 * Every derived property builds a fresh Data on each read and sets its value only when the inputs
 * it needs are neither null nor void. ApplyOnSection first runs CheckIntegrity, which
 * reinitialises and format-checks both inputs and records problems in ErrorMessages. The section
 * is written only when no error remains.
 */
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Assistants.Paroi;
using MessagePack.Resolvers;
using KReaBusinessLibraryV6.DonneesInitiales;
using System.Xml.Schema;

namespace KReaBusinessLibraryV6.Assistants.Ecran3D
{
    public class AssistantParoiMouleeAnisotrope : Assistant
    {
        /// <summary>
        /// Preset choice for the modulus, started at Personnalise by the constructor; this class
        /// only stores and copies it and never reads it in a calculation.
        /// </summary>
        public EnumCaracteristiquesEcranPieuxBeton ValeurModuleYoungPredefini { get; set; }
        public Data ModuleYoung { get; set; }
        public Data EpaisseurEcran { get; set; }

        public AssistantParoiMouleeAnisotrope()
        {
            ValeurModuleYoungPredefini = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            InitDataMembers();
        }
        /// <summary>
        /// Used by the constructor and again by CheckIntegrity; each member is passed back into
        /// GetInitializedData with its label and data type, and the result replaces the property.
        /// </summary>
        private void InitDataMembers()
        {
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, false);
            EpaisseurEcran = DataHelper.GetInitializedData(EpaisseurEcran, "e", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Inertie Vertical. 
        /// EIv = E*e³/12
        /// </summary>
        [XmlIgnore]
        public Data EIv
        {
            get
            {
                Data data = new Data("EIv", EnumDataType.ProduitInertie, true);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Example: E = 30000 and e = 0.8 give 30000 × 0.512 / 12 = 1280.
                    data.Value = ModuleYoung.Value * Math.Pow(EpaisseurEcran.Value,3) / 12;
                }
                return data;
            }
        }

        /// <summary>
        /// Inertie Horizontal.
        /// EIh = E*e³/12
        /// </summary>
        [XmlIgnore]
        public Data EIh
        {
            get
            {
                Data data = new Data("EIh", EnumDataType.ProduitInertie, true);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Same formula as EIv, so for a given E and e the vertical and horizontal
                    // values are equal.
                    data.Value = ModuleYoung.Value * Math.Pow(EpaisseurEcran.Value, 3) / 12;
                }
                return data;
            }
        }

        /// <summary>
        /// Raideur Verticale.
        /// EAv = E*e
        /// </summary>
        [XmlIgnore]
        public Data EAv
        {
            get
            {
                Data data = new Data("EAv", EnumDataType.Raideur, false);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Example: E = 30000 and e = 0.8 give 24000.
                    data.Value = ModuleYoung.Value * EpaisseurEcran.Value;
                }
                return data;
            }
        }

        /// <summary>
        /// Raideur Horizontale.
        /// EAh = E*e
        /// </summary>
        [XmlIgnore]
        public Data EAh
        {
            get
            {
                Data data = new Data("EAh", EnumDataType.Raideur, false);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Same formula as EAv, so both axial stiffnesses are equal for given inputs.
                    data.Value = ModuleYoung.Value * EpaisseurEcran.Value;
                }
                return data;
            }
        }

		/// <summary>
		/// Raideur GA verticale horizontale.
		/// GAvh = E*e/2(1+v) avec v=0 on generalise ici a E*e/2000
		/// </summary>
		[XmlIgnore]
		public Data GAvh
		{
			get
			{
				Data data = new Data("GAvh", EnumDataType.Raideur, false);
				if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
				{
					// The divisor is 2000 as written; with E = 30000 and e = 0.8 this yields 24000
					// / 2000 = 12.
					data.Value = ModuleYoung.Value * EpaisseurEcran.Value/2000;
				}
				return data;
			}
		}

		/// <summary>
		/// Rigidite GI verticale horizontale.
		/// GIvh = E* e^3/2*(1+v) = E*e^3/24000.
		/// </summary>
		[XmlIgnore]
		public Data GIvh
		{
			get
			{
				Data data = new Data("GIvh", EnumDataType.ProduitInertie, true);
				if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
				{
					// With E = 30000 and e = 0.8: 30000 × 0.512 / 24000 = 0.64.
					data.Value = ModuleYoung.Value * Math.Pow(EpaisseurEcran.Value, 3) / 24000;
				}
				return data;
			}
		}
		
		/// <summary>
		/// Poids surfacique.
		/// PoidsSurfacique = 25*e
		/// </summary>
		[XmlIgnore]
		public Data PoidsSurfacique
		{
			get
			{
				Data data = new Data("PoidsSurfacique", EnumDataType.Pression, false);
				// Only the thickness is needed, so this value is set even when ModuleYoung is null
				// or void; e = 0.8 gives 20.
				if (!DataHelper.IsNullOrVoid(EpaisseurEcran))
				{
					data.Value = 25 * EpaisseurEcran.Value;
				}
				return data;
			}
		}

        /// <summary>
        /// Copies into the Data objects already held here rather than reassigning the properties,
        /// so existing references to ModuleYoung and EpaisseurEcran stay attached.
        /// </summary>
        public void CopyFrom(AssistantParoiMouleeAnisotrope source)
        {
            ValeurModuleYoungPredefini = source.ValeurModuleYoungPredefini;
            ModuleYoung.CopyFrom(source.ModuleYoung);
            EpaisseurEcran.CopyFrom(source.EpaisseurEcran);
        }

        private void CheckDataFormat(Data data)
        {
            // Errors found go into ErrorMessages; a non-void checked result is copied back into
            // the same Data instance, otherwise the data is left as it was.
            Data checkedData = DataHelper.CheckDataFormat(data, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(checkedData))
            {
                data.CopyFrom(checkedData);
            }
        }

        public override bool CheckIntegrity()
        {
            // Cleared first so HasError reflects only the checks made in this run.
            ErrorMessages.Clear();

            // Runs before the format checks so they work on the members as GetInitializedData
            // returns them.
            InitDataMembers();

            CheckDataFormat(ModuleYoung);
            CheckDataFormat(EpaisseurEcran);

            return (!HasError);
        }

        public void ApplyOnSection(Section3D section)
        {
            // If section is null or any check fails, the section is left untouched.
            if (section != null && CheckIntegrity())
            {
                // Each getter is evaluated again here, building a new Data from the current
                // inputs.
                section.EIv.Value   = this.EIv.Value;
                section.EIh.Value   = this.EIh.Value;
                section.EAv.Value   = this.EAv.Value;
                section.EAh.Value   = this.EAh.Value;
                section.GAvh.Value  = this.GAvh.Value;
                section.GIvh.Value  = this.GIvh.Value;
                section.PoidsSurfacique.Value = this.PoidsSurfacique.Value;
                // Vvh is forced to zero whatever it held before.
                section.Vvh.Value   = 0;
            }
        }
    }
}
