namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Marque une action de surcharge appliquée au terrain (Boussinesq, Caquot, Graux).
    /// </summary>
    public interface IActionSurcharge
    {
    }
}
