namespace KReaBusinessLibraryV6.Snapshots
{
    /// <summary>
    /// Result shown as iso-values on a 3D wall: displacements, moments, forces and stresses;
    /// each Screen variant is its base result taken on the screen.
    /// </summary>
    public enum EnumTypeResultIso
    {
        Ux,
        Uy,
        Uz,
        Un,
        Mxx,
        Myy,
        Nxx,
        Nyy,
        Sx,
        Sy,
        MxxScreen,
        MyyScreen,
        NxxScreen,
        NyyScreen,
        SxScreen,
        SyScreen
    }
}
