namespace KReaBusinessLibraryV6.Snapshots
{
    /// <summary>
    /// Groups of 3D results; each EnumSubResults3D member names its group with ResultParent.
    /// </summary>
    public enum EnumResults3D
    {
        DeplacementU,
        DeplacementdU,
        DeplacementNormalUn,
        DeplacementNormaldUn,
        EffortsPoutre,
        EffortsPlaque
    }
}
