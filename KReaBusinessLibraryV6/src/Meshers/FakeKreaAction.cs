/*
 * An abstract KReaAction whose required overrides do nothing: NumeroAction is -1, CheckIntegrity
 * always returns true, the localized name is empty, printing yields an empty list, and
 * InitFromDataLineDescriptor and Transpose are no-ops. Subclasses only set TypeAction and their
 * own fields.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions.Enums;



namespace KReaBusinessLibraryV6.Meshers
{
    public  abstract class FakeKreaAction : KReaAction
    {
        public override int NumeroAction => -1;

        public override bool CheckIntegrity()
        {
            return true;
        }

        public override string GetLocalizedActionName()
        {
            return string.Empty;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>();
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        public override void Transpose(double refValue)
        {
        }
    }
}
