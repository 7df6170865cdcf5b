/*
 * Groups a phasing result's mesh elements and forces into MessagePack-serialized lists that start
 * empty rather than null.
 */
using MessagePack;
using System.Collections.Generic;
namespace KReaBusinessLibraryV6.Meshers.Models;
/// <summary>
/// Integer keys fix field positions in the binary form; renumbering them breaks reading data
/// written earlier.
/// </summary>
[MessagePackObject]
public class PhasageResults
{
    [Key(0)]
    public List<PopulatedMeshTieRod> TieRods { get; set; } = new();
    [Key(1)]
    public List<PopulatedMeshNode> Nodes { get; set; } = new();
    [Key(2)]
    public List<PopulatedPunctualForce> PunctualForces { get; set; } = new();
    [Key(3)]
    public List<PopulatedMeshTriangle> Triangles { get; set; } = new();
    [Key(4)]
    public List<PopulatedMeshQuad> Quads { get; set; } = new();
    [Key(5)]
    public List<PopulatedMeshSegment> Segments { get; set; } = new();
    [Key(6)]
    public List<PopulatedSurfaceForce> SurfaceForces { get; set; } = new();
}
