namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// Converts a stored value to the active unit system and back. Values are stored in the units
    /// of MetricSystem1_KN, the only unit system, so they convert as they are.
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
            return value;
        }

        /// <summary>
        /// Value of the active unit system back to the stored unit.
        /// </summary>
        public double ConvertBack(double value, EnumDataType dataType)
        {
            return value;
        }
    }
}
