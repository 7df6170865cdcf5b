namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Mode de travail d'un appui : unilatéral (un seul sens d'effort) ou bilatéral.
    /// </summary>
    public enum EnumModeTravail
    {
        Unilateral,
        Bilateral
    }
}
