/*
 * A MessagePack-serialized mesh triangle: an index and three node references given at
 * construction, plus settable material, thickness, thermal and soil values keyed 4 to 14.
 */
using MessagePack;
namespace KReaBusinessLibraryV6.Meshers.Models;

[MessagePackObject]
public class PopulatedMeshTriangle
{
    /// <summary>
    /// MessagePack builds instances through this constructor when reading, since the type has no
    /// parameterless one.
    /// </summary>
    [SerializationConstructor]
    public PopulatedMeshTriangle(int index, PopulatedMeshNode node1, PopulatedMeshNode node2, PopulatedMeshNode node3)
    {
        Index = index;
        Node1 = node1;
        Node2 = node2;
        Node3 = node3;
    }

    /// <summary>
    /// The private setter leaves Index changeable only inside this class once built.
    /// </summary>
    [Key(0)]
    public int Index { get; private set; }
	 [Key(1)]
    public PopulatedMeshNode Node1 { get; set; }
	 [Key(2)]
    public PopulatedMeshNode Node2 { get; set; }
	 [Key(3)]
    public PopulatedMeshNode Node3 { get; set; }

    [Key(4)]
    public bool IsActif { get; set; }

    [Key(5)]
    public int TypeJoi { get; set; }

    [Key(6)]
    public double ModuleYoung { get; set; }

    [Key(7)]
    public double CoefficientPoisson { get; set; }

    [Key(8)]
    public double Epaisseur { get; set; }

    [Key(9)]
    public double PoidsSurfacique { get; set; }
	 [Key(10)]
    public double Temperature { get; set; }
	 [Key(11)]
    public double CoefficientDilatationThermiqueLineaire { get; set; }

    [Key(12)]
    public int SolBase { get; set; }

    [Key(13)]
    public int SolInterieur { get; set; }

    [Key(14)]
    public int SolExterieur { get; set; }
}
