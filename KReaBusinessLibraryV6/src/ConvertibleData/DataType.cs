/*
 * Describes how a data type is labelled and rounded in each unit system: DataType maps unit
 * systems to details holding a unit label, a per-length label and a decimal precision, which
 * ProgramDataTypes reads for display.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    public class DataType
    {
        public EnumDataType DataTypeName { get; set; }
        public Dictionary<EnumUnitSystem, DataTypeUnitSystemDetailWithLength> DataTypeUnitSystemDetails { get; set; }

        /// <summary>
        /// Leaves the details dictionary null; the other constructor creates an empty one.
        /// </summary>
        public DataType()
        {
        }

        public DataType(EnumDataType dataTypeName)
        {
            DataTypeName = dataTypeName;
            DataTypeUnitSystemDetails = new Dictionary<EnumUnitSystem, DataTypeUnitSystemDetailWithLength>();
        }
    }

    public class DataTypeUnitSystemDetail
    {
        public EnumUnitSystem UnitSystemName { get; set; }
        public string UnitLabel { get; set; }
        public int Precision { get; set; }

        public DataTypeUnitSystemDetail()
        {
        }

        public DataTypeUnitSystemDetail(EnumUnitSystem unitSystemName, string unitLabel, int precision)
        {
            UnitSystemName = unitSystemName;
            UnitLabel = unitLabel;
            Precision = precision;
        }
    }

    public class DataTypeUnitSystemDetailWithLength : DataTypeUnitSystemDetail
    {
        /// <summary>
        /// Used instead of UnitLabel when the data is per linear unit; ProgramDataTypes appends the
        /// screen length unit label to it.
        /// </summary>
        public string UnitLabelPerLength { get; set; }

        public DataTypeUnitSystemDetailWithLength(EnumUnitSystem unitSystemName, string unitLabel, string unitLabelPerLength,
            int precision) : base(unitSystemName, unitLabel, precision)
        {
            UnitLabelPerLength = unitLabelPerLength;
        }
        //for dimensions only
        public DataTypeUnitSystemDetailWithLength(EnumUnitSystem unitSystemName, string uniqueUnitLabel,
    int precision) : base(unitSystemName, uniqueUnitLabel, precision)
        {
            // A single label serves both plain and per-length display.
            UnitLabelPerLength = uniqueUnitLabel;
        }

    }
}
