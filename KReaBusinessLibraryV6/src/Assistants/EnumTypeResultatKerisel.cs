namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Nature de la valeur lue dans les tables de Kérisel &amp; Absi : lue directement ou interpolée.
    /// </summary>
    public enum EnumTypeResultatKerisel
    {
        NonInterpole,
        Interpole
    }
}
