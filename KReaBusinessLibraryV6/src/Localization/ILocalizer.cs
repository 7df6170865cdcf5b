namespace KReaBusinessLibraryV6.Localization
{
    /// <summary>
    /// Gives the text of a localization key in the active language.
    /// </summary>
    public interface ILocalizer
    {
        /// <summary>
        /// Text of the key <paramref name="code"/> in the resource group <paramref name="group"/>
        /// (controls by default).
        /// </summary>
        string this[string code, LocalizedGroup group = LocalizedGroup.Controls] { get; }
    }
}
