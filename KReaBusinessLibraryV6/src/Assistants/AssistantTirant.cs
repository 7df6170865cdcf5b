/*
 * Adds to the base assistant a normal force Tp, two safety factors F and γ, and an elastic limit
 * σe, and derives an ultimate resistance RU from them. CheckIntegrity format-checks these four
 * together with the inherited Young modulus, section area, useful length, pile spacing and
 * prestress. It copies each valid value back and rejects a zero length or a zero spacing.
 * GetLineToPrintWizard combines the fields filled by the base's UpdateLineToPrintWizard with this
 * class's inputs and both prestress values.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    public class AssistantTirant : AssistantButonTirantAncrage
    {
        public Data EffortNormal { get; set; }
        public Data SecuriteLimiteElastique { get; set; }
        public Data SecuriteAction { get; set; }
        public Data LimiteElastique { get; set; }
        [XmlIgnore]
        public Data ResistanceUltime
        {
            get
            {
                // RU = Tp / (spacing · F · γ). For example, Tp = 300, spacing 2, F = 1.5 and γ = 1
                // give a divisor of 3 and RU = 100. When any input is null or void, or the product
                // is zero, RU is returned without its Value set. LimiteElastique does not enter
                // this result.
                Data ru = new Data("RU", EnumDataType.Effort, false);
                if (!DataHelper.IsNullOrVoid(EffortNormal)
                    && !DataHelper.IsNullOrVoid(EspacementPieux)
                    && !DataHelper.IsNullOrVoid(SecuriteLimiteElastique)
                    && !DataHelper.IsNullOrVoid(SecuriteAction))
                {
                    double tmpValue = EspacementPieux.Value * SecuriteLimiteElastique.Value * SecuriteAction.Value;
                    if (tmpValue != 0)
                    {
                        ru.Value = EffortNormal.Value / tmpValue;
                    }
                }

                return ru;
            }
        }

        /// <summary>
        /// All four inputs start at value 0, each with its own symbol and data type.
        /// </summary>
        public AssistantTirant()
        {
            EffortNormal = new Data("Tp", 0, EnumDataType.Effort, false);
            SecuriteLimiteElastique = new Data("F", 0, EnumDataType.SansUnite, false);
            SecuriteAction = new Data("γ", 0, EnumDataType.SansUnite, false);
            LimiteElastique = new Data("σe", 0, EnumDataType.LimiteElastique, false);
        }
        
        /// <summary>
        /// base.CopyFrom runs first, then this class's four inputs and the error messages are
        /// overwritten. Members on both sides must be non-null.
        /// </summary>
        public void CopyFrom(AssistantTirant source)
        {
            base.CopyFrom(source);
            EffortNormal.CopyFrom(source.EffortNormal);
            LimiteElastique.CopyFrom(source.LimiteElastique);
            SecuriteAction.CopyFrom(source.SecuriteAction);
            SecuriteLimiteElastique.CopyFrom(source.SecuriteLimiteElastique);
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        public override bool CheckIntegrity()
        {
            // Errors are cleared first. All nine format checks then run before any copy-back, so
            // every format error lands in the same list ahead of the zero checks.
            ErrorMessages.Clear();

            Data checkedModuleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
            Data checkedAireSection = DataHelper.CheckDataFormat(AireSection, ErrorMessages);
            Data checkedLongueurUtile = DataHelper.CheckDataFormat(LongueurUtile, ErrorMessages);
            Data checkedEspacementPieux = DataHelper.CheckDataFormat(EspacementPieux, ErrorMessages);
            Data checkedEffortNormal = DataHelper.CheckDataFormat(EffortNormal, ErrorMessages);
            Data checkedSecuriteLimiteElastique = DataHelper.CheckDataFormat(SecuriteLimiteElastique, ErrorMessages);
            Data checkedSecuriteAction = DataHelper.CheckDataFormat(SecuriteAction, ErrorMessages);
            Data checkedLimiteElastique = DataHelper.CheckDataFormat(LimiteElastique, ErrorMessages);
            Data checkedPrecontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);

            // A checked value is copied back only when it is not null or void. Otherwise the
            // member keeps its previous value.
            if (!DataHelper.IsNullOrVoid(checkedModuleYoung))
            {
                ModuleYoung.CopyFrom(checkedModuleYoung);
            }

            if (!DataHelper.IsNullOrVoid(checkedAireSection))
            {
                AireSection.CopyFrom(checkedAireSection);
            }

            if (!DataHelper.IsNullOrVoid(checkedLongueurUtile))
            {
                LongueurUtile.CopyFrom(checkedLongueurUtile);
                // Only an exact zero is rejected; negative lengths are not tested here.
                if (checkedLongueurUtile.Value == 0)
                {
                    AddError(LongueurUtile, "AssistantCalculRaideurForm.LuEgalZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(checkedEspacementPieux))
            {
                EspacementPieux.CopyFrom(checkedEspacementPieux);
                // A zero spacing would also make the divisor in ResistanceUltime zero, which
                // leaves RU unset; this error reports that case during validation.
                if (checkedEspacementPieux.Value == 0)
                {
                    AddError(EspacementPieux, "AssistantCalculRaideurForm.EhEgalZero");
                }
            }

            // Tp, F, γ, σe and the prestress get no range checks. An F or γ of zero passes here
            // but leaves RU unset.
            if (!DataHelper.IsNullOrVoid(checkedEffortNormal))
            {
                EffortNormal.CopyFrom(checkedEffortNormal);
            }

            if (!DataHelper.IsNullOrVoid(checkedSecuriteLimiteElastique))
            {
                SecuriteLimiteElastique.CopyFrom(checkedSecuriteLimiteElastique);
            }

            if (!DataHelper.IsNullOrVoid(checkedSecuriteAction))
            {
                SecuriteAction.CopyFrom(checkedSecuriteAction);
            }

            if (!DataHelper.IsNullOrVoid(checkedLimiteElastique))
            {
                LimiteElastique.CopyFrom(checkedLimiteElastique);
            }

            if (!DataHelper.IsNullOrVoid(checkedPrecontrainte))
            {
                Precontrainte.CopyFrom(checkedPrecontrainte);
            }

            return (!HasError);
        }

        /// <summary>
        /// UpdateLineToPrintWizard runs before the assignments specific to this class, which follow
        /// it. Every value is wrapped in a new Data. POut comes from the inherited
        /// PrecontrainteCalculee, and CheckIntegrity is not called.
        /// </summary>
        public LineToPrintWizardTirant GetLineToPrintWizard(int numero)
        {
            LineToPrintWizardTirant lineToPrintWizardTirant = new LineToPrintWizardTirant();
            lineToPrintWizardTirant.Numero = numero.ToString();
            UpdateLineToPrintWizard(lineToPrintWizardTirant);
            lineToPrintWizardTirant.Tp = new Data(EffortNormal);
            lineToPrintWizardTirant.F = new Data(SecuriteLimiteElastique);
            lineToPrintWizardTirant.Y = new Data(SecuriteAction);
            lineToPrintWizardTirant.DeltaE = new Data(LimiteElastique);
            lineToPrintWizardTirant.PIn = new Data(Precontrainte);
            lineToPrintWizardTirant.POut = new Data(PrecontrainteCalculee);
            return lineToPrintWizardTirant;

        }
    }
}
