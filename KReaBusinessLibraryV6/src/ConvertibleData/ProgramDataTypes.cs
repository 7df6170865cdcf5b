/*
 * Process-wide table of data types built by KReaDataTypes, answering the unit label and the
 * precision for a data type in a given unit system.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    public sealed class ProgramDataTypes
    {
        #region Singleton

        private static ProgramDataTypes _Instance = new ProgramDataTypes();

        public static ProgramDataTypes Instance
        {
            get { return _Instance ?? (_Instance = new ProgramDataTypes()); }
        }
        #endregion

        public Dictionary<EnumDataType, DataType> DataTypes { get; set; }

        public ProgramDataTypes()
        {
            //Initialise K-REA types
            DataTypes = KReaDataTypes.InitializeProgramDataTypes();
        }

        public DataTypeUnitSystemDetailWithLength GetDataTypeUnitSystemDetail(EnumDataType dataType, EnumUnitSystem unitSystemName)
        {
            DataType defaultDataType;
            // Looks in the singleton's table, not this instance's. An unknown data type gives
            // null, but a known type lacking the unit system makes the indexer throw
            // KeyNotFoundException.
            Instance.DataTypes.TryGetValue(dataType, out defaultDataType);
            return defaultDataType?.DataTypeUnitSystemDetails[unitSystemName];
        }


        public string GetUnitLabel(EnumDataType dataType, EnumUnitSystem unitSystemName, bool isPerLinearUnit)
        {
            var dataTypeUnitSystemDetail = GetDataTypeUnitSystemDetail(dataType, unitSystemName);
            string unit = dataTypeUnitSystemDetail == null ? string.Empty : (isPerLinearUnit ? dataTypeUnitSystemDetail.UnitLabelPerLength : dataTypeUnitSystemDetail.UnitLabel);
            var screenLength = GetDataTypeUnitSystemDetail(EnumDataType.LongueurUnitaireEcran, unitSystemName);
            // Per-linear-unit labels get the screen length unit label appended, unless the label
            // is empty or the screen length type has no entry.
            if ((unit != string.Empty) && (screenLength != null) && isPerLinearUnit)
            {
                unit += screenLength.UnitLabel;
            }

            return unit;
        }

        public int GetPrecision(EnumDataType dataType, EnumUnitSystem unitSystemName)
        {
            var dataTypeUnitSystemDetail = GetDataTypeUnitSystemDetail(dataType, unitSystemName);
            // Unknown data types default to 0 decimals.
            return dataTypeUnitSystemDetail?.Precision ?? 0;
        }
    }
}
