namespace KReaBusinessLibraryV6.Actions.Enums
{
    /// <summary>
    /// Kind of print snapshot: tells which parameter object of a Snapshot is used.
    /// </summary>
    public enum EnumSnapshotType
    {
        IsoValue,
        PlanView,
        SectionalResults,
        View3D
    }
}
