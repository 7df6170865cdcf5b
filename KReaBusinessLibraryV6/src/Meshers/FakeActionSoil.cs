/*
 * A KReaAction that keeps FakeKreaAction's empty behaviour, is typed EnumActions.Soil, and carries
 * one Data value Z that DataHelper initializes as a DistanceCote.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Actions.Enums;



namespace KReaBusinessLibraryV6.Meshers
{
    internal class FakeActionSoil :FakeKreaAction
    {
        public Data Z { get; set; }

        public FakeActionSoil()
        {
            TypeAction = EnumActions.Soil;
            Z=DataHelper.GetInitializedData(Z,string.Empty, EnumDataType.DistanceCote, false);

        }
    }
}
