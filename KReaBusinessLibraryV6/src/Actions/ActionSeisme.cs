/*
 * Models a seismic action attached to a phase: vertical and horizontal acceleration coefficients,
 * a factor named XP, optional advanced parameters and one SeismeSoilData entry per soil and wall
 * side. Update gathers the soils on the left and right of the wall into one dictionary, merging a
 * soil found on both sides into a single GaucheEtDroite entry. It then reconciles the stored list:
 * every entry is marked stale, matching entries are reused or new ones added and marked, unmarked
 * entries are deleted, and the list is sorted. CheckIntegrity normalises each input through
 * DataHelper and gathers the soil entries' errors.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionSeisme : KReaAction, IAutomaticAction
    {
        #region var
        /// <summary>
        /// Backing list for SeismeSoilsData; entries are renumbered each time the property is read.
        /// </summary>
        private List<SeismeSoilData> _seismeSoilData;
        /// <summary>
        /// Initial value of AnchorConstantStiffness, and the value CheckIntegrity writes back
        /// whenever advanced parameters are hidden.
        /// </summary>
        private const double AnchorConstantStiffnessDefaultValue = 1.5;
        private const double ReducCoefVariableLoadsDefaultValue = 0;
        #endregion
        #region prop

        public Data AccelerationVerticale { get; set; }
        public Data AccelerationHorizontale { get; set; }
        public Data FacteurLimitationButee { get; set; }

        /// <summary>Flag to define if advanced parameters are shown or not</summary>
        public bool ShowAdvancedParameters { get; set; }

        /// <summary>Flag for calculation Mode</summary>
        public SeismicCalculationMode CalculationMode { get; set; }

        public enum SeismicCalculationMode
        {
            /// <summary>Use project's water level</summary>
            DefaultMode,

            /// <summary>Without hydro dynamic pressure, option for anchor computation</summary>
            WithoutHydroDynamicPressure,

            /// <summary>Water level computed from user-defined equations</summary>
            UserDefinedWaterLevel
        }

        public Data UserDefinedZwfG1 { get; set; }
        public Data UserDefinedZwfG2 { get; set; }
        public Data UserDefinedZwfD1 { get; set; }
        public Data UserDefinedZwfD2 { get; set; }

        public Data AnchorConstantStiffness { get; set; }
        public Data ReducCoefVariableLoads { get; set; }

        /// <summary>
        /// The getter assigns NumeroSol 1..n in the current list order on every read, so numbers
        /// follow any sort or removal made since the last read.
        /// </summary>
        public List<SeismeSoilData> SeismeSoilsData
        {
            get
            {
                this.NumerotationSols();
                return this._seismeSoilData;
            }
            set => this._seismeSoilData = value;
        }

        #endregion
        #region cTor
        public ActionSeisme()
        {
            InitializeDefaultValues();
        }
        public ActionSeisme(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            InitializeDefaultValues();
        }

        /// <summary>
        /// Shared by both constructors; kv and kh are created without an explicit value, while XP
        /// starts at 1.
        /// </summary>
        private void InitializeDefaultValues()
        {
            TypeAction = EnumActions.Seisme;
            AccelerationVerticale = new Data("kv", EnumDataType.SansUnite2Decimales, false);
            AccelerationHorizontale = new Data("kh", EnumDataType.SansUnite2Decimales, false);
            FacteurLimitationButee = new Data("XP", 1, EnumDataType.SansUnite2Decimales, false);
            ShowAdvancedParameters = false;
            CalculationMode = SeismicCalculationMode.DefaultMode;

            UserDefinedZwfG1 = new Data("ZwfG1", EnumDataType.DistanceCote, false);
            UserDefinedZwfG2 = new Data("ZwfG2", EnumDataType.DistanceCote, false);
            UserDefinedZwfD1 = new Data("ZwfD1", EnumDataType.DistanceCote, false);
            UserDefinedZwfD2 = new Data("ZwfD2", EnumDataType.DistanceCote, false);

            // Goes through the property setter, so the backing field is never null after
            // construction.
            SeismeSoilsData = [];


            AnchorConstantStiffness = new Data("ccTir", AnchorConstantStiffnessDefaultValue, EnumDataType.SansUnite2Decimales, false);
            ReducCoefVariableLoads = new Data("crSurVar", ReducCoefVariableLoadsDefaultValue, EnumDataType.SansUnite2Decimales, false);
        }

        /// <summary>
        /// Recomputed on each read: outside user-defined mode the upper left level is the phase's
        /// left water table and ZwfG2/ZwfD2 are the initial wall toe level; in that mode the user
        /// inputs are returned.
        /// </summary>
        public Data ZwfG1 => !IsUserDefined ? this.ParentPhase.GetNiveauNappe(EnumCoteParoi.Gauche) : UserDefinedZwfG1;
        public Data ZwfG2 => !IsUserDefined ? ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial() : UserDefinedZwfG2;
        public Data ZwfD1 => !IsUserDefined ? ParentPhase.GetNiveauNappe(EnumCoteParoi.Droite) : UserDefinedZwfD1;
        public Data ZwfD2 => !IsUserDefined ? ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial() : UserDefinedZwfD2;
 
        /// <summary>
        /// Both conditions are required, so choosing UserDefinedWaterLevel while the advanced panel
        /// is hidden still uses the project's levels.
        /// </summary>
        public bool IsUserDefined => ShowAdvancedParameters && CalculationMode == SeismicCalculationMode.UserDefinedWaterLevel;

        #endregion
        #region methodes
        /// <summary>
        /// ErrorMessages is cleared first so repeated checks do not pile up messages. Each input
        /// follows the same step: when CheckDataFormat returns a non-void Data, it is copied into
        /// the field, replacing it with the normalised value. The result is true only when no error
        /// has been recorded.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            Data dCheck = DataHelper.CheckDataFormat(AccelerationHorizontale, ErrorMessages, GetPrintLocalization(nameof(AccelerationHorizontale)));
            if (!DataHelper.IsNullOrVoid(dCheck))
            {
                AccelerationHorizontale.CopyFrom(dCheck);
            }
            dCheck = DataHelper.CheckDataFormat(AccelerationVerticale, ErrorMessages, GetPrintLocalization(nameof(AccelerationVerticale)));
            if (!DataHelper.IsNullOrVoid(dCheck))
            {
                AccelerationVerticale.CopyFrom(dCheck);
            }
            // Teste 4 cas d'accélération nulle acceptables : kv= kh==0 ; kv,kh !=0 ; kv =0,kh !=0 ; kv !=0 ; kh=0 ; 
            if (AccelerationHorizontale.Value == 0 && AccelerationVerticale.Value == 0)
            {
                // The message goes to the action list and to both Data objects, so each input
                // field can flag it.
                string sErr = Project.Localizer["SeismePanel.KhOrKvShouldBeNotNull", LocalizedGroup.Erreurs];
                ErrorMessages.Add(sErr);

                AccelerationHorizontale.ErrorMessages.Add(sErr);
                AccelerationVerticale.ErrorMessages.Add(sErr);
            }

            // A recreated factor has no value 1, unlike the one built in the constructor.
            if (FacteurLimitationButee == null)
                FacteurLimitationButee = new Data("XP", EnumDataType.SansUnite2Decimales, false);
            Data dCheck3 = DataHelper.CheckDataFormat(FacteurLimitationButee, ErrorMessages, string.Empty);
            if (!DataHelper.IsNullOrVoid(dCheck3))
            {
                FacteurLimitationButee.CopyFrom(dCheck3);
            }

            // Check user-defined water levels when user-defined water level mode
            if (IsUserDefined)
            {

                Data dCheck5 = DataHelper.CheckDataFormat(UserDefinedZwfG1, ErrorMessages, string.Empty);
                if (!DataHelper.IsNullOrVoid(dCheck5))
                { UserDefinedZwfG1.CopyFrom(dCheck5); }

                Data dCheck6 = DataHelper.CheckDataFormat(UserDefinedZwfD1, ErrorMessages, string.Empty);
                if (!DataHelper.IsNullOrVoid(dCheck6))
                { UserDefinedZwfD1.CopyFrom(dCheck6); }

                Data dCheck7 = DataHelper.CheckDataFormat(UserDefinedZwfG2, ErrorMessages, string.Empty);
                if (!DataHelper.IsNullOrVoid(dCheck7))
                { UserDefinedZwfG2.CopyFrom(dCheck7); }

                Data dCheck8 = DataHelper.CheckDataFormat(UserDefinedZwfD2, ErrorMessages, string.Empty);
                if (!DataHelper.IsNullOrVoid(dCheck8))
                { UserDefinedZwfD2.CopyFrom(dCheck8); }
            }

            // Paramètres avancés masqués : valeurs par défaut !
            if (! ShowAdvancedParameters)
            {
                // The default is written as text in the current culture so the following format
                // check parses it back the same way; under a French culture 1.5 is written as
                // "1,5".
                AnchorConstantStiffness.InputString = AnchorConstantStiffnessDefaultValue.ToString(CultureInfo.CurrentCulture);
                ReducCoefVariableLoads.InputString = ReducCoefVariableLoadsDefaultValue.ToString(CultureInfo.CurrentCulture);
            }
            Data dCheck9 = DataHelper.CheckDataFormat(AnchorConstantStiffness, ErrorMessages, string.Empty);
            if (!DataHelper.IsNullOrVoid(dCheck9))
            { AnchorConstantStiffness.CopyFrom(dCheck9); }

            // The variable-load coefficient is checked only when ULS verifications are enabled for
            // the project.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
            {
                Data dCheck10 = DataHelper.CheckDataFormat(ReducCoefVariableLoads, ErrorMessages, string.Empty);
                if (!DataHelper.IsNullOrVoid(dCheck10))
                { ReducCoefVariableLoads.CopyFrom(dCheck10); }
            }

            // ParentAction is set before each soil check so the entry can reach this action, and
            // its errors are then merged into the action's list.
            foreach (SeismeSoilData ssd in SeismeSoilsData)
            {
                ssd.ParentAction = this;
                ssd.CheckIntegrity(this);
                ErrorMessages.AddRange(ssd.ErrorMessages);
            }

            return !HasError;
        }
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        private string GetPrintLocalization(string printKey)
        {
            // Builds a key such as "KreaPrintSynthPhas.ActionSeisme.AccelerationVerticale" from
            // the runtime type name, looked up in the Controls group.
            return Project.Localizer[string.Format("KreaPrintSynthPhas.{0}." + printKey, GetType().Name.ToString()), LocalizedGroup.Controls];
        }

        /// <summary>
        /// Produces a title line, one tab-separated line with kv, kh and XP, and a line whose value
        /// key is "KreaPrintDataGen." followed by the ShowAdvancedParameters boolean. Advanced
        /// lines follow only when that flag is set.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> list = [
                Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls],
                $"{GetPrintLocalization(nameof(AccelerationVerticale))} {AccelerationVerticale.DisplayUnitAndValue}" + "\t" +
                $"{GetPrintLocalization(nameof(AccelerationHorizontale))} {AccelerationHorizontale.DisplayUnitAndValue}" + "\t" +
                $"{GetPrintLocalization(nameof(FacteurLimitationButee))} {FacteurLimitationButee.DisplayUnitAndValue}",
                $"{GetPrintLocalization("ModeAutomatique")} {Project.Localizer[string.Format("KreaPrintDataGen.{0}", ShowAdvancedParameters), LocalizedGroup.Controls]}"
            ];
            if (ShowAdvancedParameters)
            {
                list.Add(GetPrintLocalization(nameof(AnchorConstantStiffness)) + " " + AnchorConstantStiffness.DisplayUnitAndValue);

                if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
                {
                    list.Add(GetPrintLocalization(nameof(ReducCoefVariableLoads)) + " " + ReducCoefVariableLoads.DisplayUnitAndValue);
                }
                list.Add($"{GetPrintLocalization(nameof(CalculationMode))} {CalculationMode.LocalizedString()}");
            }
            
            // Same condition as IsUserDefined, so the Zwf properties here return the user inputs.
            if (ShowAdvancedParameters && CalculationMode == SeismicCalculationMode.UserDefinedWaterLevel)
            {
                list.Add(GetPrintLocalization(nameof(ZwfG1)) + " " + ZwfG1.DisplayUnitAndValue);
                list.Add(GetPrintLocalization(nameof(ZwfG2)) + " " + ZwfG2.DisplayUnitAndValue);
                list.Add(GetPrintLocalization(nameof(ZwfD1)) + " " + ZwfD1.DisplayUnitAndValue);
                list.Add(GetPrintLocalization(nameof(ZwfD2)) + " " + ZwfD2.DisplayUnitAndValue);
            }
            return list;
        }

        /// <summary>
        /// Each soil becomes one tab-indented line of its printable fields joined by tabs; the last
        /// line gets a CRLF to separate this block from what follows. The backing field is read
        /// directly, so no renumbering happens here.
        /// </summary>
        public override List<string> GetSubStringToPrint(bool inline)
        {
            List<string> list = [];
            foreach (SeismeSoilData item in _seismeSoilData)
            {
                string ligne = item.GetStringToPrint(inline).Aggregate((string s0, string s1) => s0 + "\t" + s1);
                list.Add($"\t{ligne}");
            }
            if (list.Count > 0)
            {
                list[list.Count - 1] = list[list.Count - 1] + "\r\n";
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the soil entries from the project's current soils, then sorts them with the
        /// project-level comparison used by the action panel.
        /// </summary>
        public void Update()
        {
            Dictionary<Soil, EnumCoteParoi> newListFromBothside = GetNewListFromBothside();
            Update(newListFromBothside);
            SeismeSoilsData.Sort((SeismeSoilData a, SeismeSoilData b) => SeismeSoilData.CompareForActionPanel(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b));
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <summary>
        /// Clearing first means no existing entry survives; every entry is recreated with default
        /// content.
        /// </summary>
        public void GlobalInit()
        {
            SeismeSoilsData.Clear();
            Update();
        }

        private void NumerotationSols()
        {
            if (_seismeSoilData != null)
            {
                int numero = 1;
                foreach (SeismeSoilData item in _seismeSoilData)
                {
                    item.NumeroSol = numero;
                    numero++;
                }
            }
        }

        /// <summary>
        /// Left soils are added as Gauche. Each right soil is looked up among the keys collected so
        /// far. If none matches, it is added as Droite. If one matches but differs in IsModified,
        /// both are kept on separate sides. Otherwise the matching key is replaced by a
        /// GaucheEtDroite entry. Example: left A, B and right A (same state), C give A both sides,
        /// B left, C right.
        /// </summary>
        private Dictionary<Soil, EnumCoteParoi> GetNewListFromBothside()
        {
            List<Soil> solsGauche = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Gauche, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true, inclureRedefinitions: true, null, 0);
            List<Soil> solsDroite = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Droite, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true, inclureRedefinitions: true, null, 0);
            Dictionary<Soil, EnumCoteParoi> solsParCote = [];
            foreach (Soil solGauche in solsGauche)
            {
                solsParCote.Add(solGauche, EnumCoteParoi.Gauche);
            }
            foreach (Soil solDroite in solsDroite)
            {
                // The keys are copied into a new list on each pass, so right soils already added
                // can also match.
                Soil solInListSols = Soil.GetSolInListSols(solDroite, [.. solsParCote.Keys]);
                if (solInListSols == null)
                {
                    solsParCote.Add(solDroite, EnumCoteParoi.Droite);
                }
                else if (solInListSols.IsModified != solDroite.IsModified)
                {
                    solsParCote.Add(solDroite, EnumCoteParoi.Droite);
                }
                else
                {
                    solsParCote.Remove(solInListSols);
                    solsParCote.Add(solInListSols, EnumCoteParoi.GaucheEtDroite);
                }
            }
            return solsParCote;
        }

        /// <summary>
        /// Entries are matched by soil Identifiant. A soil on both sides keeps only its first
        /// matching entry. RemoveRange trims a local copy, so extra entries stay unmarked and are
        /// deleted by RemoveNotUpdatedSoils. A one-side soil first reuses an entry that was on both
        /// sides, moving it to the new side. It then looks for an entry on the same side, and
        /// otherwise a new entry is created.
        /// </summary>
        private void Update(Dictionary<Soil, EnumCoteParoi> newList)
        {
            SetUpdatedFromProjectSoils(isUpdated: false);
            foreach (KeyValuePair<Soil, EnumCoteParoi> newSoil in newList)
            {
                List<SeismeSoilData> seismeSoilData = GetSeismeSoilData(SeismeSoilsData, newSoil.Key);
                if (newSoil.Value == EnumCoteParoi.GaucheEtDroite)
                {
                    if (seismeSoilData.Count >= 1)
                    {
                        seismeSoilData.RemoveRange(1, seismeSoilData.Count - 1);
                        AddOrUpdateCoeffFromSoil(seismeSoilData[0], newSoil.Key, newSoil.Value);
                    }
                    else
                    {
                        AddOrUpdateCoeffFromSoil(null, newSoil.Key, newSoil.Value);
                    }
                    continue;
                }
                // Reusing the former both-sides entry keeps its data when a soil stops being
                // present on both sides.
                SeismeSoilData seismeSoilDataForCote = GetSeismeSoilDataForCote(newSoil.Key, EnumCoteParoi.GaucheEtDroite);
                if (seismeSoilDataForCote != null)
                {
                    AddOrUpdateCoeffFromSoil(seismeSoilDataForCote, newSoil.Key, newSoil.Value);
                    continue;
                }
                seismeSoilDataForCote = GetSeismeSoilDataForCote(newSoil.Key, newSoil.Value);
                AddOrUpdateCoeffFromSoil(seismeSoilDataForCote, newSoil.Key, newSoil.Value);
            }
            // Must run after the loop: only entries re-marked during it survive.
            RemoveNotUpdatedSoils();
        }

        /// <summary>
        /// A null entry means no match was found: a new one is appended to the list, then soil,
        /// side and the updated mark are set in every case.
        /// </summary>
        private void AddOrUpdateCoeffFromSoil(SeismeSoilData existingCoeff, Soil projectSoil, EnumCoteParoi coteParoi)
        {
            if (existingCoeff == null)
            {
                existingCoeff = new SeismeSoilData();
                SeismeSoilsData.Add(existingCoeff);
            }

            existingCoeff.SolModifie = projectSoil;
            existingCoeff.CoteApplication = coteParoi;
            existingCoeff.IsUpdatedFromProjectSoils = true;
        }
        private void SetUpdatedFromProjectSoils(bool isUpdated)
        {
            foreach (SeismeSoilData seismesoildata in SeismeSoilsData)
            {
                seismesoildata.IsUpdatedFromProjectSoils = isUpdated;
            }
        }

        private void RemoveNotUpdatedSoils()
        {
            // Iterating backwards keeps the indices not yet visited valid while items are removed.
            for (int index = SeismeSoilsData.Count - 1; index >= 0; index--)
            {
                if (!SeismeSoilsData[index].IsUpdatedFromProjectSoils)
                {
                    SeismeSoilsData.Remove(SeismeSoilsData[index]);
                }
            }
        }

        /// <summary>
        /// Matches on Identifiant rather than on reference, so a redefined soil object still finds
        /// its entries.
        /// </summary>
        private List<SeismeSoilData> GetSeismeSoilData(List<SeismeSoilData> listCoeff, Soil sol)
        {
            List<SeismeSoilData> list = new List<SeismeSoilData>();
            foreach (SeismeSoilData listCoeff2 in listCoeff)
            {
                if (listCoeff2.SolModifie.Identifiant == sol.Identifiant)
                {
                    list.Add(listCoeff2);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the first entry for this soil on exactly this side, or null.
        /// </summary>
        public SeismeSoilData GetSeismeSoilDataForCote(Soil sol, EnumCoteParoi coteParoi)
        {
            foreach (SeismeSoilData item in SeismeSoilsData)
            {
                if (item.SolModifie.Identifiant == sol.Identifiant && item.CoteApplication == coteParoi)
                {
                    return item;
                }
            }

            return null;
        }
        public override void Transpose(double refValue)
        {
            
        }

        #endregion
    }
}
