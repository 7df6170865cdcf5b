/*
 * Gathers the inputs for a composite retaining wall made of piles of one of three kinds, plus an
 * optional facing between them. It validates those inputs and turns them into a bending stiffness
 * and a print line. The selected kind decides which sub-assistant is read: circular solid piles,
 * steel profiles, or mixed piles, which read both the steel-profile and the mixed-pile
 * sub-assistants. CheckIntegrity validates the fields of that kind and then the facing, writing
 * each checked value back into its field. ProduitInertieMoyenEcran and GetLineToPrintWizard then
 * read the same fields, so they need the sub-assistants of the selected kind to be non-null.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoiComposite : Assistant
    {
        #region ParoiComposite
        /// <summary>
        /// Starts on circular solid piles, so only that sub-assistant and the facing are created.
        /// The steel-profile and mixed-pile sub-assistants stay null until they are set from
        /// outside or by CopyFrom, so selecting either of those kinds requires setting them first.
        /// </summary>
        public AssistantParoiComposite()
        {
            this.TypeAssistantParoiCompositeSelectionne = EnumTypeAssistantParoiComposite.PieuxCirculaireSectionPleine;
            this.AssistantParoiCompoPieuxCircSectionPleine = new AssistantParoiCompoPieuxCircSectionPleine();
            this.AssistantParoiCompoProfileMetallique = null;
            this.AssistantParoiCompoPieuxMixtes = null;
            this.AssistantParoiCompoParement = new AssistantParoiCompoParement();
            // The facing's modulus, thickness and EI between piles are flagged as not mandatory.
            // When the facing EI is void, ProduitInertieMoyenEcran uses the pile EI alone.
            this.AssistantParoiCompoParement.Epaisseur.IsMandatoryField = false;
            this.AssistantParoiCompoParement.ModuleYoung.IsMandatoryField = false;
            this.AssistantParoiCompoParement.ProduitInertieEntrePieux.IsMandatoryField = false;
        }

        /// <summary>
        /// Selects which sub-assistant CheckIntegrity, ProduitInertieMoyenEcran and
        /// GetLineToPrintWizard read.
        /// </summary>
        public enum EnumTypeAssistantParoiComposite
        {
            PieuxCirculaireSectionPleine,
            ProfilesMetalliques,
            PieuxMixtes
        }

        public EnumTypeAssistantParoiComposite TypeAssistantParoiCompositeSelectionne { get; set; }
        public AssistantParoiCompoPieuxCircSectionPleine AssistantParoiCompoPieuxCircSectionPleine { get; set; }
        public AssistantParoiCompoProfileMetallique AssistantParoiCompoProfileMetallique { get; set; }
        public AssistantParoiCompoPieuxMixtes AssistantParoiCompoPieuxMixtes { get; set; }
        public AssistantParoiCompoParement AssistantParoiCompoParement { get; set; }
        #endregion

        /// <summary>
        /// Deep-copies the source: each non-null sub-assistant is rebuilt as a fresh instance
        /// filled by its own CopyFrom, and each null one is set to null here as well. Afterwards
        /// the two objects share no sub-assistant instance.
        /// </summary>
        public void CopyFrom(AssistantParoiComposite source)
        {
            this.TypeAssistantParoiCompositeSelectionne = source.TypeAssistantParoiCompositeSelectionne;
            if (source.AssistantParoiCompoPieuxCircSectionPleine != null)
            {
                this.AssistantParoiCompoPieuxCircSectionPleine = new AssistantParoiCompoPieuxCircSectionPleine();
                this.AssistantParoiCompoPieuxCircSectionPleine.CopyFrom(source.AssistantParoiCompoPieuxCircSectionPleine);
            }
            else
            {
                this.AssistantParoiCompoPieuxCircSectionPleine = null;
            }
            if (source.AssistantParoiCompoProfileMetallique != null)
            {
                this.AssistantParoiCompoProfileMetallique = new AssistantParoiCompoProfileMetallique();
                this.AssistantParoiCompoProfileMetallique.CopyFrom(source.AssistantParoiCompoProfileMetallique);
            }
            else
            {
                this.AssistantParoiCompoProfileMetallique = null;
            }
            if (source.AssistantParoiCompoPieuxMixtes != null)
            {
                this.AssistantParoiCompoPieuxMixtes = new AssistantParoiCompoPieuxMixtes();
                this.AssistantParoiCompoPieuxMixtes.CopyFrom(source.AssistantParoiCompoPieuxMixtes);
            }
            else
            {
                this.AssistantParoiCompoPieuxMixtes = null;
            }
            if (source.AssistantParoiCompoParement != null)
            {
                this.AssistantParoiCompoParement = new AssistantParoiCompoParement();
                this.AssistantParoiCompoParement.CopyFrom(source.AssistantParoiCompoParement);
            }
            else
            {
                this.AssistantParoiCompoParement = null;
            }
        }

        #region CheckIntegrity
        /// <summary>
        /// Clears earlier messages, then validates the fields of the selected kind. Each field goes
        /// through DataHelper.CheckDataFormat, which reports into ErrorMessages, and any non-void
        /// result is copied back into the field so later reads see the checked value. The facing is
        /// checked for every kind, and the method returns true only when HasError is false after
        /// all checks.
        /// </summary>
        public override bool CheckIntegrity()
        {
            this.ErrorMessages.Clear();
            Data data1, data2;

            if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.PieuxCirculaireSectionPleine)
            {
                Data data3 = DataHelper.CheckDataFormat(this.AssistantParoiCompoPieuxCircSectionPleine.ModuleYoung, this.ErrorMessages);
                Data data4 = DataHelper.CheckDataFormat(this.AssistantParoiCompoPieuxCircSectionPleine.EspacementPieux, this.ErrorMessages);
                Data data5 = DataHelper.CheckDataFormat(this.AssistantParoiCompoPieuxCircSectionPleine.DiametrePieux, this.ErrorMessages);

                if (!DataHelper.IsNullOrVoid(data3))
                {
                    this.AssistantParoiCompoPieuxCircSectionPleine.ModuleYoung.CopyFrom(data3);
                }
                if (!DataHelper.IsNullOrVoid(data4))
                {
                    this.AssistantParoiCompoPieuxCircSectionPleine.EspacementPieux.CopyFrom(data4);
                }
                if (!DataHelper.IsNullOrVoid(data5))
                {
                    this.AssistantParoiCompoPieuxCircSectionPleine.DiametrePieux.CopyFrom(data5);
                }
            }
            else if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.ProfilesMetalliques)
            {
                this.CheckIntegrityProfileMetallique();
            }
            else if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.PieuxMixtes)
            {
                // Mixed piles reuse the steel-profile checks because their EI and their print line
                // also read the profile sub-assistant; the concrete modulus and diameter are then
                // checked on top.
                this.CheckIntegrityProfileMetallique();

                var module = DataHelper.CheckDataFormat(this.AssistantParoiCompoPieuxMixtes.ModuleYoungBeton, this.ErrorMessages);
                var diametre = DataHelper.CheckDataFormat(this.AssistantParoiCompoPieuxMixtes.DiametreBeton, this.ErrorMessages);

                if (!DataHelper.IsNullOrVoid(module)) { this.AssistantParoiCompoPieuxMixtes.ModuleYoungBeton.CopyFrom(module); }
                if (!DataHelper.IsNullOrVoid(diametre)) { this.AssistantParoiCompoPieuxMixtes.DiametreBeton.CopyFrom(diametre); }
            }

            // Runs for every kind after the kind-specific checks, so facing errors are added to
            // the same list.
            data1 = DataHelper.CheckDataFormat(this.AssistantParoiCompoParement.ModuleYoung, this.ErrorMessages);
            data2 = DataHelper.CheckDataFormat(this.AssistantParoiCompoParement.Epaisseur, this.ErrorMessages);
            if (!DataHelper.IsNullOrVoid(data1))
            {
                this.AssistantParoiCompoParement.ModuleYoung.CopyFrom(data1);
            }
            if (!DataHelper.IsNullOrVoid(data2))
            {
                this.AssistantParoiCompoParement.Epaisseur.CopyFrom(data2);
            }
            return !this.HasError;
        }
        #endregion

        #region GetModuleYoungFromCaracteristiquesEcranPieuxBeton
        /// <summary>
        /// Permet d'aller chercher le module d'young d'une	caracteristique d'écran sachant qu'on met l'acier aussi
        /// </summary>
        public static Data GetModuleYoungFromCaracteristiquesEcranPieuxBeton(EnumCaracteristiquesEcranPieuxBeton caracteristique)
        {
            // Returns a new Data named E of type Rigidite. Each number equals the GPa in its
            // member's name times 1e6, e.g. 10 GPa gives 1e7 and 210 GPa gives 2.1e8. A member
            // without a case, such as Personnalise, leaves Value as the Data constructor set it.
            var data = new Data("E", EnumDataType.Rigidite, false);
            switch (caracteristique)
            {
                case EnumCaracteristiquesEcranPieuxBeton.BetonALongTerme10GPa: data.Value = 1e7; break;
                case EnumCaracteristiquesEcranPieuxBeton.BetonACourtTerme20GPa: data.Value = 2e7; break;
                case EnumCaracteristiquesEcranPieuxBeton.BetonInstantane30GPa: data.Value = 3e7; break;
                case EnumCaracteristiquesEcranPieuxBeton.Acier210GPa: data.Value = 2.1e8; break;
            }
            return data;
        }
        #endregion 

        #region ProduitInertieMoyenEcran
        /// <summary>
        /// Permet de représenter le ProduitInertie moyen de l'ébran soit pieux + parement (s'il existe)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Data ProduitInertieMoyenEcran
        {
            // Computed afresh on each read and excluded from XML serialisation, so it is never
            // stored with the assistant.
            get
            {
                // The pile EI comes from the selected sub-assistant; for mixed piles the concrete
                // sub-assistant is asked for it and is given the steel-profile sub-assistant.
                var dataProduitInertiePieux = new Data("EI1", EnumDataType.ProduitInertie, true);
                switch (this.TypeAssistantParoiCompositeSelectionne)
                {
                    case EnumTypeAssistantParoiComposite.PieuxCirculaireSectionPleine: dataProduitInertiePieux.CopyFrom(this.AssistantParoiCompoPieuxCircSectionPleine.ProduitInertie); break;
                    case EnumTypeAssistantParoiComposite.ProfilesMetalliques: dataProduitInertiePieux.CopyFrom(this.AssistantParoiCompoProfileMetallique.ProduitInertie); break;
                    case EnumTypeAssistantParoiComposite.PieuxMixtes: dataProduitInertiePieux.CopyFrom(this.AssistantParoiCompoPieuxMixtes.GetProduitInertieBeton(this.AssistantParoiCompoProfileMetallique)); break;
                }
                var dataProduitInertieParement = this.AssistantParoiCompoParement.ProduitInertieEntrePieux;
                var resu = new Data("EI", EnumDataType.ProduitInertie, true);
                // The facing EI is added only when the pile EI is set. For example, piles 50000
                // with facing 2000 give 52000, and piles 50000 with a void facing give 50000. A
                // void pile EI leaves the result as constructed, whatever the facing holds.
                if (!DataHelper.IsNullOrVoid(dataProduitInertiePieux))
                {
                    if (!DataHelper.IsNullOrVoid(dataProduitInertieParement))
                    {
                        resu.Value = dataProduitInertiePieux.Value + dataProduitInertieParement.Value;
                    }
                    else
                    {
                        resu.Value = dataProduitInertiePieux.Value;
                    }
                }
                return resu;
            }
        }
        #endregion 

        #region GetLineToPrintWizard
        public LineToPrintWizardEcran GetLineToPrintWizard()
        {
            // Stays null when the selected kind matches none of the branches, in which case EI is
            // skipped and null is returned.
            LineToPrintWizardEcran res = null;
            if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.PieuxCirculaireSectionPleine)
            {
                // For the two single-material kinds the sub-assistant builds its own line, and
                // only the facing modulus and thickness are added here.
                var item = this.AssistantParoiCompoPieuxCircSectionPleine.GetLineToPrintWizard();
                item.E2 = new Data(this.AssistantParoiCompoParement.ModuleYoung);
                item.Ep2 = new Data(this.AssistantParoiCompoParement.Epaisseur);
                res = item;
            }
            else if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.ProfilesMetalliques)
            {
                var item = this.AssistantParoiCompoProfileMetallique.GetLineToPrintWizard();
                item.E2 = new Data(this.AssistantParoiCompoParement.ModuleYoung);
                item.Ep2 = new Data(this.AssistantParoiCompoParement.Epaisseur);
                res = item;
            }
            else if (this.TypeAssistantParoiCompositeSelectionne == EnumTypeAssistantParoiComposite.PieuxMixtes)
            {
                // Mixed piles have no builder of their own, so the line is filled here from the
                // steel-profile fields (E1, Eh1, D1, Ep1, I1), the concrete fields (E12, D2) and
                // the facing (E2, Ep2). A missing profile type gives an empty profile name.
                LineToPrintWizardParoiCompositePieuxMixte item = new LineToPrintWizardParoiCompositePieuxMixte();
                item.Profile = this.AssistantParoiCompoProfileMetallique.TypeProfile != null ? this.AssistantParoiCompoProfileMetallique.TypeProfile.Nom : string.Empty;
                item.E1 = new Data(this.AssistantParoiCompoProfileMetallique.ModuleYoung);
                item.Eh1 = new Data(this.AssistantParoiCompoProfileMetallique.EspacementPieux);
                item.D1 = new Data(this.AssistantParoiCompoProfileMetallique.DiametrePieux);
                item.Ep1 = new Data(this.AssistantParoiCompoProfileMetallique.Epaisseur);
                item.I1 = new Data(this.AssistantParoiCompoProfileMetallique.Inertie);
                item.E12 = new Data(this.AssistantParoiCompoPieuxMixtes.ModuleYoungBeton);
                item.D2 = new Data(this.AssistantParoiCompoPieuxMixtes.DiametreBeton);
                item.E2 = new Data(this.AssistantParoiCompoParement.ModuleYoung);
                item.Ep2 = new Data(this.AssistantParoiCompoParement.Epaisseur);
                res = item;
            }
            if (res != null)
            {
                // EI is the pile-plus-facing stiffness from ProduitInertieMoyenEcran, set last for
                // every kind that produced a line.
                res.EI = new Data(this.ProduitInertieMoyenEcran);
            }
            return res;
        }
        #endregion 

        #region CheckIntegrityProfileMetallique
        /// <summary>
        /// Modulus and spacing are always checked; hollow circular profiles are then checked on their
        /// dimensions, and every other profile on its given inertia, because only those fields feed
        /// its EI.
        /// </summary>
        void CheckIntegrityProfileMetallique()
        {
            // Uses the same check-then-write-back pattern as CheckIntegrity and reads the profile
            // sub-assistant directly, so that sub-assistant must be set.
            Data moduleYoung = DataHelper.CheckDataFormat(this.AssistantParoiCompoProfileMetallique.ModuleYoung, this.ErrorMessages);
            Data espPieux = DataHelper.CheckDataFormat(this.AssistantParoiCompoProfileMetallique.EspacementPieux, this.ErrorMessages);
            if (!DataHelper.IsNullOrVoid(moduleYoung))
            {
                this.AssistantParoiCompoProfileMetallique.ModuleYoung.CopyFrom(moduleYoung);
            }
            if (!DataHelper.IsNullOrVoid(espPieux))
            {
                this.AssistantParoiCompoProfileMetallique.EspacementPieux.CopyFrom(espPieux);
            }
            if (this.AssistantParoiCompoProfileMetallique.MainTypeProfile == AssistantParoiCompoProfileMetallique.EnumMainTypeProfile.ProfileCirculaireEtCreux)
            {
                var dataDiametrePieux = DataHelper.CheckDataFormat(this.AssistantParoiCompoProfileMetallique.DiametrePieux, this.ErrorMessages);
                var dataEp = DataHelper.CheckDataFormat(this.AssistantParoiCompoProfileMetallique.Epaisseur, this.ErrorMessages);
                if (!DataHelper.IsNullOrVoid(dataDiametrePieux))
                {
                    this.AssistantParoiCompoProfileMetallique.DiametrePieux.CopyFrom(dataDiametrePieux);
                }
                if (!DataHelper.IsNullOrVoid(dataEp))
                {
                    this.AssistantParoiCompoProfileMetallique.Epaisseur.CopyFrom(dataEp);
                }
            }
            else
            {
                var inertie = DataHelper.CheckDataFormat(this.AssistantParoiCompoProfileMetallique.Inertie, this.ErrorMessages);
                if (!DataHelper.IsNullOrVoid(inertie))
                {
                    this.AssistantParoiCompoProfileMetallique.Inertie.CopyFrom(inertie);
                }
            }
        }
        #endregion

    }
}
