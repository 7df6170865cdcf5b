using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Results that can be drawn as a chart along the wall.
    /// </summary>
    public interface IChartable
    {
        /// <summary>
        /// Level where the chart starts (null when there is nothing to draw).
        /// </summary>
        Data StartValue { get; }
    }
}
