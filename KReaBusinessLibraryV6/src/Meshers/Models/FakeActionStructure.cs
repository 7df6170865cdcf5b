/*
 * A settable data carrier for a structure action built on FakeKreaAction; its constructor only
 * fixes the action type.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Meshers.Models;

public class FakeActionStructure : FakeKreaAction
{
    public double Height { get; set; }

    public Section3D Section { get; set; }

    public double Temperature { get; set; }

    public bool Anisitropie { get; set; }

    public EnumLiaisonEcran LiaisonEcran { get; set; }

    public FakeActionStructure() : base()
    {
        // Runs after base(), overriding any value the base set.
        TypeAction = EnumActions.Structure3d;
    }
}
