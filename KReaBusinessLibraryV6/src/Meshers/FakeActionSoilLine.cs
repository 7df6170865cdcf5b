/*
 * An action with no behaviour of its own beyond FakeKreaAction; its constructor only sets
 * TypeAction to SoilForceLine3d.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Actions.Enums;



namespace KReaBusinessLibraryV6.Meshers
{
    internal class FakeActionSoilLine : FakeKreaAction
    {
        public FakeActionSoilLine()
        {
            TypeAction = EnumActions.SoilForceLine3d;
        }
    }
}
