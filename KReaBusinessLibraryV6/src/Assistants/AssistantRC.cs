/*
 * Computes the dimensionless ratios R and C from a thickness e and the lengths La and Lb, in one
 * of two input modes. In Classique mode, La and Lb are entered directly and validated. In
 * NormeNFP94282 mode, La is derived from L1 and L2 or from D, depending on the soil type and the
 * geometry, and Lb is then set equal to La. GetR and GetC both run CheckIntegrity first, so
 * validation and the derived La are refreshed before each result.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantRC : Assistant
    {
        public enum EnumModeRC
        {
            Classique,
            NormeNFP94282
        }

        public enum EnumTypeSol
        {
            PurementCoherent,
            Frottant
        }

        public enum EnumTypeGeometrie
        {
            Rectangulaire,
            Circulaire
        }

        public EnumModeRC ModeSaisie;
        public EnumTypeSol TypeSol;
        public EnumTypeGeometrie TypeGeometrie;

        public Data e;
        public Data La;
        public Data Lb;
        public Data L1;
        public Data L2;
        public Data D;
        
        /// <summary>
        /// The Data members are created before the defaults are set: Classique mode,
        /// PurementCoherent soil and Circulaire geometry.
        /// </summary>
        public AssistantRC()
        {
            InitDataMembers();
            ModeSaisie = EnumModeRC.Classique;
            TypeSol = EnumTypeSol.PurementCoherent;
            TypeGeometrie = EnumTypeGeometrie.Circulaire;
        }

        /// <summary>
        /// Only the Value of each Data member is copied, together with the three modes. Both
        /// instances must already hold non-null members, which the constructor ensures for this
        /// instance.
        /// </summary>
        public void CopyFrom(AssistantRC source)
        {
            ModeSaisie = source.ModeSaisie;
            TypeGeometrie = source.TypeGeometrie;
            TypeSol = source.TypeSol;
            e.Value = source.e.Value;
            La.Value = source.La.Value;
            Lb.Value = source.Lb.Value;
            L1.Value = source.L1.Value;
            L2.Value = source.L2.Value;
            D.Value = source.D.Value;
        }

        /// <summary>
        /// Each field is reassigned from GetInitializedData, given its current value, a symbol and
        /// the MmPreciseDistanceCote type. This lets CheckIntegrity call the method again before it
        /// reads the fields.
        /// </summary>
        private void InitDataMembers()
        {
            e = DataHelper.GetInitializedData(e, "e", EnumDataType.MmPreciseDistanceCote);
            La = DataHelper.GetInitializedData(La, "La", EnumDataType.MmPreciseDistanceCote);
            Lb = DataHelper.GetInitializedData(Lb, "Lb", EnumDataType.MmPreciseDistanceCote);
            L1 = DataHelper.GetInitializedData(L1, "L1", EnumDataType.MmPreciseDistanceCote);
            L2 = DataHelper.GetInitializedData(L2, "L2", EnumDataType.MmPreciseDistanceCote);
            D = DataHelper.GetInitializedData(D, "D", EnumDataType.MmPreciseDistanceCote);
        }

        public override bool CheckIntegrity()
        {
            InitDataMembers();

            // Clearing first makes HasError reflect only the checks of this pass.
            ErrorMessages.Clear();

            CheckValue(e);
            // La and Lb are validated only in Classique mode, because in the other mode
            // CalculLaNorme overwrites them just below.
            if (ModeSaisie == EnumModeRC.Classique)
            {
                CheckValue(La);
                CheckValue(Lb);
            }
            else
            {
                if (TypeGeometrie == EnumTypeGeometrie.Rectangulaire)
                {
                    CheckValue(L1);
                    CheckValue(L2);
                }
                else
                {
                    CheckValue(D);
                }

                // This runs even when the checks above recorded errors. It overwrites La and Lb
                // with values computed from whatever e, L1, L2 and D currently hold.
                CalculLaNorme();
            }

            return (!HasError);
        }

        /// <summary>
        /// When the CheckDataFormat result is not null or void, it is copied into the member. A
        /// negative value then records the InfZero error, while zero passes.
        /// </summary>
        private void CheckValue(Data data)
        {
            Data checkedData = DataHelper.CheckDataFormat(data, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(checkedData))
            {
                data.CopyFrom(checkedData);
            }

            if (data.Value < 0)
            {
                AddError(data, "CommonErrors.InfZero");
            }
        }

        /// <summary>
        /// R = La / e, computed only when the integrity check passes and e is nonzero. For example,
        /// La = 3 and e = 2 give R = 1.5. In any other case R keeps the Value given by the Data
        /// constructor.
        /// </summary>
        public Data GetR()
        {
            Data R = new Data("R", EnumDataType.SansUnite, false);
            if (CheckIntegrity() && e.Value != 0)
            {
                R.Value = La.Value / e.Value;
            }

            return R;
        }

        /// <summary>
        /// La is capped at e. PurementCoherent soil gives min(L1+L2, e) or min(2D, e), and Frottant
        /// soil gives min(L1+2·L2, e) or min(3D, e). For example, Frottant with Circulaire
        /// geometry, D = 0.5 and e = 2 gives La = min(1.5, 2) = 1.5.
        /// </summary>
        private void CalculLaNorme()
        {
            if (TypeSol == EnumTypeSol.PurementCoherent)
            {
                if (TypeGeometrie == EnumTypeGeometrie.Rectangulaire)
                {
                    La.Value = System.Math.Min(L1.Value + L2.Value, e.Value);
                }
                else
                {
                    La.Value = System.Math.Min(2*D.Value, e.Value);
                }
            }
            else
            {
                if (TypeGeometrie == EnumTypeGeometrie.Rectangulaire)
                {
                    La.Value = System.Math.Min(L1.Value + 2 * L2.Value, e.Value);
                }
                else
                {
                    La.Value = System.Math.Min(3 * D.Value, e.Value);
                }
            }

            // Lb mirrors La, so this mode works with a single length.
            Lb.Value = La.Value;
        }

        /// <summary>
        /// In Classique mode, C = Lb / e / R, and since R = La / e this reduces to Lb / La. For
        /// example, La = 3, Lb = 6 and e = 2 give R = 1.5 and C = 2. GetR runs CheckIntegrity a
        /// second time. In the norm mode, C is 1, which matches Lb being equal to La there.
        /// </summary>
        public Data GetC()
        {
            Data C = new Data("C", EnumDataType.SansUnite, false);
            if (CheckIntegrity())
            {
                if (ModeSaisie == EnumModeRC.Classique)
                {
                    Data R = GetR();
                    if (R.Value != 0)
                    {
                        C.Value = Lb.Value / e.Value / R.Value;
                    }
                }
                else
                {
                    C.Value = 1;
                }
            }

            return C;
        }
    }
}
