namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Marque une action de lierne (2D ou 3D) qui se dessine comme une lierne.
    /// </summary>
    public interface IDrawableLierne
    {
    }
}
