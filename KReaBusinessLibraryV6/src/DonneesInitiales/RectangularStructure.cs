/*
 * Holds the two side lengths of a rectangular structure as distance Data. They are created on
 * construction and filled with CopyFrom in the copy constructor. CheckIntegrity runs the basic
 * check on both lengths, so both report errors even when the first fails, and keeps the outcome in
 * HasErrors.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using MessagePack;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class RectangularStructure : IValidatableModel
    {
        public RectangularStructure()
        {
            InitData();
        }

        public RectangularStructure(RectangularStructure rectangleStructure)
        {
            InitData();
            XLength.CopyFrom(rectangleStructure.XLength);
            YLength.CopyFrom(rectangleStructure.YLength);
        }

        void InitData()
        {
            XLength = XLength.GetInitializedData(nameof(XLength), EnumDataType.DistanceCote);
            YLength = YLength.GetInitializedData(nameof(YLength), EnumDataType.DistanceCote);
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors { get; private set; }
        public bool CheckIntegrity()
        {
            bool ok = true;
            ok &= XLength.DataBasicCheckIntegrity();
            ok &= YLength.DataBasicCheckIntegrity();


            HasErrors = !ok;
            return ok;
        }
        public Data XLength { get; set; }
        public Data YLength { get; set; }
    }
}
