/*
 * Stores a single maximum pressure for a phase, in an older action type. Only the constructor
 * taking a phase calls IniData, which creates PressionMax and sets the action type; the
 * parameterless constructor leaves both unset. CheckIntegrity keeps a parsed value and rejects any
 * value at or below zero, and InitFromDataLineDescriptor reads the pressure from parameter 1 of a
 * data line.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions.Obsoletes
{
    public class ActionPressionMaximale : KReaAction
    {
        public Data PressionMax { get; set; }

        public ActionPressionMaximale()
        {

        }

        public ActionPressionMaximale(Phase parentPhase)
        {
            // IniData sets TypeAction as well as creating PressionMax, so both depend on this
            // constructor.
            IniData();
            ParentPhase = parentPhase;
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            var newPressionMax = DataHelper.CheckDataFormat(PressionMax, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(newPressionMax))
            {
                PressionMax.CopyFrom(newPressionMax);
                // Zero is rejected as well as negative values; for example, 0 or -5 add the error,
                // while 0.1 passes.
                if (newPressionMax.Value <= 0)
                {
                    AddError(PressionMax, "PressionMaxPanel.PmaxInfZero");
                }
            }
            return HasError == false;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>()
            {
                string.Format("{0}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls]),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.PressionMax", GetType().Name.ToString()), LocalizedGroup.Controls],PressionMax.DisplayUnitAndValue)
            };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameter 1 of the data line is read as a pressure.
            PressionMax.Value = oLine.ParametreValueConverted(1, EnumDataType.Pression);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// A pressure does not depend on the reference level: nothing to move.
        /// </summary>
        public override void Transpose(double refValue)
        {
        }

        private void IniData()
        {
            PressionMax = new Data("Pmax", EnumDataType.Pression, true);
            TypeAction = EnumActions.PressionMaximale;
        }
    }
}
