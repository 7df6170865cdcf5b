using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Measures;
using KReaBusinessLibraryV6.Results6.Interfaces;
using KReaBusinessLibraryV6.Actions.Enums;
using KReaBusinessLibraryV6.Numerical;
using static KReaBusinessLibraryV6.Geometry2DConverter;



namespace KReaBusinessLibraryV6.Meshers
{
    /// <summary>
    /// Placeholder action whose only role is to carry the SoilForceLine3d type.
    /// </summary>
    internal class FakeActionSoilLine : FakeKreaAction
    {
        public FakeActionSoilLine()
        {
            TypeAction = EnumActions.SoilForceLine3d;
        }
    }
}
