namespace KReaBusinessLibraryV6.Localization
{
    /// <summary>
    /// Language of the program and of its printed outputs.
    /// </summary>
    public enum EnumProgramLanguage
    {
        French,
        English
    }
}
