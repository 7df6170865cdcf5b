/*
 * Computes the isotropic bending stiffness, axial stiffness and surface weight of a wall from
 * ModuleYoung (E) and EpaisseurEcran (e), then writes them onto a Section3D. Each derived property
 * returns a new Data whose value is set only when its inputs are neither null nor void.
 * ApplyOnSection depends on CheckIntegrity, which clears ErrorMessages and reinitialises and
 * format-checks both inputs. The write goes ahead only when HasError is false.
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
    public class AssistantParoiMouleeIsotrope : Assistant
    {
        public EnumCaracteristiquesEcranPieuxBeton ValeurModuleYoungPredefini { get; set; }
        public Data ModuleYoung { get; set; }
        public Data EpaisseurEcran { get; set; }

        public AssistantParoiMouleeIsotrope()
        {
            ValeurModuleYoungPredefini = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            InitDataMembers();
        }
        /// <summary>
        /// Shared by the constructor and CheckIntegrity; GetInitializedData receives the current
        /// member with its label and type, and its result replaces the property.
        /// </summary>
        private void InitDataMembers()
        {
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, false);
            EpaisseurEcran = DataHelper.GetInitializedData(EpaisseurEcran, "e", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Rigidité de l'écran.
        /// EI = E*e³/12
        /// </summary>
        [XmlIgnore]
        public Data EI
        {
            get
            {
                Data data = new Data("ProduitEI", EnumDataType.ProduitInertie, true);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Example: E = 30000 and e = 0.5 give 30000 × 0.125 / 12 = 312.5.
                    data.Value = ModuleYoung.Value * Math.Pow(EpaisseurEcran.Value, 3) / 12;
                }
                return data;
            }
        }

        /// <summary>
        /// Raideur verticale de l'écran.
        /// EA = E*e
        /// </summary>
        [XmlIgnore]
        public Data EA
        {
            get
            {
                Data data = new Data("ProduitEA", EnumDataType.Raideur, false);
                if (!DataHelper.IsNullOrVoid(ModuleYoung) && !DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Example: E = 30000 and e = 0.5 give 15000.
                    data.Value = ModuleYoung.Value * EpaisseurEcran.Value;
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
                if (!DataHelper.IsNullOrVoid(EpaisseurEcran))
                {
                    // Depends on thickness only; e = 0.5 gives 12.5.
                    data.Value = 25 * EpaisseurEcran.Value;
                }
                return data;
            }
        }

        /// <summary>
        /// Copies values into the Data objects already held rather than swapping references.
        /// </summary>
        public void CopyFrom(AssistantParoiMouleeIsotrope source)
        {
            ValeurModuleYoungPredefini = source.ValeurModuleYoungPredefini;
            ModuleYoung.CopyFrom(source.ModuleYoung);
            EpaisseurEcran.CopyFrom(source.EpaisseurEcran);
        }

        private void CheckDataFormat(Data data)
        {
            // A non-void checked result is copied back into the same instance; problems are
            // recorded in ErrorMessages.
            Data checkedData = DataHelper.CheckDataFormat(data, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(checkedData))
            {
                data.CopyFrom(checkedData);
            }
        }

        public override bool CheckIntegrity()
        {
            // Cleared first so HasError covers only this run.
            ErrorMessages.Clear();

            InitDataMembers();

            CheckDataFormat(ModuleYoung);
            CheckDataFormat(EpaisseurEcran);

            return (!HasError);
        }

        public void ApplyOnSection(Section3D section)
        {
            // A null section or a failed check leaves the section unchanged.
            if (section != null && CheckIntegrity())
            {
                section.EI.Value  = this.EI.Value;
                section.EA.Value  = this.EA.Value;
                section.PoidsSurfacique.Value = this.PoidsSurfacique.Value;
                // The Poisson coefficient is set to zero whatever it held.
                section.CoeffPoisson.Value = 0;
            }
        }
    }
}
