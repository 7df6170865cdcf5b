// Stand-in for the host design program's shared enums (ScageBusinessLibrary.Shared and
// ScageBusinessLibrary.Wall), which can't be had.
namespace ScageBusinessLibrary.Shared
{
    /// <summary>
    /// Side of the wall.
    /// </summary>
    public enum EnumSide
    {
        Left,
        Right
    }

    /// <summary>
    /// Design situation of an ultimate limit state.
    /// </summary>
    public enum EnumUlsSituation
    {
        Fundamental,
        Accidental,
        Seismic
    }
}

namespace ScageBusinessLibrary.Wall
{
    /// <summary>
    /// Which wall of a double-wall project is read.
    /// </summary>
    public enum EnumWallChoice
    {
        Wall1,
        Wall2
    }
}
