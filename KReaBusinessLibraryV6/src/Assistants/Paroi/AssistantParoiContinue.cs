/*
 * Holds the inputs of a continuous wall, either plane or a cylindrical enclosure. From them it
 * derives a bending stiffness EI, a cylinder stiffness Rc and, with the deviation option, a list
 * of sub-sections whose thickness varies with depth. Every numeric input is a Data object set by
 * InitDataMembers, which both the constructor and CheckIntegrity call, so the other members read
 * these fields without null checks. CheckIntegrity also switches deviation off on plane walls;
 * CalculSousSectionsDeviation runs CheckIntegrity first and builds lines only when no error
 * remains.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Printing;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

using System.Xml;
using System.Xml.Schema;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Valeur par défaut de l'écran continu
    /// </summary>
    public class AssistantParoiContinue : Assistant
    {
        #region AssistantParoiContinue
        /// <summary>
        /// Starts as a plane wall with a customised modulus, and fills every Data field before any
        /// other member can read it.
        /// </summary>
        public AssistantParoiContinue()
        {
            ValeurModuleYoungPredefini = EnumCaracteristiquesEcranPieuxBeton.Personnalise;
            IsEnceinteCylindrique = false;
            InitDataMembers();
        }
        /// <summary>
        /// Predéfini le module d'Young
        /// </summary>
        public EnumCaracteristiquesEcranPieuxBeton ValeurModuleYoungPredefini { get; set; }

        /// <summary>
        /// Enceinte cylindrique
        /// </summary>
        public bool IsEnceinteCylindrique { get; set; }

        #region DataMembers
        /// <summary>
        /// Module d'Young E
        /// </summary>
        public Data ModuleYoung { get; set; }

        /// <summary>
        /// Epaisseur e
        /// </summary>
        public Data EpaisseurEcran { get; set; }

        /// <summary>
        /// Raypn t
        /// </summary>
        public Data RayonEnceinteCylindrique { get; set; }
        #endregion

        #region Deviation
        /// <summary>
        /// Activation de l'option de déviation
        /// </summary>
        public bool OptionDeviation { get; set; }

        /// <summary>
        /// Z0
        /// </summary>
        [XmlElement("z0")]
        public Data Z0 { get; set; }

        /// <summary>
        /// Zt
        /// </summary>
        [XmlElement("ztoit")]
        public Data Ztoit { get; set; }

        /// <summary>
        /// Zb
        /// </summary>
        [XmlElement("zbase")]
        public Data Zbase { get; set; }

        /// <summary>
        /// D
        /// </summary>
        [XmlElement("d")]
        public Data D { get; set; }

        /// <summary>
        /// NSect
        /// </summary>
        [XmlElement("nSect")]
        public Data NSect { get; set; }

        /// <summary>
        /// W
        /// </summary>
        [XmlElement("w")]
        public Data W { get; set; }
        #endregion

        #endregion

        #region Egal
        /// <summary>
        /// Copie depuis une source
        /// </summary>
        public void CopyFrom(AssistantParoiContinue source)
        {
            // Modulus, thickness and radius are copied with Data.CopyFrom, while the six deviation
            // fields take only their Value, so their names, types and flags stay those set by
            // InitDataMembers.
            this.ValeurModuleYoungPredefini = source.ValeurModuleYoungPredefini;
            this.ModuleYoung.CopyFrom(source.ModuleYoung);
            this.EpaisseurEcran.CopyFrom(source.EpaisseurEcran);
            this.RayonEnceinteCylindrique.CopyFrom(source.RayonEnceinteCylindrique);
            this.IsEnceinteCylindrique = source.IsEnceinteCylindrique;
            this.OptionDeviation = source.OptionDeviation;
            this.Z0.Value = source.Z0.Value;
            this.Ztoit.Value = source.Ztoit.Value;
            this.Zbase.Value = source.Zbase.Value;
            this.D.Value = source.D.Value;
            this.NSect.Value = source.NSect.Value;
            this.W.Value = source.W.Value;
        }

        #endregion

        #region CheckIntegrity
        /// <summary>
        /// Validates one field and, when the checked result is not void, writes it into the same
        /// Data object, so references held elsewhere see the update.
        /// </summary>
        private void CheckDataFormat(Data data)
        {
            Data dataRes = DataHelper.CheckDataFormat(data, this.ErrorMessages);
            if (!DataHelper.IsNullOrVoid(dataRes))
            {
                data.CopyFrom(dataRes);
            }
        }

        /// <summary>
        /// Vérification des diverses données de l'interface
        /// </summary>
        public override bool CheckIntegrity()
        {
            this.ErrorMessages.Clear();
            this.InitDataMembers();//Ce code est là pour palier a un assistant chargé avec l'ancien format, on disposerait de tous les champs
            this.CheckDataFormat(ModuleYoung);
            if (this.IsEnceinteCylindrique)
            {
                this.CheckDataFormat(this.RayonEnceinteCylindrique);
            }
            this.CheckDataFormat(this.EpaisseurEcran);

            // Deviation is kept only for a cylindrical enclosure. For a plane wall the flag is
            // reset here, a change that stays on the object, so CalculSousSectionsDeviation then
            // returns no lines.
            if (!this.IsEnceinteCylindrique) { this.OptionDeviation = false; }
            if (this.OptionDeviation)
            {
                this.CheckDataFormat(Z0);
                this.CheckDataFormat(Ztoit);
                this.CheckDataFormat(Zbase);
                this.CheckDataFormat(D);
                // d is a percentage and must lie between 0 and 100. nSect may not exceed 100, and
                // the section loop also needs it above 0.
                if (D.Value < 0.0) { AddError(D, "CommonErrors.InfZero"); }
                if (D.Value > 100.0) { AddError(D, "AssistantParoiContinue.dSupCent"); }
                this.CheckDataFormat(NSect);
                if (NSect.Value > 100.0) { AddError(NSect, "AssistantParoiContinue.nSectSupCent"); }
                this.CheckDataFormat(W);
            }
            return !this.HasError;
        }
        #endregion

        #region DataMembers
        /// <summary>
        /// Produit d'inertie EI
        /// </summary>
        [XmlIgnore]
        public Data ProduitInertie
        {
            get
            {
                // E·e³/12 for a solid wall of thickness e; for example, E = 3e7 and e = 0.5 give
                // 3e7 × 0.125 / 12 = 312500. If either input is void, the value is left as
                // constructed.
                var dataProduitInertie = new Data("EI", EnumDataType.ProduitInertie, true);
                if ((!DataHelper.IsNullOrVoid(ModuleYoung)) &&
                    (!DataHelper.IsNullOrVoid(EpaisseurEcran)))
                {
                    dataProduitInertie.Value = ModuleYoung.Value * Math.Pow(EpaisseurEcran.Value, 3) / 12.0;
                }
                return dataProduitInertie;
            }
        }

        /// <summary>
        /// Rigidité cylindrique Rc
        /// </summary>
        [XmlIgnore]
        public Data RigiditeCylindrique
        {
            get
            {
                // Rc = E·e/R²; for example, E = 3e7, e = 0.5 and R = 10 give 1.5e7 / 100 = 150000.
                // A radius of zero or below gives 0 instead of dividing by zero. A void radius, or
                // a void E or e with a positive radius, leaves the value as constructed.
                var item = new Data("Rc", EnumDataType.RigiditeCylindrique, false);
                if (!DataHelper.IsNullOrVoid(RayonEnceinteCylindrique))
                {
                    if (RayonEnceinteCylindrique.Value > 0)
                    {
                        if ((!DataHelper.IsNullOrVoid(ModuleYoung)) && (!DataHelper.IsNullOrVoid(EpaisseurEcran)))
                        {
                            item.Value = ModuleYoung.Value * EpaisseurEcran.Value / Math.Pow(RayonEnceinteCylindrique.Value, 2);
                        }
                    }
                    else
                    {
                        item.Value = 0.0;
                    }
                }
                return item;
            }
        }
        #endregion

        #region InitDataMembers
        void InitDataMembers()
        {
            // Each field is passed through DataHelper.GetInitializedData with its symbol, data
            // type and flag, and the returned object replaces it.
            this.ModuleYoung = DataHelper.GetInitializedData(this.ModuleYoung, "E", EnumDataType.Rigidite, false);
            this.EpaisseurEcran = DataHelper.GetInitializedData(this.EpaisseurEcran, "e", EnumDataType.DistanceCote, false);
            this.RayonEnceinteCylindrique = DataHelper.GetInitializedData(this.RayonEnceinteCylindrique, "t", EnumDataType.DistanceCote, false);
            this.Z0 = DataHelper.GetInitializedData(this.Z0, "z0", EnumDataType.DistanceCote, false);
            this.Ztoit = DataHelper.GetInitializedData(this.Ztoit, "ztoit", EnumDataType.DistanceCote, false);
            this.Zbase = DataHelper.GetInitializedData(this.Zbase, "zbase", EnumDataType.DistanceCote, false);
            this.D = DataHelper.GetInitializedData(this.D, "d", EnumDataType.Pourcentage, false);
            this.NSect = DataHelper.GetInitializedData(this.NSect, "nSect", EnumDataType.Entier, false);
            this.W = DataHelper.GetInitializedData(this.W, "w", EnumDataType.PoidsSurfacique, true);
        }
        #endregion  

        #region LineToPrintWizard
        public LineToPrintWizardParoiContinue GetLineToPrintWizard()
        {
            return new LineToPrintWizardParoiContinue()
            {
                E = new Data(this.ModuleYoung),
                R = new Data(this.RayonEnceinteCylindrique),
                Ep = new Data(this.EpaisseurEcran),
                EI = new Data(this.ProduitInertie),
                Rc = new Data(this.RigiditeCylindrique)
            };
        }
        #endregion

        #region CalculSousSectionsDeviation
        /// <summary>
        /// Cette methode retourne les sous sections de calcul pour la deviation
        /// </summary>
        public List<AssistantDeviationResultLine> CalculSousSectionsDeviation(EnumTypeProjetCotesProfondeurs typeProf)
        {
            List<AssistantDeviationResultLine> resu = new List<AssistantDeviationResultLine>();
            // CheckIntegrity clears and refills ErrorMessages and may switch OptionDeviation off,
            // so the conditions below reflect the state after that call.
            this.CheckIntegrity();//Force le controle si jamais il ne l'a pas fait auparavant
            if (!this.HasError && this.OptionDeviation && NSect.Value > 0)
            {
                // coef is 1 for elevations and -1 for depths, so dh is positive when the top lies
                // above the base in either convention. A dh of zero yields no lines.
                int coef = typeProf == EnumTypeProjetCotesProfondeurs.Cote ? 1 : -1;
                double dh = coef * (Ztoit.Value - Zbase.Value);
                if (dh != 0.0)
                {
                    for (int i = 0; i < NSect.Value; i++)
                    {
                        var item = new AssistantDeviationResultLine();
                        item.ISect.Value = i + 1;
                        // Sections are contiguous: each top is the previous base, and each base
                        // lies i+1 steps of dh/NSect from the top. For example, with elevations,
                        // Ztoit 0, Zbase -10 and NSect 2, dh is 10. Section 1 then spans 0 to -5
                        // and section 2 spans -5 to -10, each with H 5.
                        item.Zt.Value = i == 0 ? this.Ztoit.Value : resu[i - 1].Zb.Value;
                        item.Zb.Value = Ztoit.Value - coef * (item.ISect.Value * dh / NSect.Value);
                        item.H.Value = coef * (item.Zt.Value - item.Zb.Value);
                        item.R.Value = RayonEnceinteCylindrique.Value;
                        // Thickness falls linearly with the distance of the section mid-height
                        // below Z0, since the bracket equals Z0 minus (Zt+Zb)/2. Continuing the
                        // example with e 0.8, d 1 and Z0 0, section 1 (mid -2.5) gives 0.8 − 0.02
                        // × 2.5 = 0.75. Section 2 (mid -7.5) gives 0.65.
                        item.T.Value = EpaisseurEcran.Value - 2 * D.Value / 100.0 * coef * (this.Z0.Value - item.Zt.Value + 0.5 * (item.Zt.Value - item.Zb.Value));
                        // The full-thickness Rc is scaled by T/e, so section 1 above gets 0.75/0.8
                        // of it.
                        item.Rc.Value = RigiditeCylindrique.Value * item.T.Value / this.EpaisseurEcran.Value;
                        item.W.Value = this.W.Value;
                        resu.Add(item);
                    }
                }
            }
            return resu;
        }
        #endregion
    }
}
