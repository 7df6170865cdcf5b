namespace KReaBusinessLibraryV6.Localization
{
    /// <summary>
    /// Key words and symbols of the data lines that describe actions (names kept as written in the
    /// lines).
    /// </summary>
    public enum DefineKeyWords
    {
        REMBLAI,
        DEFINITION,
        COEFFICIENT,
        VARIATION,
        NOM,
        z,
        zb,
        a,
        b
    }
}
