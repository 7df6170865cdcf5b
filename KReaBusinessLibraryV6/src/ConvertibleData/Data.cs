/*
 * Holds one numeric input or result with its name, data type and void flag, and converts it to and
 * from on-screen text in the active unit system. Typed text stays in InputString and is shown as
 * typed until CheckDataFormat parses it through TrySetValueFromDisplay. Parsing rounds the value
 * at the display precision, converts it back to stored units and hands a new Data to the caller.
 * Assigning Value always clears InputString and the void flag, so many methods here order their
 * assignments around that side effect. DataHelper adds rounding, null-or-void tests, min/max picks
 * and validation helpers.
 */
using System;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Localization;
using EnumProgramName = KReaBusinessLibraryV6.Configuration.EnumProgram;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    [System.ComponentModel.DefaultProperty("Value")]
    public class Data
    {
        /// <summary>
        /// ErrorMessages must be non-null from the start because HasErrors and CopyFrom use it
        /// without a null check.
        /// </summary>
        public Data()
        {
            ErrorMessages = new ErrorMessages();
            IsMandatoryField = true;
            _dataValue = 0.0;
            IsVoid = true;
            InputString = string.Empty;
            _editionPrefix = string.Empty;
            _editionSuffix = string.Empty;
        }

        /// <summary>
        /// isVoid is applied after this(), so a caller can create a non-void Data holding 0 without
        /// assigning Value.
        /// </summary>
        public Data(string name, EnumDataType dataTypeName, bool isPerLinearUnit = false, bool isVoid = true) : this()
        {
            Name = name;
            DataTypeName = dataTypeName;
            IsPerLinearUnitData = isPerLinearUnit;
            IsVoid = isVoid;
        }

        /// <summary>
        /// Value is assigned last, and its setter clears the void flag set by the chained
        /// constructor, so this constructor always yields a non-void Data.
        /// </summary>
        public Data(string name, double value, EnumDataType dataTypeName, bool isPerLinearUnit = false) : this(name, dataTypeName, isPerLinearUnit)
        {
            Value = value;
        }

        /// <summary>
        /// Does not chain to the default constructor; CopyFrom supplies the error list, input text
        /// and flags instead. A null source gives a void Data holding 0.
        /// </summary>
        public Data(Data data)
        {
            _editionSuffix = string.Empty;
            _editionPrefix = string.Empty;
            CopyFrom(data);
        }

        public string Name { get; set; }

        public double Value
        {
            get { return _dataValue; }
            set
            {
                // NaN throws NotFiniteNumberException when the program is KReaV5 and is stored as
                // 0 for any other program; infinities pass through.
                if (double.IsNaN(value))
                {
                    if (Configuration.ProgramName == EnumProgramName.KReaV5) throw new NotFiniteNumberException(value);
                    value = 0;
                }
                _dataValue = value;
                // Any assignment, even 0, makes the data non-void and drops pending typed text, so
                // code that wants a void 0 must set IsVoid after Value.
                IsVoid = false;
                InputString = null;
            }
        }

        /// <summary>
        /// Value in the active unit system, rounded at that system's precision: precision 2 and a
        /// converted 3.14159 give 3.14.
        /// </summary>
        [XmlIgnore]
        public double ValueForChartControl => DataHelper.ScientificRound(UnitConverter.Instance.Convert(Value, DataTypeName), DisplayPrecision);

        public EnumDataType DataTypeName { get; set; }
        public bool IsMandatoryField { get; set; }
        public bool IsVoid { get; set; }

        public bool IsPerLinearUnitData { get; set; }

        public string InputString { get; set; }

        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }

        [XmlIgnore]
        public bool HasErrors => ErrorMessages.HasError;

        /// <summary>
        /// Digits after the decimal point for this data type in the active unit system; 0 when the
        /// type has no entry.
        /// </summary>
        [XmlIgnore]
        private int DisplayPrecision => ProgramDataTypes.Instance.GetPrecision(DataTypeName, UnitConverter.ActiveUnitSystem);

        [XmlIgnore]
        public string DisplayValue
        {
            get
            {
                // Raw typed text takes precedence over the stored number until validation clears
                // InputString; a void data shows empty text.
                if (InputString != null)
                    return InputString;
                return IsVoid ? string.Empty : GetFormatedValue(Value);
            }
        }

        /// <summary>
        /// 02/02/2018: Méthode pour le format des sorties du logiciel K-RÉA/AM-RETAIN l'arrondi l'affichage à "n" chiffres après la virgule
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="converted"></param>
        /// <returns></returns>
        private string GetFormatedValue(double dValue, bool converted = true)
        {
            // The stored Value, not the argument, is converted; both callers pass Value, so the
            // argument only matters when converted is false.
            if (converted)
            {
                dValue = UnitConverter.Instance.Convert(Value, DataTypeName);
            }
            // Magnitudes from 9999999 up, and non-zero dimensionless magnitudes below 0.000001,
            // switch to scientific notation: 12345678 formats as 1.2345678E+007.
            if (Math.Abs(dValue) >= 9999999 || (Math.Abs(dValue) < 0.000001 && dValue != 0 && (DataTypeName == EnumDataType.SansUnite || DataTypeName == EnumDataType.SansUniteNonFormate)))
            {
                return dValue.ToString("0.########E+000");
            }
            // Otherwise the value is rounded first. Precision 1 to 8 then prints exactly that many
            // decimals, so precision 3 turns 2.5 into 2.500. Precision 0, or 9 and above, uses up
            // to nine optional decimals, so precision 0 turns 3.4 into 3.
            dValue = DataHelper.ScientificRound(dValue, DisplayPrecision);
            var dString = "0";
            if (DisplayPrecision > 0 && DisplayPrecision < 9)
            {
                dString = "0.";
                for (int i = 0; i < DisplayPrecision; i++) dString += "0";
            }
            else dString += ".#########";
            return dValue.ToString(dString);
        }

        /// <summary>
        /// Le libellé de l'unité en cours d'utilisation pour la donnée désignée.
        /// </summary>
        [XmlIgnore]
        public string UnitLabel => ProgramDataTypes.Instance.GetUnitLabel(DataTypeName, UnitConverter.ActiveUnitSystem, IsPerLinearUnitData);

        [XmlIgnore]
        public string DisplayValueAndUnit
        {
            get
            {
                // Errors or a void value show a dash instead of a stale or empty number.
                if (HasErrors || IsVoid) return "-";
                return DisplayValue + " " + UnitLabel;
            }
        }

        [XmlIgnore]
        public string DisplayValueAndUnitWithoutConvert
        {
            get
            {
                if (InputString != null)
                    return InputString;
                // Same choice as DisplayValue, but the stored value is formatted without unit
                // conversion and no unit label is appended.
                return IsVoid ? string.Empty : GetFormatedValue(Value, false);
            }
        }

        [XmlIgnore]
        public string EditionDisplayValueAndUnit
        {
            get
            {
                if (HasErrors || IsVoid) return "-";
                // Parts are joined by single spaces, so an empty prefix or suffix still leaves a
                // leading or trailing space.
                return EditionPrefix + " " + DisplayValue + " " + UnitLabel + " " + EditionSuffix;
            }
        }

        [XmlIgnore]
        public string DisplayUnitAndValue
        {
            get
            {
                if (HasErrors || IsVoid) return "-";
                // With no unit label the bracket part is dropped, giving " = 3.14" with a leading
                // space.
                return (UnitLabel == string.Empty ? string.Empty : "[" + UnitLabel + "]") + " = " + DisplayValue;
            }
        }

        public string ToStringExportsCalcul()
        {
            // Rounds the stored, unconverted Value at the active system's precision and formats it
            // with the invariant culture, so the decimal separator is a dot whatever the user's
            // culture.
            return Convert.ToString(DataHelper.ScientificRound(Value, DisplayPrecision), System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        private double _dataValue;

        private string _editionPrefix;

        [XmlIgnore]
        public string EditionPrefix
        {
            get { return _editionPrefix; }
            set { _editionPrefix = value; }
        }

        [XmlIgnore]
        public string EditionSuffix
        {
            get { return _editionSuffix; }
            set { _editionSuffix = value; }
        }

        private string _editionSuffix;

        /// <summary>
        /// Parses display text into a new Data without touching this instance. Null or empty text
        /// gives a void copy. Other text goes through formula evaluation, is parsed in the current
        /// culture, rounded at the display precision and converted back to stored units: at
        /// precision 2, 1.236 rounds to 1.24 before ConvertBack. Returns false with data null when
        /// the text can't be parsed.
        /// </summary>
        public bool TrySetValueFromDisplay(string inputValue, out Data data)
        {
            var done = false;
            data = null;
            if (string.IsNullOrEmpty(inputValue))
            {
                // Initializer order matters: the Value setter clears IsVoid, so IsVoid = true must
                // come after it.
                data = new Data(this)
                {
                    Value = 0,
                    IsVoid = true
                };
                done = true;
            }
            else
            {
                inputValue = DataHelper.EvalCalculInputFormulas(inputValue);
                double testValue;
                if (double.TryParse(inputValue.Trim(), out testValue))
                {
                    data = new Data(this)
                    {
                        Value = UnitConverter.Instance.ConvertBack(DataHelper.ScientificRound(testValue, DisplayPrecision), DataTypeName)
                    };
                    done = true;
                }
            }
            return done;
        }

        /// <summary>
        /// Applies display text to this instance when it parses and keeps the text in InputString;
        /// unparsable text leaves everything unchanged.
        /// </summary>
        public void SetValue(string inputValue)
        {
            if (TrySetValueFromDisplay(inputValue, out var data))
            {
                if (data.IsVoid)
                {
                    Value = 0;
                    // Set after Value because the setter clears the void flag.
                    IsVoid = true;
                }
                else
                {
                    Value = data.Value;
                    IsVoid = false;
                }
                // Set last because each Value assignment above clears InputString; afterwards
                // DisplayValue shows this text rather than the formatted number.
                InputString = inputValue;
            }
        }

        public void SaveInputValue(string inputValue)
        {
            // Only records typed text for later validation and leaves Value untouched; inputValue
            // must not be null because Trim is called on it.
            InputString = inputValue.Trim();
        }

        public void CopyFrom(Data anotherData)
        {
            // Errors and input text are reset first. A null or void source then leaves a void 0,
            // keeping the source's name, type, errors and edition text when it exists.
            ErrorMessages = new ErrorMessages();
            InputString = null;
            if (anotherData == null || anotherData.IsVoid)
            {
                Value = 0;
                IsVoid = true;
                IsMandatoryField = true;
                EditionPrefix = string.Empty;
                EditionSuffix = string.Empty;
                if (anotherData != null)
                {
                    Name = anotherData.Name;
                    DataTypeName = anotherData.DataTypeName;
                    ErrorMessages.AddRange(anotherData.ErrorMessages);
                    EditionPrefix = anotherData.EditionPrefix;
                    EditionSuffix = anotherData.EditionSuffix;
                }
            }
            else
            {
                // Value is assigned before InputString because its setter clears the input text
                // that is copied next.
                Value = anotherData.Value;
                IsVoid = anotherData.IsVoid;
                InputString = anotherData.InputString;
                IsMandatoryField = anotherData.IsMandatoryField;
                IsPerLinearUnitData = anotherData.IsPerLinearUnitData;
                Name = anotherData.Name;
                DataTypeName = anotherData.DataTypeName;
                EditionPrefix = anotherData.EditionPrefix;
                EditionSuffix = anotherData.EditionSuffix;
                ErrorMessages.AddRange(anotherData.ErrorMessages);
            }
        }

        public bool IsSameValue(Data otherData)
        {
            // Compares stored values with an absolute tolerance of 1e-10, ignoring void flags and
            // units; otherData must not be null.
            return Math.Abs(Value - otherData.Value) < 0.0000000001;
        }
    }

    public static class DataHelper
    {
        /// <summary>
        /// Rounds half away from zero, so 2.5 at precision 0 gives 3 and -2.5 gives -3. A zero
        /// result is returned as literal 0, so -0.001 at precision 2 comes back as positive rather
        /// than negative zero.
        /// </summary>
        public static double ScientificRound(this double figure, int precision = 0)
        {
            var rtn = Math.Round(figure, precision, MidpointRounding.AwayFromZero);
            return rtn == 0 ? 0 : rtn;
        }

        /// <summary>
        /// Reuses an existing instance and keeps its value, or creates one, void unless isVoid is
        /// false (then 0). Either way it returns the same object it was given when that object is
        /// not null. The type defaults to a level (DistanceCote).
        /// </summary>
        public static Data GetInitializedData(this Data data, string symbol, EnumDataType type = EnumDataType.DistanceCote, bool isPerUnit = false, bool isVoid = true)
        {
            Data d;
            if (data == null) d = new Data(symbol, type, isPerUnit, isVoid);
            else
            {
                d = data;
                d.DataTypeName = type;
                d.IsPerLinearUnitData = isPerUnit;
                d.Name = symbol;
            }
            return d;
        }

        public static Data GetInitializedData(this Data data, string symbol, double value, EnumDataType type, bool isPerUnit = false)
        {
            // Both paths end non-void, because the Value assignment below clears IsVoid even on a
            // newly created void instance.
            var d = GetInitializedData(data, symbol, type, isPerUnit);
            d.Value = value;
            return d;
        }

        /// <summary>
        /// Brings plain numbers into the current culture's form and evaluates anything else as a
        /// formula.
        /// </summary>
        public static string EvalCalculInputFormulas(string input)
        {
            try
            {
                double testValue;
                // A decimal separator longer than one character makes Convert.ToChar throw, which
                // the catch turns into unchanged input.
                var inputSep = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                if (inputSep != '.')
                {
                    // In a culture using a comma, "1.5" becomes "1,5", so a typed dot is read as
                    // the decimal point and never as a group separator.
                    input = input.Trim()
                        .Replace('.', inputSep);
                }
                if (double.TryParse(input, out testValue)) return input;
                // Formula results come back in the current culture, like plain numbers, since the
                // caller parses them with it. Any exception returns the input unchanged, and the
                // caller's TryParse then decides.
                return StringToFormula.EvalWithException(input).ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return input;
            }

        }

        /// <summary>
        /// Picks by absolute value, and null or void operands lose. Ties return data1, and with
        /// wantMax, -5 against 3 returns the -5 data. When both are null or void, data2 is returned
        /// as it is.
        /// </summary>
        public static Data GetMinOrMaxData(Data data1, Data data2, bool wantMax = true)
        {
            if (data1 == null) return data2;
            if (data1.IsVoid) return data2;
            if (data2 == null) return data1;
            if (data2.IsVoid) return data1;
            if (wantMax) return Math.Abs(data2.Value) > Math.Abs(data1.Value) ? data2 : data1;
            return Math.Abs(data2.Value) < Math.Abs(data1.Value) ? data2 : data1;
        }

        public static bool IsNullOrVoid(this Data data)
        {
            return data == null || data.IsVoid;
        }

        /// <summary>
        /// Méthode pour vérifier le format des entés et si vide
        /// </summary>
        public static Data CheckDataFormat(this Data data, ErrorMessages errorMessages = null, string param = "")
        {
            return CheckDataFormatBase(data, errorMessages, param);
        }

        /// <summary>
        /// Méthode pour vérifier le format des entés et si vide passage en paramètre de la localization
        /// </summary>
        private static Data CheckDataFormatBase(Data data, ErrorMessages errorMessages, string param = "")
        {
            if (data == null) return null;
            Data datum = null;
            data.ErrorMessages.Clear();
            // Only an empty string counts as missing. A null InputString means the value was set
            // directly or already validated, so data itself is returned.
            if (data.IsMandatoryField && data.InputString == string.Empty)
            {
                if (string.IsNullOrEmpty(param))
                {
                    errorMessages?.Add("CommonErrors.ErreurChampObligatoire");
                    data.ErrorMessages.Add("CommonErrors.ErreurChampObligatoire");
                }
                else
                {
                    // With a parameter name, the localized template is formatted right away,
                    // whereas the plain case stores the localization key.
                    string paramformat = string.Format(Project.Localizer["CommonErrors.ErreurChampObligatoireAvecParametre", LocalizedGroup.Erreurs], param);
                    errorMessages?.Add(paramformat);
                    data?.ErrorMessages.Add(paramformat);
                }
            }
            else if (data.InputString == null) datum = data;
            else
            {
                // Non-mandatory empty text also reaches here and parses to a void copy; unparsable
                // text returns null with a format error.
                data.TrySetValueFromDisplay(data.InputString, out var dataFormatted);
                if (dataFormatted == null)
                {
                    errorMessages?.Add("CommonErrors.ErreurFormat");
                    data.ErrorMessages.Add("CommonErrors.ErreurFormat");
                    return null;
                }
                datum = dataFormatted;
                // The copy is made from data, and when data is void, CopyFrom's void branch does
                // not carry IsPerLinearUnitData, so it is restored here.
                datum.IsPerLinearUnitData = data.IsPerLinearUnitData;
                // Clears the pending text so a later check takes the null-input path; data's own
                // Value is not updated here, and DataBasicCheckIntegrity copies datum back into
                // it.
                data.InputString = null; //après vérification
            }
            return datum;
        }

        /// <summary>
        /// Picks the element with the greatest absolute chart value, meaning converted and rounded,
        /// and ties go to the later element: for 2, -5, 5 the third wins. An empty array yields a
        /// new void Data, and a null element throws.
        /// </summary>
        public static Data GetMaxAbsoluteValueFromDatas(Data[] data)
        {
            Data finalData = new Data();
            var maxVal = double.NaN;

            foreach (Data var in data)
            {
                // NaN marks the starting state; double.Equals, unlike ==, treats NaN as equal to
                // NaN, so this test catches it.
                if (maxVal.Equals(double.NaN))
                {
                    maxVal = Math.Abs(var.ValueForChartControl);
                }
                maxVal = Math.Max(maxVal, Math.Abs(var.ValueForChartControl));

                if (maxVal == Math.Abs(var.ValueForChartControl))
                {
                    finalData = var;
                }
            }

            return finalData;
        }

        public static bool DataBasicCheckIntegrity(this Data data)
        {
            // On a non-void result, copies it back into data, which also replaces data's errors
            // and clears its input text. A void or failed result adds the mandatory-field error
            // and returns false, even for a field that is not mandatory.
            var newData = CheckDataFormat(data, null);
            if (!IsNullOrVoid(newData))
            {
                data.CopyFrom(newData);
                return true;
            }
            data.ErrorMessages.Add("CommonErrors.ErreurChampObligatoire");
            return false;
        }
    }
}
