/*
 * Computes, per unit of spacing, the stiffness, prestress and admissible tension and compression
 * forces of a strut. The strut can be inclined as a brace on a footing, whose vertical stiffness
 * is either entered or derived from the footing dimensions. In 2D each result is divided by the
 * spacing eh, and K is also divided by the useful length Lu. With Is3D, both lengths are taken as
 * 1 and written back into LongueurUtile and EntreAxe. CheckIntegrity format-checks only the inputs
 * that the chosen options use; the Get methods then read the members directly, and GetRaideur also
 * overwrites some of them.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantButonv2 : Assistant
    {
        public Data ModuleYoung
        {
            get;
            set;
        }

        public Data AireSection
        {
            get;
            set;
        }

        public Data EntreAxe
        {
            get;
            set;
        }

        public Data Precontrainte
        {
            get;
            set;
        }

        public Data RaideurVerticaleSemelle
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the brace formula in GetRaideur. When false, GetRaideur overwrites Angle with 0
        /// and the footing stiffness with 1E11, and CheckIntegrity skips the brace inputs.
        /// </summary>
        public bool OptionBracon = false;

        public Data LongueurUtile
        {
            get;
            set;
        }

        public Data Angle
        {
            get;
            set;
        }

        /// <summary>
        /// The Effort mode reads the ultimate forces directly, and any other mode multiplies the
        /// ultimate stresses by AireSection. The same choice decides which pair of inputs
        /// CheckIntegrity validates.
        /// </summary>
        public AssistantTirantv2.EnumModeFadm ModeFadm;

        /// <summary>
        /// Read only by CheckIntegrity, to decide whether the admissible-force inputs are
        /// validated. The GetEffortAdmissible methods test EnTraction and EnCompression instead.
        /// </summary>
        public bool CalculerFadm = false;

        public bool EnTraction = false;

        public bool EnCompression = false;

        public Data EffortUltimeTraction
        {
            get;
            set;
        }

        public Data ContrainteUltimeTraction
        {
            get;
            set;
        }

        public Data EffortUltimeCompression
        {
            get;
            set;
        }

        public Data ContrainteUltimeCompression
        {
            get;
            set;
        }

        public Data DimB
        {
            get;
            set;
        }

        public Data DimL
        {
            get;
            set;
        }

        public Data EM
        {
            get;
            set;
        }

        public Data AlphaRheo
        {
            get;
            set;
        }

        public Data LambdaC
        {
            get;
            set;
        }

        public Data LambdaD
        {
            get;
            set;
        }

        public bool Is3D
        {
            get;
            set;
        }
        /// <summary>
        /// When set together with OptionBracon, CheckIntegrity derives RaideurVerticaleSemelle
        /// through CalculeKsem from B, L, EM, α,rheo, λC and λD, replacing any entered value.
        /// </summary>
        public bool AssistantKSem = false;

        /// <summary>
        /// Constructeur de l'assistant calcul raideur butons.
        /// </summary>
        public AssistantButonv2()
        {
            InitDataMembers();
        }

        /// <summary>
        /// Gives each member its symbol and unit type, with the two-decimal unitless type used for
        /// α,rheo, λC and λD. It is called by the constructor, by CopyFrom before copying and by
        /// CheckIntegrity before the checks.
        /// </summary>
        private void InitDataMembers()
        {
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, isVoid: false);
            AireSection = DataHelper.GetInitializedData(AireSection, "S", EnumDataType.Aire, isVoid: false);
            EntreAxe = DataHelper.GetInitializedData(EntreAxe, "eh", EnumDataType.DistanceCote, isVoid: false);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle, isVoid: false);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, isVoid: false);
            LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote, isVoid: false);
            RaideurVerticaleSemelle = DataHelper.GetInitializedData(RaideurVerticaleSemelle, "Ksem", EnumDataType.Raideur, isVoid: false);
            EffortUltimeTraction = DataHelper.GetInitializedData(EffortUltimeTraction, "Fadm,trac", EnumDataType.Effort, isVoid: false);
            ContrainteUltimeTraction = DataHelper.GetInitializedData(ContrainteUltimeTraction, "sigAdm,trac", EnumDataType.Pression, isVoid: false);
            EffortUltimeCompression = DataHelper.GetInitializedData(EffortUltimeCompression, "Fadm,comp", EnumDataType.Effort, isVoid: false);
            ContrainteUltimeCompression = DataHelper.GetInitializedData(ContrainteUltimeCompression, "sigAdm,comp", EnumDataType.Pression, isVoid: false);
            DimB = DataHelper.GetInitializedData(DimB, "B", EnumDataType.DistanceCote, isVoid: false);
            DimL = DataHelper.GetInitializedData(DimL, "L", EnumDataType.DistanceCote, isVoid: false);
            EM = DataHelper.GetInitializedData(EM, "EM", EnumDataType.Rigidite, isVoid: false);
            AlphaRheo = DataHelper.GetInitializedData(AlphaRheo, "α,rheo", EnumDataType.SansUnite2Decimales, isVoid: false);
            LambdaC = DataHelper.GetInitializedData(LambdaC, "Lambda,C", EnumDataType.SansUnite2Decimales, isVoid: false);
            LambdaD = DataHelper.GetInitializedData(LambdaD, "Lambda,D", EnumDataType.SansUnite2Decimales, isVoid: false);
        }

        /// <summary>
        /// Calculer la raideur réduite du buton en prenant en compte la raideur verticale de la semelle.
        /// </summary>
        /// <returns>Calculer la raideur réduite du buton en prenant en compte la raideur verticale de la semelle.</returns>
        public Data GetRaideur()
        {
            // In 2D, K is a Raideur created with the Data defaults. In 3D it is typed as Effort
            // and created with isVoid false.
            Data data = (!Is3D) ? new Data("K", EnumDataType.Raideur) : new Data("K", EnumDataType.Effort, isVoid: false);
            // In 2D, Lu must be nonzero because the axial stiffness is E·S/Lu. In 3D, Lu is forced
            // to 1 on the member itself, so the entered Lu is lost after a 3D call.
            if (LongueurUtile.Value != 0.0 || Is3D)
            {
                if (Is3D)
                {
                    LongueurUtile.Value = 1.0;
                }

                double raideurAxiale = ModuleYoung.Value * AireSection.Value / LongueurUtile.Value;
                // Without a brace, these writes persist on the assistant. Because sin 0 = 0, the
                // denominator equals the axial stiffness, and the non-brace branch uses neither
                // value anyway.
                if (!OptionBracon)
                {
                    Angle.Value = 0.0;
                    RaideurVerticaleSemelle.Value = 100000000000.0;
                }

                double angleRadians = Angle.Value * Math.PI / 180.0;
                // The denominator of the series combination is the sum of the axial stiffness and
                // the projected footing stiffness.
                double denominateur = raideurAxiale + RaideurVerticaleSemelle.Value * Math.Sin(angleRadians) * Math.Sin(angleRadians);
                // In 2D, both the denominator and eh must be nonzero. In 3D the check is bypassed
                // and eh is overwritten with 1.
                if ((denominateur != 0.0 && EntreAxe.Value != 0.0) || Is3D)
                {
                    if (Is3D)
                    {
                        EntreAxe.Value = 1.0;
                    }

                    if (OptionBracon)
                    {
                        // Series combination of the axial stiffness ka with the projected footing
                        // stiffness Ks·sin²α, divided by eh. Example with ka = 1000, Ks = 3000 and
                        // α = 30°: sin²α = 0.25, so Ks·sin²α = 750 and 1000·750/1750 ≈ 428.6; with
                        // eh = 2, K ≈ 214.3.
                        data.Value = ((raideurAxiale * RaideurVerticaleSemelle.Value * Math.Sin(angleRadians) * Math.Sin(angleRadians)) / denominateur) / EntreAxe.Value;
                    }
                    else
                    {
                        // Straight strut, K = E·S/(Lu·eh). For example, E·S = 200000, Lu = 10 and
                        // eh = 2 give 10000.
                        data.Value = raideurAxiale / EntreAxe.Value;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Calculer la précontrainte en KN/ml des butons.
        /// </summary>
        /// <returns>Calculer la précontrainte en KN/ml des butons.</returns>
        public Data GetPrecontrainte()
        {
            Data data = new Data("P", EnumDataType.Effort, !Is3D);
            // In 2D the prestress is spread over the spacing, so P = 300 with eh = 2 gives 150. In
            // 3D the entered force passes through unchanged. If eh is 0 in 2D, the value is left
            // unassigned.
            double entreAxe = (!Is3D) ? EntreAxe.Value : 1.0;
            if (entreAxe != 0.0)
            {
                data.Value = Precontrainte.Value / entreAxe;
            }

            return data;
        }

        /// <summary>
        /// Calculer l'effort de compression admissible en KN/ml des butons
        /// </summary>
        /// <returns>Calculer l'effort de compression admissible en KN/ml des butons</returns>
        public Data GetEffortAdmissibleCompressionn()
        {
            // Created with value 0.0, which is what is returned when compression is disabled or
            // when eh is zero in 2D.
            Data data = new Data("Fadm,comp", 0.0, EnumDataType.Effort, !Is3D);
            double entreAxe = (!Is3D) ? EntreAxe.Value : 1.0;
            if (entreAxe != 0.0 && EnCompression)
            {
                if (ModeFadm == AssistantTirantv2.EnumModeFadm.Effort)
                {
                    data.Value = EffortUltimeCompression.Value / entreAxe;
                }
                else
                {
                    // Stress mode gives σ·S/eh. For example, σ = 235000, S = 0.001 and eh = 2 give
                    // 117.5.
                    data.Value = ContrainteUltimeCompression.Value * AireSection.Value / entreAxe;
                }
            }

            return data;
        }

        /// <summary>
        /// Calculer l'effort de traction admissible en KN/ml des butons
        /// </summary>
        /// <returns>Calculer l'effort de traction admissible en KN/ml des butons</returns>
        public Data GetEffortAdmissibleTraction()
        {
            // Same scheme as compression. The result stays 0.0 unless EnTraction is set and the
            // spacing is nonzero; otherwise it is the ultimate traction force or σ·S, divided by
            // eh in 2D.
            Data data = new Data("Fadm,tract", 0.0, EnumDataType.Effort, !Is3D);
            double entreAxe = (!Is3D) ? EntreAxe.Value : 1.0;
            if (entreAxe != 0.0 && EnTraction)
            {
                if (ModeFadm == AssistantTirantv2.EnumModeFadm.Effort)
                {
                    data.Value = EffortUltimeTraction.Value / entreAxe;
                }
                else
                {
                    data.Value = ContrainteUltimeTraction.Value * AireSection.Value / entreAxe;
                }
            }

            return data;
        }

        /// <summary>
        /// Méthode de copie des attributs d'un assistant dans un autre.
        /// </summary>
        /// <param name="source">Source de copy.</param>
        public void CopyFrom(AssistantButonv2 source)
        {
            // Re-initializing first sets up the target members before each Data.CopyFrom writes
            // into them. The option flags, ModeFadm and Is3D are copied by plain assignment.
            InitDataMembers();
            ModuleYoung.CopyFrom(source.ModuleYoung);
            AireSection.CopyFrom(source.AireSection);
            EntreAxe.CopyFrom(source.EntreAxe);
            Precontrainte.CopyFrom(source.Precontrainte);
            LongueurUtile.CopyFrom(source.LongueurUtile);
            RaideurVerticaleSemelle.CopyFrom(source.RaideurVerticaleSemelle);
            Angle.CopyFrom(source.Angle);
            OptionBracon = source.OptionBracon;
            CalculerFadm = source.CalculerFadm;
            EnTraction = source.EnTraction;
            EnCompression = source.EnCompression;
            AssistantKSem = source.AssistantKSem;
            ModeFadm = source.ModeFadm;
            EffortUltimeTraction.CopyFrom(source.EffortUltimeTraction);
            ContrainteUltimeTraction.CopyFrom(source.ContrainteUltimeTraction);
            EffortUltimeCompression.CopyFrom(source.EffortUltimeCompression);
            ContrainteUltimeCompression.CopyFrom(source.ContrainteUltimeCompression);
            DimB.CopyFrom(source.DimB);
            DimL.CopyFrom(source.DimL);
            EM.CopyFrom(source.EM);
            AlphaRheo.CopyFrom(source.AlphaRheo);
            LambdaC.CopyFrom(source.LambdaC);
            LambdaD.CopyFrom(source.LambdaD);
            Is3D = source.Is3D;
        }

        /// <summary>
        /// Méthode de verification de l'inetgrité des données de l'assistant.
        /// </summary>
        /// <returns>Vrai si l'assistant calcul raideur butons est valide, sinon faux.</returns>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            InitDataMembers();
            // The base inputs are checked in every case. CheckValue writes back only a non-void
            // formatted value.
            CheckValue(ModuleYoung);
            CheckValue(AireSection);
            CheckValue(EntreAxe);
            CheckValue(Precontrainte);
            CheckValue(LongueurUtile);
            if (OptionBracon)
            {
                // The footing inputs are checked before CalculeKsem reads them, and the computed
                // Ksem is then checked like an entered one.
                if (AssistantKSem)
                {
                    CheckValue(DimB);
                    CheckValue(DimL);
                    CheckValue(EM);
                    CheckValue(AlphaRheo);
                    CheckValue(LambdaC);
                    CheckValue(LambdaD);
                    CalculeKsem();
                    CheckValue(RaideurVerticaleSemelle);
                }
                else
                {
                    CheckValue(RaideurVerticaleSemelle);
                }

                CheckValue(Angle);
                // A zero angle would make sin²α = 0 and the brace stiffness zero, so only strictly
                // positive angles pass.
                if (Angle.Value <= 0.0)
                {
                    AddError(Angle, "CommonErrors.InfEgalZero");
                }
            }

            // Only the inputs for the active mode and the enabled directions are validated, which
            // matches what the GetEffortAdmissible methods read.
            if (CalculerFadm)
            {
                if (ModeFadm == AssistantTirantv2.EnumModeFadm.Effort)
                {
                    if (EnCompression)
                    {
                        CheckValue(EffortUltimeCompression);
                    }

                    if (EnTraction)
                    {
                        CheckValue(EffortUltimeTraction);
                    }
                }
                else
                {
                    if (EnCompression)
                    {
                        CheckValue(ContrainteUltimeCompression);
                    }

                    if (EnTraction)
                    {
                        CheckValue(ContrainteUltimeTraction);
                    }
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Calcul de la raideur verticale de la semelle
        /// </summary>
        private void CalculeKsem()
        {
            // Marked void first, and its Value is assigned only when the denominator is nonzero.
            // Ksem = 9·EM·B·L / (λC·B·α + 2·0.6·(λD·B/0.6)^α). Example with B = 0.6, L = 2, EM =
            // 5000, α = 0.5 and λC = λD = 1: the denominator is 0.3 + 1.2 = 1.5, so Ksem =
            // 54000/1.5 = 36000.
            RaideurVerticaleSemelle.IsVoid = true;
            double largeurReference = 0.6;
            double denominateur = LambdaC.Value * DimB.Value * AlphaRheo.Value + 2.0 * largeurReference * Math.Pow(LambdaD.Value * DimB.Value / largeurReference, AlphaRheo.Value);
            if (denominateur != 0.0)
            {
                RaideurVerticaleSemelle.Value = 9.0 * EM.Value * DimB.Value * DimL.Value / denominateur;
            }
        }

        /// <summary>
        /// If the format check fails, the member is left as entered, and any messages go to
        /// ErrorMessages.
        /// </summary>
        private void CheckValue(Data data)
        {
            Data data2 = DataHelper.CheckDataFormat(data, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(data2))
            {
                data.CopyFrom(data2);
            }
        }

        /// <summary>
        /// Retourner le LineToPrintWizard qui contient le numéro à passer au templates pour l'impression.
        /// </summary>
        /// <returns>LineToPrintWizard qui contient le numéro à passer au templates pour l'impression.</returns>
        public LineToPrintWizard GetLineToPrintWizard(int numeroAction)
        {
            // The print line is of the tie type; Lu and eh are copied before GetRaideur, which
            // sets them to 1 in 3D.
            return new LineToPrintWizardTirant
            {
                Numero = numeroAction.ToString(),
                E = new Data(ModuleYoung),
                S = new Data(AireSection),
                Lu = new Data(LongueurUtile),
                Eh = new Data(EntreAxe),
                K = GetRaideur(),
                PIn = new Data(Precontrainte),
                POut = GetPrecontrainte()
            };
        }
    }
}
