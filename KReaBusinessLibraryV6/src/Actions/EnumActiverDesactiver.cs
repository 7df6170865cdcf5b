namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Nature d'une action désactivable : activation, désactivation ou modification d'une action existante, création.
    /// </summary>
    public enum EnumActiverDesactiver
    {
        Activer,
        Desactiver,
        Modifier,
        Creer,
        None
    }
}
