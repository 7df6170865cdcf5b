namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Effet d'une charge permanente : favorable ou défavorable.
    /// </summary>
    public enum EnumNatureChargeFavorableDefavorable
    {
        Favorable,
        Defavorable
    }
}
