/*
 * Holds the inputs for one anchored bar as Data values (E, S, free and sealed lengths, spacing eh,
 * prestress P, and an ultimate force or stress) and derives figures per unit of spacing from them.
 * InitDataMembers runs in the constructor, in CopyFrom and at the start of CheckIntegrity, so each
 * Data member has been passed through DataHelper.GetInitializedData before it is read.
 * CheckIntegrity validates the inputs, adding the ultimate value chosen by ModeFadm only when
 * CalculerFadm is set. GetLineToPrintWizard then collects entered and derived values for one
 * printed line.
 */
namespace KReaBusinessLibraryV6.Assistants
{
    using global::KReaBusinessLibraryV6.ConvertibleData;
    using global::KReaBusinessLibraryV6.Printing.LineToPrintWizards;

    public class AssistantTirantv2 : Assistant
    {
        /// <summary>
        /// Chooses the source of Fadm in GetEffortAdmissible and which ultimate value
        /// CheckIntegrity validates: Effort uses EffortUltimeTraction, Contrainte uses
        /// ContrainteUltimeTraction multiplied by AireSection.
        /// </summary>
        public enum EnumModeFadm
        {
            Effort, Contrainte
        }

        public Data ModuleYoung { get; set; }
        public Data AireSection { get; set; }
        public Data LongueurLibre { get; set; }
        public Data LongueurScellee { get; set; }
        public Data EntreAxe { get; set; }
        public Data Precontrainte { get; set; }
        /// <summary>
        /// Only CheckIntegrity reads this flag; GetEffortAdmissible computes its result whatever
        /// its value.
        /// </summary>
        public bool CalculerFadm;
        public EnumModeFadm ModeFadm;
        public Data EffortUltimeTraction { get; set; }
        public Data ContrainteUltimeTraction { get; set; }

        /// <summary>
        /// Each member is passed with its symbol and data type to GetInitializedData and the
        /// returned Data is stored back.
        /// </summary>
        private void InitDataMembers()
        {
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, false);
            AireSection = DataHelper.GetInitializedData(AireSection, "S", EnumDataType.Aire, false);
            LongueurLibre = DataHelper.GetInitializedData(LongueurLibre, "Ll", EnumDataType.DistanceCote, false);
            LongueurScellee = DataHelper.GetInitializedData(LongueurScellee, "Ls", EnumDataType.DistanceCote, false);
            EntreAxe = DataHelper.GetInitializedData(EntreAxe, "eh", EnumDataType.DistanceCote, false);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, false);
            EffortUltimeTraction = DataHelper.GetInitializedData(EffortUltimeTraction, "Fadm", EnumDataType.Effort, false);
            ContrainteUltimeTraction = DataHelper.GetInitializedData(ContrainteUltimeTraction, "sigAdm", EnumDataType.Pression, false);
        }

        /// <summary>
        /// Lu = Ll + Ls / 2, with the division done first; for example Ll = 10 and Ls = 6 give Lu =
        /// 13.
        /// </summary>
        public Data GetLongueurUtile()
        {
            return new Data("Lu", EnumDataType.DistanceCote, false)
            {
                Value = LongueurLibre.Value + LongueurScellee.Value / 2
            };
        }

        public Data GetLongueurScellee()
        {
            return new Data(LongueurScellee);
        }

        /// <summary>
        /// K = E·S / (Lu·eh); for example E = 200000, S = 0.002, Lu = 13 and eh = 2 give 400 / 26 ≈
        /// 15.38. If Lu or eh is zero the division is skipped and K keeps the value the new Data
        /// starts with.
        /// </summary>
        public Data GetRaideur()
        {
            var raideur = new Data("K", EnumDataType.Raideur, true);
            var denominateur = GetLongueurUtile().Value * EntreAxe.Value;
            if(denominateur != 0) raideur.Value = (ModuleYoung.Value * AireSection.Value) / denominateur;

            return raideur;
        }

        /// <summary>
        /// Divides the entered prestress by the spacing eh, so P = 100 with eh = 2 gives 50; with
        /// eh = 0 the result keeps its initial value.
        /// </summary>
        public Data GetPrecontrainte()
        {
            var precontrainte = new Data("P", EnumDataType.Effort, true);
            var denominateur = EntreAxe.Value;
            if(denominateur != 0) precontrainte.Value = Precontrainte.Value / denominateur;
            return precontrainte;
        }

        /// <summary>
        /// Spreads the admissible force over the spacing; in Contrainte mode sigAdm = 500, S =
        /// 0.002 and eh = 2 give 500 × 0.002 / 2 = 0.5. A zero spacing leaves the initial value.
        /// </summary>
        public Data GetEffortAdmissible()
        {
            var fAdm = new Data("Fadm", EnumDataType.Effort, true);
            var denominateur = EntreAxe.Value;
            if (denominateur != 0)
            {
                if (ModeFadm == EnumModeFadm.Effort) fAdm.Value = EffortUltimeTraction.Value / denominateur;
                else fAdm.Value = (ContrainteUltimeTraction.Value * AireSection.Value) / denominateur;
            }
            return fAdm;
        }

        public AssistantTirantv2()
        {
            InitDataMembers();
        }

        /// <summary>
        /// Each Data member receives the source's contents through CopyFrom on its own instance, so
        /// this object keeps its own Data references instead of sharing the source's.
        /// </summary>
        public void CopyFrom(AssistantTirantv2 assistantTirant)
        {
            InitDataMembers();
            ModuleYoung.CopyFrom(assistantTirant.ModuleYoung);
            AireSection.CopyFrom(assistantTirant.AireSection);
            LongueurLibre.CopyFrom(assistantTirant.LongueurLibre);
            LongueurScellee.CopyFrom(assistantTirant.LongueurScellee);
            EntreAxe.CopyFrom(assistantTirant.EntreAxe);
            Precontrainte.CopyFrom(assistantTirant.Precontrainte);
            CalculerFadm = assistantTirant.CalculerFadm;
            ModeFadm = assistantTirant.ModeFadm;
            EffortUltimeTraction.CopyFrom(assistantTirant.EffortUltimeTraction);
            ContrainteUltimeTraction.CopyFrom(assistantTirant.ContrainteUltimeTraction);
        }

        public void InitFromAssistantTirant()
        {
            
        }

        /// <summary>
        /// Messages are cleared first, so the result reflects only this run's checks.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            InitDataMembers();
            CheckValue(ModuleYoung);
            CheckValue(AireSection);
            CheckValue(LongueurLibre);
            CheckValue(LongueurScellee);
            CheckValue(EntreAxe);
            CheckValue(Precontrainte);

            if (CalculerFadm)
            {
                if (ModeFadm == EnumModeFadm.Effort) CheckValue(EffortUltimeTraction);
                else CheckValue(ContrainteUltimeTraction);
            }

            return !HasError;
        }

        /// <summary>
        /// CheckDataFormat records any problem in ErrorMessages; a non-empty result replaces the
        /// checked Data's contents in place.
        /// </summary>
        private void CheckValue(Data data)
        {
            var check = DataHelper.CheckDataFormat(data, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(check)) data.CopyFrom(check);
        }
        
        /// <summary>
        /// numeroAction becomes the line's number as text. PIn is the prestress as entered and POut
        /// is the per-spacing value from GetPrecontrainte; Fadm is not part of the line.
        /// </summary>
        public LineToPrintWizard GetLineToPrintWizard(int numeroAction)
        {
            return new LineToPrintWizardTirant
            {
                Numero = numeroAction.ToString(),
                E = new Data(ModuleYoung),
                S = new Data(AireSection),
                Lu = GetLongueurUtile(),
                Eh = new Data(EntreAxe),
                K = GetRaideur(),
                PIn = new Data(Precontrainte),
                POut = GetPrecontrainte()
            };
        }
    }
}
