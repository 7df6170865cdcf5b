/*
 * Computes the stiffness and the admissible force of a tie from six Data inputs. The useful length
 * is Lu = Ll + Ls/2 and the stiffness is K = E·S/Lu. Fadm comes from either the ultimate force or
 * the ultimate stress times the area, depending on ModeFadm. The constructor, CopyFrom and
 * CheckIntegrity all call InitDataMembers, so the members exist before they are read. The getters
 * never run CheckIntegrity.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantTirant3d : Assistant
    {
        public enum EnumModeFadm3d
        {
            Effort,
            Contrainte
        }

        /// <summary>
        /// ModeFadm chooses which ultimate input feeds Fadm. CalculerFadm only decides whether
        /// CheckIntegrity validates that input; GetEffortAdmissible does not read it.
        /// </summary>
        public EnumModeFadm3d ModeFadm;
        public bool CalculerFadm;

        public Data ModuleYoung { get; set; }
        public Data AireSection { get; set; }
        public Data LongueurLibre { get; set; }
        public Data LongueurScellee { get; set; }
        public Data EffortUltimeTraction { get; set; }
        public Data ContrainteUltimeTraction { get; set; }

        private void InitDataMembers()
        {
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite);
            AireSection = DataHelper.GetInitializedData(AireSection, "S", EnumDataType.Aire);
            LongueurLibre = DataHelper.GetInitializedData(LongueurLibre, "Ll", EnumDataType.DistanceCote);
            LongueurScellee = DataHelper.GetInitializedData(LongueurScellee, "Ls", EnumDataType.DistanceCote);
            EffortUltimeTraction = DataHelper.GetInitializedData(EffortUltimeTraction, "Fadm", EnumDataType.Effort);
            ContrainteUltimeTraction = DataHelper.GetInitializedData(ContrainteUltimeTraction, "sigAdm", EnumDataType.Pression);
        }

        /// <summary>
        /// Lu is half the sealed length added to the free length. For example, Ll = 10 and Ls = 6
        /// give Lu = 13. No validation runs here.
        /// </summary>
        public Data GetLongueurUtile()
        {
            Data lu = new Data("Lu", EnumDataType.DistanceCote, false);
            {
                lu.Value = LongueurLibre.Value + LongueurScellee.Value / 2;
            }

            return lu;
        }

        public Data GetLongueurScellee()
        {
            return new Data(LongueurScellee);
        }

        /// <summary>
        /// K = E·S / Lu. For example, E = 200, S = 5 and Lu = 10 give K = 100. When Lu is zero, K
        /// is returned without its Value set.
        /// </summary>
        public Data GetRaideur()
        {
            Data Kcalc = new Data("K", EnumDataType.Raideur, false);

            double Lu = GetLongueurUtile().Value;

            if (Lu != 0)
            {
                Kcalc.Value = ModuleYoung.Value * AireSection.Value / Lu;
            }

            return Kcalc;
        }

        /// <summary>
        /// With GammaPieu fixed at 1, Fadm equals the ultimate force in Effort mode. In Contrainte
        /// mode it equals stress times area, for example 20 × 5 = 100.
        /// </summary>
        public Data GetEffortAdmissible()
        {
            Data Fadm = new Data("Fadm", EnumDataType.Effort, false);
            double GammaPieu = 1;
            if (GammaPieu != 0)
            {
                if (ModeFadm == EnumModeFadm3d.Effort)
                {
                    Fadm.Value = EffortUltimeTraction.Value / GammaPieu;
                }
                else
                {
                    Fadm.Value = ContrainteUltimeTraction.Value * AireSection.Value / GammaPieu;
                }
            }

            return Fadm;
        }

        public AssistantTirant3d()
        {
            InitDataMembers();
        }

        /// <summary>
        /// InitDataMembers runs first so that the target members exist before each CopyFrom. The
        /// error messages are not copied.
        /// </summary>
        public void CopyFrom(AssistantTirant3d assistantTirant)
        {
            InitDataMembers();
            ModuleYoung.CopyFrom(assistantTirant.ModuleYoung);
            AireSection.CopyFrom(assistantTirant.AireSection);
            LongueurLibre.CopyFrom(assistantTirant.LongueurLibre);
            LongueurScellee.CopyFrom(assistantTirant.LongueurScellee);
            CalculerFadm = assistantTirant.CalculerFadm;
            ModeFadm = assistantTirant.ModeFadm;
            EffortUltimeTraction.CopyFrom(assistantTirant.EffortUltimeTraction);
            ContrainteUltimeTraction.CopyFrom(assistantTirant.ContrainteUltimeTraction);
        }

        public void InitFromAssistantTirant()
        {
        }

        public override bool CheckIntegrity()
        {
            // Errors are cleared before initialising, so HasError reflects only this pass.
            ErrorMessages.Clear();
            InitDataMembers();
            CheckValue(ModuleYoung);
            CheckValue(AireSection);
            CheckValue(LongueurLibre);
            CheckValue(LongueurScellee);

            if (CalculerFadm)
            {
                if (ModeFadm == EnumModeFadm3d.Effort)
                {
                    CheckValue(EffortUltimeTraction);
                }
                else
                {
                    CheckValue(ContrainteUltimeTraction);
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Only the format is checked and copied back. No sign or zero test applies to these
        /// inputs.
        /// </summary>
        private void CheckValue(Data data)
        {
            Data checkedData = DataHelper.CheckDataFormat(data, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(checkedData))
            {
                data.CopyFrom(checkedData);
            }
        }

        /// <summary>
        /// The result is a LineToPrintWizardTirant returned as its base type. Lu and K are computed
        /// at call time, and Fadm is not included.
        /// </summary>
        public LineToPrintWizard GetLineToPrintWizard(int numeroAction)
        {
            return new LineToPrintWizardTirant()
            {
                Numero = numeroAction.ToString(), 
                E = new Data(ModuleYoung),
                S = new Data(AireSection),
                Lu = GetLongueurUtile(),
                K = GetRaideur()
            };
        }
    }
}
