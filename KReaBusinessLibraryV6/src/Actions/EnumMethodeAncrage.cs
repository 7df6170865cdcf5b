namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Méthode de mise en place d'un ancrage : directe, ou en deux temps (précontrainte modifiée ensuite).
    /// </summary>
    public enum EnumMethodeAncrage
    {
        MiseEnPlace,
        EnDeuxTemps
    }
}
