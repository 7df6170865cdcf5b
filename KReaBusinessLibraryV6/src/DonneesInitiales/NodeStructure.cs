/*
 * Holds one numbered node as three Data values: an integer Number and X and Y coordinates typed as
 * DistanceCote, each built through DataHelper.GetInitializedData. The constructors differ only in
 * whether the number and the coordinates receive values.
 */
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class NodeStructure
    {
        public Data X { get; set; }
        public Data Y { get; set; }
        public Data Number { get; set; }

        public NodeStructure()
        {
            // X and Y are still null at this point, so passing them has the same effect as the
            // explicit null passed for Number.
            X = DataHelper.GetInitializedData(X, "X", EnumDataType.DistanceCote);
            Y = DataHelper.GetInitializedData(Y, "Y", EnumDataType.DistanceCote);
            Number = DataHelper.GetInitializedData((Data)null, "Number", EnumDataType.Entier);
        }

        public NodeStructure(int numNode, double x, double y)
        {
            Number = DataHelper.GetInitializedData((Data)null, "Number", numNode, EnumDataType.Entier);
            X = DataHelper.GetInitializedData(X, "X", x, EnumDataType.DistanceCote);
            Y = DataHelper.GetInitializedData(Y, "Y", y, EnumDataType.DistanceCote);
        }

        public NodeStructure(int numNode)
        {
            Number = DataHelper.GetInitializedData((Data)null, "Number", numNode, EnumDataType.Entier);
            X = DataHelper.GetInitializedData(X, "X", EnumDataType.DistanceCote);
            Y = DataHelper.GetInitializedData(Y, "Y", EnumDataType.DistanceCote);
        }

        public bool CheckIntegrity()
        {
            // The &= operator does not short-circuit, so all three values are checked even after
            // one of them fails.
            bool result = true;
            result &= DataHelper.DataBasicCheckIntegrity(Number);
            result &= DataHelper.DataBasicCheckIntegrity(X);
            result &= DataHelper.DataBasicCheckIntegrity(Y);
            return result;
        }
    }
}
