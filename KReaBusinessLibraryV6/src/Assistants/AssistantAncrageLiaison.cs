/*
 * Validates the five inputs of an anchorage assistant and builds its numbered print line. The
 * stiffness K = E·S/(Lu·eh) comes from AssistantButonTirantAncrage, and CheckIntegrity writes the
 * format-checked values back into the members that Raideur later reads.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantAncrageLiaison : AssistantButonTirantAncrage
    {
        /// <summary>
        /// Constructeur de l'assistant pour les ancrages de longrine
        /// </summary>
        public AssistantAncrageLiaison()
        {
        }

        /// <summary>
        /// Verification de la validité des données de l'assitant
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // InitUnitData first multiplies a non-void PetiteAire area by 1E-06, so 500 becomes
            // 0.0005. It then re-initializes every member with its symbol and unit type before the
            // format checks read them.
            InitUnitData();

            Data data = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
            Data data2 = DataHelper.CheckDataFormat(AireSection, ErrorMessages);

            Data data3 = DataHelper.CheckDataFormat(LongueurUtile, ErrorMessages);
            Data data4 = DataHelper.CheckDataFormat(EspacementPieux, ErrorMessages);
            Data data5 = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);

            // Each checked value is copied back only when the helper returns a non-null, non-void
            // result; otherwise the member is left as entered.
            if (!DataHelper.IsNullOrVoid(data5))
            {
                Precontrainte.CopyFrom(data5);
            }

            if (!DataHelper.IsNullOrVoid(data))
            {
                ModuleYoung.CopyFrom(data);
            }

            if (!DataHelper.IsNullOrVoid(data2))
            {
                AireSection.CopyFrom(data2);
            }

            if (!DataHelper.IsNullOrVoid(data3))
            {
                LongueurUtile.CopyFrom(data3);
                // A zero Lu or eh would zero the denominator of Raideur, which then returns K
                // without a computed value, so the reason is reported here. Any other value,
                // negative included, passes.
                if (data3.Value == 0.0)
                {
                    AddError(LongueurUtile, "AssistantCalculRaideurForm.LuEgalZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(data4))
            {
                EspacementPieux.CopyFrom(data4);
                if (data4.Value == 0.0)
                {
                    AddError(EspacementPieux, "AssistantCalculRaideurForm.EhEgalZero");
                }
            }

            return !HasError;
        }
        /// <summary>
        /// Obtenir le LineToPrintWizards pour l'impression des informations de l'ancrage dans un ouvrage
        /// </summary>
        /// <returns></returns>
        public LineToPrintWizardAncrageLiaison GetLineToPrintWizard(int numero)
        {
            LineToPrintWizardAncrageLiaison lineToPrintWizardAncrageLiaison = new LineToPrintWizardAncrageLiaison();
            lineToPrintWizardAncrageLiaison.Numero = numero.ToString();
            UpdateLineToPrintWizard(lineToPrintWizardAncrageLiaison);
            return lineToPrintWizardAncrageLiaison;
        }
    }
}
