using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Stiffness assistant for struts; the formulas are in AssistantButonTirantAncrage.
    /// </summary>
    public class AssistantButon : AssistantButonTirantAncrage
    {
        /// <summary>
        /// Constructeur de l'assistant calcul raideur butons.
        /// </summary>
        public AssistantButon()
        {
        }

        /// <summary>
        /// Méthode de verification de l'inetgrité des données de l'assistant.
        /// </summary>
        /// <returns>Vrai si l'assistant calcul raideur butons est valide, sinon faux.</returns>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // Unlike the tie-beam anchor version, InitUnitData is not called here, so the fields
            // must already be non-null when this method runs.
            Data data = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
            Data data2 = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
            Data data3 = DataHelper.CheckDataFormat(AireSection, ErrorMessages);
            Data data4 = DataHelper.CheckDataFormat(LongueurUtile, ErrorMessages);
            Data data5 = DataHelper.CheckDataFormat(EspacementPieux, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(data))
            {
                Precontrainte.CopyFrom(data);
            }

            if (!DataHelper.IsNullOrVoid(data2))
            {
                ModuleYoung.CopyFrom(data2);
            }

            if (!DataHelper.IsNullOrVoid(data3))
            {
                AireSection.CopyFrom(data3);
            }

            if (!DataHelper.IsNullOrVoid(data4))
            {
                LongueurUtile.CopyFrom(data4);
                // Lu and eh are the divisors of K = E·S/(Lu·eh), so zero is rejected; a negative
                // value is accepted.
                if (data4.Value == 0.0)
                {
                    AddError(LongueurUtile, "AssistantCalculRaideurForm.LuEgalZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(data5))
            {
                EspacementPieux.CopyFrom(data5);
                if (data5.Value == 0.0)
                {
                    AddError(EspacementPieux, "AssistantCalculRaideurForm.EhEgalZero");
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Retourner l'interface LineToPrintWizards qui contient les données à passer au templates pour l'impression des information de bilan 3D.
        /// </summary>
        /// <returns>LineToPrintWizards qui contient les données à passer au templates pour l'impression des information de bilan 3D.</returns>
        public LineToPrintWizardButon GetLineToPrintWizard(int numero)
        {
            // The number is stored as text for the print template; the shared fields are filled by
            // UpdateLineToPrintWizard.
            LineToPrintWizardButon lineToPrintWizardButon = new LineToPrintWizardButon();
            lineToPrintWizardButon.Numero = numero.ToString();
            UpdateLineToPrintWizard(lineToPrintWizardButon);
            return lineToPrintWizardButon;
        }
    }
}
