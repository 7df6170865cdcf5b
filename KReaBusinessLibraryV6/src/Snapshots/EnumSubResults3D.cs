/*
 * Lists the 3D result quantities. Each member's ResultParent attribute names the EnumResults3D
 * group it belongs to, so several members can share one group.
 */
namespace KReaBusinessLibraryV6.Snapshots
{
    /// <summary>
    /// 3D result quantities shown in plan views: displacements (U) and their increments over the
    /// phase (dU), beam forces and moments (NX...MZ), plate forces and moments per unit length (NXX...MXY).
    /// </summary>
    public enum EnumSubResults3D
    {
        /// <summary>
        /// U, U2D, UX, UY and UZ all fall in DeplacementU, and each d-prefixed twin falls in
        /// DeplacementdU.
        /// </summary>
        [ResultParent(Parent = EnumResults3D.DeplacementU)] U,
        [ResultParent(Parent = EnumResults3D.DeplacementdU)] dU,
        /// <summary>
        /// The normal displacements stand alone in their groups: Un in DeplacementNormalUn and dUn
        /// in DeplacementNormaldUn.
        /// </summary>
        [ResultParent(Parent = EnumResults3D.DeplacementNormalUn)] Un,
        [ResultParent(Parent = EnumResults3D.DeplacementNormaldUn)] dUn,
        [ResultParent(Parent = EnumResults3D.DeplacementU)] U2D,
        [ResultParent(Parent = EnumResults3D.DeplacementdU)] dU2D,
        [ResultParent(Parent = EnumResults3D.DeplacementU)] UX,
        [ResultParent(Parent = EnumResults3D.DeplacementdU)] dUX,
        [ResultParent(Parent = EnumResults3D.DeplacementU)] UY,
        [ResultParent(Parent = EnumResults3D.DeplacementdU)] dUY,
        [ResultParent(Parent = EnumResults3D.DeplacementU)] UZ,
        [ResultParent(Parent = EnumResults3D.DeplacementdU)] dUZ,
        /// <summary>
        /// All six beam quantities share EffortsPoutre.
        /// </summary>
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] NX,
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] VY,
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] VZ,
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] MX,
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] MY,
        [ResultParent(Parent = EnumResults3D.EffortsPoutre)] MZ,
        /// <summary>
        /// All six plate quantities share EffortsPlaque.
        /// </summary>
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] NXX,
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] NYY,
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] NXY,
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] MXX,
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] MYY,
        [ResultParent(Parent = EnumResults3D.EffortsPlaque)] MXY
    }
}
