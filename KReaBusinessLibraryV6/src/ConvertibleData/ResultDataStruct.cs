/*
 * Immutable result value formatted like Data, but with no typed text, void state or errors, so
 * DisplayValue always shows the converted number; the helper appends the active unit label after a
 * space.
 */
using System;
using System.Collections.Generic;


namespace KReaBusinessLibraryV6.ConvertibleData
{
    public static class ResultDataStructHelper
    {
        public static string GetDisplayValueWithUnit(ResultDataStruct data)
        {
            var unitLabel = ProgramDataTypes.Instance.GetUnitLabel(data.DataTypeName, UnitConverter.ActiveUnitSystem, data.IsPerLinearUnitData);
            return data.DisplayValue + " " + unitLabel;
        }
    }

    public readonly struct ResultDataStruct
    {

        public double Value { get; }
        public string Name { get; }

        public EnumDataType DataTypeName { get; }
        public bool IsPerLinearUnitData { get; }

        public ResultDataStruct(double val, string name, EnumDataType dataTypeName,
            bool isPerLinearUnitData = false)
        {
            Value = val;
            Name = name;
            DataTypeName = dataTypeName;
            IsPerLinearUnitData = isPerLinearUnitData;

        }
        
        public string DisplayValue => GetFormatedValue(Value);

        public double ValueForChartControl => DataHelper.ScientificRound(
            UnitConverter.Instance.Convert(Value, DataTypeName),
            ProgramDataTypes.Instance.GetPrecision(DataTypeName, UnitConverter.ActiveUnitSystem));

        /// <summary>
        /// Shared by all instances and keyed by data type and precision, so each format string is
        /// built once per pair.
        /// </summary>
        private static readonly Dictionary<(EnumDataType, int), string> FormatCache = new Dictionary<(EnumDataType, int), string>();
        
        private string GetFormatedValue(double dValue, bool converted = true)
        {
            if (converted)
            {
                dValue = UnitConverter.Instance.Convert(Value, DataTypeName);
            }
            
            // Same rules as Data: from 9999999 up, or tiny non-zero dimensionless values, use
            // scientific notation. Other values are rounded and printed with exactly precision
            // decimals for 1 to 8 (precision 3 gives "0.000"), or with up to nine optional
            // decimals.
            int precision = ProgramDataTypes.Instance.GetPrecision(DataTypeName, UnitConverter.ActiveUnitSystem);
            if (Math.Abs(dValue) >= 9999999 || (Math.Abs(dValue) < 0.000001 && dValue != 0 && (DataTypeName == EnumDataType.SansUnite || DataTypeName == EnumDataType.SansUniteNonFormate)))
            {
                return dValue.ToString("0.########E+000");
            }
            dValue = DataHelper.ScientificRound(dValue, precision);
            
            var key = (DataTypeName, precision);
            if (!FormatCache.TryGetValue(key, out var dString))
            {
                dString = precision > 0 && precision < 9 
                    ? "0." + new string('0', precision)
                    : "0.#########";
                FormatCache[key] = dString;
            }
            return dValue.ToString(dString);
        }
    }
}
