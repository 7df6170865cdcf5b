using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Measures;
using KReaBusinessLibraryV6.Results6.Interfaces;
using KReaBusinessLibraryV6.Actions.Enums;
using KReaBusinessLibraryV6.Numerical;
using static KReaBusinessLibraryV6.Geometry2DConverter;
using KReaBusinessLibraryV6.GeometryHelpers;



namespace KReaBusinessLibraryV6.Meshers
{
    /// <summary>
    /// Placeholder action of type Soil that carries only an elevation Z.
    /// </summary>
    internal class FakeActionSoil :FakeKreaAction
    {
        public Data Z { get; set; }

        public FakeActionSoil()
        {
            TypeAction = EnumActions.Soil;
            // Z starts out as a DistanceCote data value with an empty label.
            Z=DataHelper.GetInitializedData(Z,string.Empty, EnumDataType.DistanceCote, false);

        }
    }
}
