namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// Converts a stored value to the active unit system and back, with the factor of the data
    /// type's unit details in that system.
    /// </summary>
    public sealed class UnitConverter
    {
        /// <summary>
        /// The single instance.
        /// </summary>
        public static UnitConverter Instance { get; } = new UnitConverter();

        /// <summary>
        /// Unit system used to display and type values.
        /// </summary>
        public static EnumUnitSystem ActiveUnitSystem { get; } = EnumUnitSystem.MetricSystem1_KN;

        private UnitConverter()
        {
        }

        /// <summary>
        /// Stored value to the active unit system.
        /// </summary>
        public double Convert(double value, EnumDataType dataType)
        {
            return value * GetFactor(dataType);
        }

        /// <summary>
        /// Value of the active unit system back to the stored unit.
        /// </summary>
        public double ConvertBack(double value, EnumDataType dataType)
        {
            return value / GetFactor(dataType);
        }

        private static double GetFactor(EnumDataType dataType)
        {
            // A type with no details converts as it is.
            return ProgramDataTypes.Instance.GetDataTypeUnitSystemDetail(dataType, ActiveUnitSystem)?.Factor ?? 1.0;
        }
    }
}
