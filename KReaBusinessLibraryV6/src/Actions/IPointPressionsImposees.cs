namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Marque un point de pressions des terres imposées.
    /// </summary>
    public interface IPointPressionsImposees
    {
    }
}
