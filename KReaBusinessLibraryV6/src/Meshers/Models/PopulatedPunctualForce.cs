/*
 * Extends PopulatedMeshNode with sixteen settable MessagePack-keyed values for a point force;
 * construction only passes the index and coordinates to the base.
 */
using MessagePack;
namespace KReaBusinessLibraryV6.Meshers.Models;

[MessagePackObject]
public class PopulatedPunctualForce : PopulatedMeshNode
{
    /// <summary>
    /// Base and derived members share one MessagePack key space, so keys 15 to 30 must not repeat
    /// any key PopulatedMeshNode uses.
    /// </summary>
    [Key(15)]
    public bool UtiliseEuler { get; set; }

    [Key(16)]
    public double Psi { get; set; }

    [Key(17)]
    public double Theta { get; set; }

    [Key(18)]
    public double Phi { get; set; }

    [Key(19)]
    public double Kx { get; set; }

    [Key(20)]
    public double Ky { get; set; }

    [Key(21)]
    public double Kz { get; set; }

    [Key(22)]
    public double Krx { get; set; }

    [Key(23)]
    public double Kry { get; set; }

    [Key(24)]
    public double Krz { get; set; }

    [Key(25)]
    public double Qx { get; set; }

    [Key(26)]
    public double Qy { get; set; }

    [Key(27)]
    public double Qz { get; set; }

    [Key(28)]
    public double Mx { get; set; }

    [Key(29)]
    public double My { get; set; }

    [Key(30)]
    public double Mz { get; set; }

    /// <summary>
    /// The other properties keep their defaults until set, since only the index and coordinates go
    /// through here.
    /// </summary>
    [SerializationConstructor]
    public PopulatedPunctualForce(int index, double x, double y, double z) : base(index, x, y, z)
    {
    }
}
