namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Nature d'une charge : permanente ou variable.
    /// </summary>
    public enum EnumNatureChargePermanenteVariable
    {
        Permanente,
        Variable
    }
}
