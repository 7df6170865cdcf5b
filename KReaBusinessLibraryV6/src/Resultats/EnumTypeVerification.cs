namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Type de vérification d'un résultat : état limite de service ou état limite ultime.
    /// </summary>
    public enum EnumTypeVerification
    {
        ELS,
        ELU
    }
}
