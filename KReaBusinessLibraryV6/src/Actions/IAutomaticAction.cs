namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Marque une action créée automatiquement par le programme (coefficients MEL, options Kranz, séisme).
    /// </summary>
    public interface IAutomaticAction
    {
    }
}
