namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Results that can be drawn as a chart along the wall.
    /// </summary>
    public interface IChartable
    {
    }
}
