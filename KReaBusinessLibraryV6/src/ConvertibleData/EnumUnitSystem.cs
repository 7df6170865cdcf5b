namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// Unit system in which data are displayed and typed.
    /// </summary>
    public enum EnumUnitSystem
    {
        MetricSystem1_KN
    }
}
