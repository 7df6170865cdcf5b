/*
 * Holds the output of a meshing step: nodes, segments, tie rods, quads and triangles with their
 * physical properties, plus lookup tables that link mesh ids, screens and actions to those
 * elements and to forces. Node setters round coordinates to six decimals, and each quad works out
 * its centroid on first read and keeps it. CheckIntegrity refills ErrorMessages from segment
 * lengths, and HasError reads that list. The nested formatter writes and reads MesherResults as a
 * 20-slot MessagePack array in key order, with slot 11 written as nil and skipped on read. The
 * parameter classes are plain property bags with no MessagePack attributes.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Meshers.Models;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Meshers
{
    /// <summary>
    /// Mesh node serialized with integer keys 0 to 14. MessagePack places each value at the array
    /// position of its key, so renumbering a key breaks data that was already stored.
    /// </summary>
    [MessagePackObject]
    public class PopulatedMeshNode
    {
        /// <summary>
        /// Coordinates pass through the rounding setters below, so a node built with x = 1.23456789
        /// stores 1.234568. Index has a private setter, so only this constructor sets it.
        /// </summary>
        [SerializationConstructor]
        public PopulatedMeshNode(int index, double x, double y, double z) { X = x; Y = y; Z = z; Index = index; }

        /// <summary>
        /// Quad.ToString embeds this text for each of its four nodes, so changes here also change
        /// quad output.
        /// </summary>
        public override string ToString() => $"Node {Index}: ({X}, {Y}, {Z}), Normal: ({NormalX}, {NormalY}, {NormalZ}), EffortRef: {EffortReference}, Raideur: {Raideur}, " +
            $"LimitePlastificationCompression: {LimitePlastificationCompression}, LimitePlastificationTraction: {LimitePlastificationTraction}, " +
            $"PalierCompressionActif: {PalierCompressionActif}, PalierTractionActif: {PalierTractionActif}, Decollement: {Decollement}, IsActif: {IsActif}";

        #region MessagePackProperty

        [Key(0)]
        public int Index { get; private set; }

        /// <summary>
        /// Starts at 0 until the constructor runs the X setter.
        /// </summary>
        private double _x;

        [Key(1)]
        public double X
        {
            get => _x;
            set
            {
                // Rounds to six decimals with Math.Round's default midpoint rule, which rounds to
                // even. For example, 2.0000004 becomes 2.0.
                double roundedValue = Math.Round(value, 6);

                // Writes only when IsAlmostEqualTo says the stored value differs from the rounded
                // one. A new value within that tolerance of the current one leaves the old value
                // in place.
                if (!_x.IsAlmostEqualTo(roundedValue))
                {
                    _x = roundedValue;
                }
            }
        }

        private double _y;

        [Key(2)]
        public double Y
        {
            get => _y;
            set
            {
                // Same rounding to six decimals as X.
                double roundedValue = Math.Round(value, 6);

                // Same skip-when-almost-equal rule as X, based on IsAlmostEqualTo.
                if (!_y.IsAlmostEqualTo(roundedValue))
                {
                    _y = roundedValue;
                }
            }
        }

        private double _z;

        [Key(3)]
        public double Z
        {
            get => _z;
            set
            {
                // Same rounding to six decimals as X.
                double roundedValue = Math.Round(value, 6);

                // Same skip-when-almost-equal rule as X.
                if (!_z.IsAlmostEqualTo(roundedValue))
                {
                    _z = roundedValue;
                }
            }
        }

        /// <summary>
        /// The normal components are stored as given, without the rounding that the coordinates
        /// get.
        /// </summary>
        [Key(4)] public double NormalX { get; set; }

        [Key(5)] public double NormalY { get; set; }

        [Key(6)] public double NormalZ { get; set; }

        [Key(7)] public double EffortReference { get; set; }

        [Key(8)] public double Raideur { get; set; }

        [Key(9)] public double LimitePlastificationCompression { get; set; }

        [Key(10)] public double LimitePlastificationTraction { get; set; }

        [Key(11)] public bool PalierCompressionActif { get; set; }

        [Key(12)] public bool PalierTractionActif { get; set; }

        /// <summary>
        /// Typed int here, while the tie rod's Decollement is a double, so values do not pass
        /// between the two without conversion.
        /// </summary>
        [Key(13)] public int Decollement { get; set; }

        [Key(14)] public bool IsActif { get; set; }

        #endregion MessagePackProperty
    }

    /// <summary>
    /// Line element between two nodes, with section and material values under keys 0 to 17.
    /// PopulatedMeshTieRod continues at key 18, so any new key here must avoid 18 to 23.
    /// </summary>
    [MessagePackObject]
    public class PopulatedMeshSegment
    {
        /// <summary>
        /// Stores references to the given node objects, not copies. A node shared by several
        /// segments moves all of them when its coordinates change.
        /// </summary>
        [SerializationConstructor]
        public PopulatedMeshSegment(int index, PopulatedMeshNode node1, PopulatedMeshNode node2)
        {
            Index = index;
            Point1 = node1;
            Point2 = node2;
        }

        #region MessagePackProperty

        [Key(0)]
        public int Index { get; private set; }

        [Key(1)]
        public PopulatedMeshNode Point1 { get; set; }

        [Key(2)]
        public PopulatedMeshNode Point2 { get; set; }

        /// <summary>
        /// Nullable, so a segment can have no value here, unlike the plain int fields.
        /// </summary>
        [Key(3)]
        public int? ISolBase1 { get; set; }

        [Key(4)]
        public int? ISolBase2 { get; set; }

        [Key(5)]
        public double ModuleYoung { get; set; }

        [Key(6)]
        public double CoefficientPoisson { get; set; }

        [Key(7)]
        public double Section { get; set; }

        [Key(8)]
        public double InertieTorsion { get; set; }

        [Key(9)]
        public double InertieFlexionHorizontale { get; set; }

        [Key(10)]
        public double InertieFlexionVerticale { get; set; }

        [Key(11)]
        public double RaideurLineiqueDeplacementVertical { get; set; }

        [Key(12)]
        public double PoidsLineique { get; set; }

        [Key(13)]
        public double Temperature { get; set; }

        [Key(14)]
        public double CoefficientDilatationThermiqueLineique { get; set; }

        [Key(15)]
        public int TypeJointure { get; set; }

        [Key(16)]
        public double PrecontrainteLiaison { get; set; }

        [Key(17)]
        public bool IsActif { get; set; }

        #endregion MessagePackProperty

        /// <summary>
        /// Euclidean distance between Point1 and Point2. For example, (0,0,0) to (3,4,0) gives
        /// sqrt(9+16+0) = 5. Throws NullReferenceException if either point is null. CheckIntegrity
        /// relies on it.
        /// </summary>
        public double GetLength()
        {
            return Math.Sqrt((Point2.X - Point1.X) * (Point2.X - Point1.X) + (Point2.Y - Point1.Y) * (Point2.Y - Point1.Y) + (Point2.Z - Point1.Z) * (Point2.Z - Point1.Z));
        }
    }

    /// <summary>
    /// Adds keys 18 to 23 after the base segment's keys. PalierCompressionActif and
    /// LimitePlastificationCompression repeat names found on the node class but are separate
    /// values.
    /// </summary>
    [MessagePackObject]
    public class PopulatedMeshTieRod : PopulatedMeshSegment
    {
        [SerializationConstructor]
        public PopulatedMeshTieRod(int index, PopulatedMeshNode node1, PopulatedMeshNode node2) : base(index, node1, node2)
        {
        }

        #region MessagePackProperty

        [Key(18)]
        public bool PlastifificationTraction { get; set; }

        [Key(19)]
        public double LimiteTraction { get; set; }

        [Key(20)]
        public bool PalierCompressionActif { get; set; }

        [Key(21)]
        public double LimitePlastificationCompression { get; set; }

        [Key(22)]
        public double CoefficientDilatationThermique { get; set; }

        [Key(23)]
        public double Decollement { get; set; }

        #endregion MessagePackProperty
    }

    /// <summary>
    /// Four-node surface element with keys 0 to 22. Unlike the node and segment classes, its
    /// constructor has no [SerializationConstructor] attribute.
    /// </summary>
    [MessagePackObject]
    public class PopulatedMeshQuad
    {
        public PopulatedMeshQuad(int index, PopulatedMeshNode node1, PopulatedMeshNode node2, PopulatedMeshNode node3, PopulatedMeshNode node4)
        {
            Index = index;
            Point1 = node1;
            Point2 = node2;
            Point3 = node3;
            Point4 = node4;
        }

        /// <summary>
        /// Null until Centroid3D is first read while all four points are set.
        /// </summary>
        private Point3D _centroid3D;

        /// <summary>
        /// IgnoreMember keeps the centroid out of serialized data, so it is recomputed on the first
        /// read after deserialization.
        /// </summary>
        [IgnoreMember]
        public Point3D Centroid3D
        {
            get
            {
                // Computed once and cached. Later changes to Point1 to Point4, or to their
                // coordinates, do not refresh it.
                if (_centroid3D == null)
                {
                    // If any corner is null, the getter returns null and tries again on the next
                    // read.
                    if (Point1 != null && Point2 != null && Point3 != null && Point4 != null)
                    {
                        // Averages the four corners. For example, (0,0,0), (2,0,0), (2,2,0) and
                        // (0,2,0) give (1,1,0).
                        double x = (Point1.X + Point2.X + Point3.X + Point4.X) / 4;
                        double y = (Point1.Y + Point2.Y + Point3.Y + Point4.Y) / 4;
                        double z = (Point1.Z + Point2.Z + Point3.Z + Point4.Z) / 4;
                        _centroid3D = new Point3D(x, y, z);
                    }
                }
                return _centroid3D;
            }
        }

        /// <summary>
        /// Each corner prints its full node text, so the result is long.
        /// </summary>
        public override string ToString() => $"Quad {Index} : {Point1} - {Point2} - {Point3} - {Point4}";

        #region MessagePackProperty

        [Key(0)]
        public int Index { get; private set; }

        [Key(1)]
        public PopulatedMeshNode Point1 { get; set; }

        [Key(2)]
        public PopulatedMeshNode Point2 { get; set; }

        [Key(3)]
        public PopulatedMeshNode Point3 { get; set; }

        [Key(4)]
        public PopulatedMeshNode Point4 { get; set; }

        [Key(5)]
        public int TypeJoi { get; set; }

        [Key(6)]
        public double Bx { get; set; }

        [Key(7)]
        public double By { get; set; }

        [Key(8)]
        public double Bxy { get; set; }

        [Key(9)]
        public double B1 { get; set; }

        [Key(10)]
        public double Dx { get; set; }

        [Key(11)]
        public double Dy { get; set; }

        [Key(12)]
        public double Dxy { get; set; }

        [Key(13)]
        public double D1 { get; set; }

        [Key(14)]
        public double PoidsSurfacique { get; set; }

        [Key(15)]
        public double CoefficientDilatationThermiqueLineaireHorizontal { get; set; }

        [Key(16)]
        public double CoefficientDilatationThermiqueLineaireVertical { get; set; }

        [Key(17)]
        public double Temperature { get; set; }

        [Key(18)]
        public bool IsActif { get; set; }

        [Key(19)]
        public int SolInterieur { get; set; }

        [Key(20)]
        public int SolExterieur { get; set; }

        [Key(21)]
        public int SolBase { get; set; }

        [Key(22)]
        public double Epaisseur { get; set; }

        #endregion MessagePackProperty
    }

    /// <summary>
    /// Load and stiffness values attached to one quad, serialized as keys 0 to 17. The constructor
    /// sits between keyed members, but only the key numbers fix the serialized order.
    /// </summary>
    [MessagePackObject]
    public class PopulatedSurfaceForce
    {
        #region MessagePackProperty

        /// <summary>
        /// Set only through the constructor. When serialized, the quad is written out in full
        /// inside this object.
        /// </summary>
        [Key(0)]
        public PopulatedMeshQuad Quad { get; private set; }

        /// <summary>
        /// Defaults to 1 when no value is given.
        /// </summary>
        [Key(1)]
        public int Local { get; set; } = 1;

        [SerializationConstructor]
        public PopulatedSurfaceForce(PopulatedMeshQuad quad) => Quad = quad;

        [Key(2)]
        public double Kx { get; set; }

        [Key(3)]
        public double Ky { get; set; }

        [Key(4)]
        public double Kz { get; set; }

        [Key(5)]
        public double Krx { get; set; }

        [Key(6)]
        public double Kry { get; set; }

        [Key(7)]
        public double Krz { get; set; }

        [Key(8)]
        public double Qx { get; set; }

        [Key(9)]
        public double Alphax { get; set; }

        [Key(10)]
        public double Betax { get; set; }

        [Key(11)]
        public double Qy { get; set; }

        [Key(12)]
        public double Alphay { get; set; }

        [Key(13)]
        public double Betay { get; set; }

        [Key(14)]
        public double Qz { get; set; }

        [Key(15)]
        public double Alphaz { get; set; }

        [Key(16)]
        public double Betaz { get; set; }

        [Key(17)]
        public bool IsActif { get; set; }

        #endregion MessagePackProperty
    }

    /// <summary>
    /// Plain settable values with no serialization attributes; every number starts at 0.
    /// </summary>
    public class ActionPointParameters
    {
        public double AbscisseNoeud { get; set; }

        public int NumeroEcran { get; set; }

        public double NiveauNoeud { get; set; }

        public ActionPointParameters()
        {
        }
    }

    /// <summary>
    /// Enum properties start at the enum's zero value, and the numbers and booleans at their
    /// defaults.
    /// </summary>
    public class BeamParameters
    {
        public EnumActiverDesactiver TypeActivation { get; set; }

        public EnumConditionBord ConditionBord { get; set; }

        public bool TravailTraction { get; set; }

        public double Temperature { get; set; }

        public double ModuleYoung { get; set; }

        public double PoidsLineique { get; set; }

        public double Section { get; set; }

        public double CoefficientPoisson { get; set; }

        public double InertieTorsion { get; set; }

        public double InertieFlexionVerticale { get; set; }

        public double InertieFlexionHorizontale { get; set; }

        public double CoefficientDilatationThermiqueLineique { get; set; }

        public double Precontrainte { get; set; }

        public bool NeedTypeJointureAtEnd { get; set; }

        public BeamParameters()
        {
        }
    }

    /// <summary>
    /// Holds two sets of abscissa, screen and level values, one for each end, plus an activation
    /// type.
    /// </summary>
    public class MesherButonParameters
    {
        public double AbscisseNoeud1 { get; set; }

        public int NumeroEcran1 { get; set; }

        public double NiveauNoeud1 { get; set; }

        public double AbscisseNoeud2 { get; set; }

        public int NumeroEcran2 { get; set; }

        public double NiveauNoeud2 { get; set; }

        public EnumActiverDesactiver TypeActivation { get; set; }

        public MesherButonParameters()
        {
        }
    }

    /// <summary>
    /// AlphaIso is nullable, so "no value" stays distinct from 0.
    /// </summary>
    public class StructureParameters
    {
        public double EA { get; set; }

        public double EI { get; set; }

        public double CoefficientPoisson { get; set; }

        public bool UseThermal { get; set; }

        public double? AlphaIso { get; set; }

        public StructureParameters()
        {
        }
    }

    /// <summary>
    /// Root result object. Keys run from 0 to 19 with 11 unused, and the nested formatter must
    /// follow the same numbering.
    /// </summary>
    [MessagePackObject]
    public class MesherResults
    {
        public MesherResults()
        {
        }

        /// <summary>
        /// Looks up the action's Identifiant. The dictionary indexer throws KeyNotFoundException
        /// when that id was never added to ActionScreenDictionary.
        /// </summary>
        internal int GetScreenForAction(KReaAction action) => ActionScreenDictionary[action.Identifiant];

        /// <summary>
        /// Vérifie la cohérence du maillage généré.
        /// </summary>
        /// <param name="geometricPrecision">Longueur minimale admise pour un segment.</param>
        /// <returns></returns>
        public bool CheckIntegrity(double geometricPrecision)
        {
            // Clears first, so each call reports only this run. This also discards messages added
            // by any other code.
            ErrorMessages.Clear();

            // Only PopulatedMeshEdges are measured; tie rods, quads and triangles are not checked.
            // With precision 0.001, an edge from (0,0,0) to (0.0005,0,0) has length 0.0005 and
            // adds a message.
            foreach (PopulatedMeshSegment pmSegment in PopulatedMeshEdges)
            {
                if (pmSegment.GetLength() < geometricPrecision)
                {
                    ErrorMessages.Add($"Le edge {pmSegment.Index} a une distance inférieure à la précision géométrique.");
                }
            }

            // Returns true only when the loop added no message.
            return !HasError;
        }

        #region MessagePack

        /// <summary>
        ///  Ignore st pas utilisé dans la séérialisation
        /// </summary>
        [IgnoreMember]
        public List<string> ErrorMessages { get; set; } = new List<string>();

        /// <summary>
        /// Ignore st pas utilisé dans la séérialisation
        /// </summary>
        [IgnoreMember]
        public bool HasError { get => ErrorMessages != null && ErrorMessages.Count > 0; }

        /// <summary>
        /// Several lists have private setters. The nested formatter can still assign them because a
        /// nested type can reach private members.
        /// </summary>
        [Key(0)]
        public List<PopulatedMeshNode> PopulatedMeshNodes { get; private set; } = new List<PopulatedMeshNode>();

        [Key(1)]
        public List<PopulatedMeshSegment> PopulatedMeshEdges { get; private set; } = new List<PopulatedMeshSegment>();

        [Key(2)]
        public List<PopulatedMeshTieRod> PopulatedMeshTieRods { get; private set; } = new List<PopulatedMeshTieRod>();

        [Key(3)]
        public List<PopulatedMeshQuad> PopulatedMeshQuads { get; set; } = new List<PopulatedMeshQuad>();

        [Key(4)]
        public List<PopulatedMeshTriangle> PopulatedMeshTriangles { get; private set; } = new List<PopulatedMeshTriangle>();

        /// <summary>
        /// Keyed by int. MessagePack does not keep shared references, so after a round trip these
        /// nodes are separate copies of the ones in PopulatedMeshNodes.
        /// </summary>
        [Key(5)]
        public Dictionary<int, PopulatedMeshNode> MapNode3ToPopulatedNode { get; set; } = new Dictionary<int, PopulatedMeshNode>();

        [Key(6)]
        public Dictionary<int, PopulatedMeshQuad> MapQuad3ToPopulatedQuad { get; set; } = new Dictionary<int, PopulatedMeshQuad>();

        [Key(7)]
        public Dictionary<int, PopulatedMeshTriangle> MapTriangle3ToPopulatedTriangle { get; set; } = new Dictionary<int, PopulatedMeshTriangle>();

        [Key(8)]
        public List<PopulatedPunctualForce> PopulatedPunctualForces { get; set; } = new List<PopulatedPunctualForce>();

        /// <summary>
        /// Keyed by the exact double values of the tuple. A lookup with 0.1 + 0.2 does not find a
        /// key stored as 0.3, because the two doubles differ.
        /// </summary>
        [Key(9)]
        public Dictionary<(double x, double y, double z), PopulatedPunctualForce> DicPopulatedPunctualForces { get; set; } = new Dictionary<(double x, double y, double z), PopulatedPunctualForce>();

        /// <summary>
        /// Keyed by string. Each value carries its own serialized copy of its quad.
        /// </summary>
        [Key(10)]
        public Dictionary<string, PopulatedSurfaceForce> PopulatedSurfaceForces { get; set; } = new Dictionary<string, PopulatedSurfaceForce>();

        /// <summary>
        /// key = idQuad
        /// value = idScreen
        /// </summary>
        [Key(12)]
        public Dictionary<int, int> QuadToScreens { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// key = idScreen
        /// value = list<Quad>
        /// </summary>
        [Key(13)]
        public Dictionary<int, List<PopulatedMeshQuad>> ScreenToPopulatedMeshQuad { get; set; } = new Dictionary<int, List<PopulatedMeshQuad>>();

        /// <summary>
        /// key = idTriangle
        /// value = idScreen
        /// </summary>
        [Key(14)]
        public Dictionary<int, int> TriangleToScreens { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Maps an int id to an edge condition.
        /// </summary>
        [Key(15)]
        public Dictionary<int, EnumConditionBord> PlateConditionBord { get; set; } = new Dictionary<int, EnumConditionBord>();

        /// <summary>
        /// Starts as a new empty instance, so it is not null unless deserialization writes a nil
        /// value over it.
        /// </summary>
        [Key(16)]
        public ActionGeometries ActionGeometries { get; set; } = new ActionGeometries();

        /// <summary>
        /// Read by GetScreenForAction.
        /// </summary>
        [Key(17)]
        public Dictionary<Guid, int> ActionScreenDictionary { get; set; } = new Dictionary<Guid, int>();

        /// <summary>
        /// key = idScreen
        /// value = list<Triangle3>
        /// </summary>
        [Key(18)]
        public Dictionary<int, List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>> ScreenToPopulatedMeshTriangle { get; set; } = new Dictionary<int, List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>();

        /// <summary>
        /// Per-action results keyed by Guid and serialized as key 19, the last slot.
        /// </summary>
        [Key(19)]
        public Dictionary<Guid, PhasageResults> PhasageResults { get; set; } = new Dictionary<Guid, Models.PhasageResults>();

        #endregion MessagePack

        /// <summary>
        /// Writes a fixed array in key order and reads it back by position. Adding a property means
        /// changing the header count, the write order and the switch together, or later slots
        /// shift.
        /// </summary>
        internal sealed class MesherResultsFormatter : MessagePack.Formatters.IMessagePackFormatter<MesherResults>
        {
            public void Serialize(ref MessagePackWriter writer, MesherResults value, MessagePackSerializerOptions options)
            {
                // A null instance is written as a single nil instead of an array.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver formatterResolver = options.Resolver;
                // The count of 20 must equal the number of values written below: 19 properties
                // plus the placeholder for slot 11.
                writer.WriteArrayHeader(20);

                // The write order must follow the Key numbers exactly, because Deserialize reads
                // by position.
                formatterResolver.GetFormatterWithVerify<List<PopulatedMeshNode>>().Serialize(ref writer, value.PopulatedMeshNodes, options);
                formatterResolver.GetFormatterWithVerify<List<PopulatedMeshSegment>>().Serialize(ref writer, value.PopulatedMeshEdges, options);
                formatterResolver.GetFormatterWithVerify<List<PopulatedMeshTieRod>>().Serialize(ref writer, value.PopulatedMeshTieRods, options);
                formatterResolver.GetFormatterWithVerify<List<PopulatedMeshQuad>>().Serialize(ref writer, value.PopulatedMeshQuads, options);
                formatterResolver.GetFormatterWithVerify<List<PopulatedMeshTriangle>>().Serialize(ref writer, value.PopulatedMeshTriangles, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshNode>>().Serialize(ref writer, value.MapNode3ToPopulatedNode, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshQuad>>().Serialize(ref writer, value.MapQuad3ToPopulatedQuad, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshTriangle>>().Serialize(ref writer, value.MapTriangle3ToPopulatedTriangle, options);
                formatterResolver.GetFormatterWithVerify<List<PopulatedPunctualForce>>().Serialize(ref writer, value.PopulatedPunctualForces, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<(double x, double y, double z), PopulatedPunctualForce>>().Serialize(ref writer, value.DicPopulatedPunctualForces, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<string, PopulatedSurfaceForce>>().Serialize(ref writer, value.PopulatedSurfaceForces, options);
                // Placeholder for unused key 11. It keeps QuadToScreens and everything after it at
                // their key positions.
                writer.WriteNil();
                formatterResolver.GetFormatterWithVerify<Dictionary<int, int>>().Serialize(ref writer, value.QuadToScreens, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, List<PopulatedMeshQuad>>>().Serialize(ref writer, value.ScreenToPopulatedMeshQuad, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, int>>().Serialize(ref writer, value.TriangleToScreens, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, EnumConditionBord>>().Serialize(ref writer, value.PlateConditionBord, options);
                formatterResolver.GetFormatterWithVerify<ActionGeometries>().Serialize(ref writer, value.ActionGeometries, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<Guid, int>>().Serialize(ref writer, value.ActionScreenDictionary, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<int, List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>>().Serialize(ref writer, value.ScreenToPopulatedMeshTriangle, options);
                formatterResolver.GetFormatterWithVerify<Dictionary<Guid, PhasageResults>>().Serialize(ref writer, value.PhasageResults, options);
            }

            public MesherResults Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // A nil value read here gives a null MesherResults.
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Raises the reader's depth and throws if the depth limit in the security options
                // is exceeded. Reader.Depth-- at the end undoes this.
                options.Security.DepthStep(ref reader);
                IFormatterResolver formatterResolver = options.Resolver;
                // The length comes from the data, so arrays shorter or longer than 20 are
                // accepted.
                var length = reader.ReadArrayHeader();

                // Starts from default empty collections. Slots missing from a short array keep
                // those defaults, but a slot holding nil replaces its default with null.
                var result = new MesherResults();

                // The position i picks the property, matching the order used in Serialize.
                for (int i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // Assigns the whole list, replacing the default one created by the
                            // constructor.
                            result.PopulatedMeshNodes = formatterResolver.GetFormatterWithVerify<List<PopulatedMeshNode>>().Deserialize(ref reader, options);
                            break;

                        case 1:
                            result.PopulatedMeshEdges = formatterResolver.GetFormatterWithVerify<List<PopulatedMeshSegment>>().Deserialize(ref reader, options);
                            break;

                        case 2:
                            result.PopulatedMeshTieRods = formatterResolver.GetFormatterWithVerify<List<PopulatedMeshTieRod>>().Deserialize(ref reader, options);
                            break;

                        case 3:
                            result.PopulatedMeshQuads = formatterResolver.GetFormatterWithVerify<List<PopulatedMeshQuad>>().Deserialize(ref reader, options);
                            break;

                        case 4:
                            result.PopulatedMeshTriangles = formatterResolver.GetFormatterWithVerify<List<PopulatedMeshTriangle>>().Deserialize(ref reader, options);
                            break;

                        case 5:
                            result.MapNode3ToPopulatedNode = formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshNode>>().Deserialize(ref reader, options);
                            break;

                        case 6:
                            result.MapQuad3ToPopulatedQuad = formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshQuad>>().Deserialize(ref reader, options);
                            break;

                        case 7:
                            result.MapTriangle3ToPopulatedTriangle = formatterResolver.GetFormatterWithVerify<Dictionary<int, PopulatedMeshTriangle>>().Deserialize(ref reader, options);
                            break;

                        case 8:
                            result.PopulatedPunctualForces = formatterResolver.GetFormatterWithVerify<List<PopulatedPunctualForce>>().Deserialize(ref reader, options);
                            break;

                        case 9:
                            result.DicPopulatedPunctualForces = formatterResolver.GetFormatterWithVerify<Dictionary<(double x, double y, double z), PopulatedPunctualForce>>().Deserialize(ref reader, options);
                            break;

                        case 10:
                            result.PopulatedSurfaceForces = formatterResolver.GetFormatterWithVerify<Dictionary<string, PopulatedSurfaceForce>>().Deserialize(ref reader, options);
                            break;

                        // There is no case 11, so the nil placeholder falls through to default.
                        case 12:
                            result.QuadToScreens = formatterResolver.GetFormatterWithVerify<Dictionary<int, int>>().Deserialize(ref reader, options);
                            break;

                        case 13:
                            result.ScreenToPopulatedMeshQuad = formatterResolver.GetFormatterWithVerify<Dictionary<int, List<PopulatedMeshQuad>>>().Deserialize(ref reader, options);
                            break;

                        case 14:
                            result.TriangleToScreens = formatterResolver.GetFormatterWithVerify<Dictionary<int, int>>().Deserialize(ref reader, options);
                            break;

                        case 15:
                            result.PlateConditionBord = formatterResolver.GetFormatterWithVerify<Dictionary<int, EnumConditionBord>>().Deserialize(ref reader, options);
                            break;

                        case 16:
                            // Replaces the default ActionGeometries with the deserialized
                            // instance, or with null if the slot held nil.
                            result.ActionGeometries = formatterResolver.GetFormatterWithVerify<ActionGeometries>().Deserialize(ref reader, options);
                            break;

                        case 17:
                            result.ActionScreenDictionary = formatterResolver.GetFormatterWithVerify<Dictionary<Guid, int>>().Deserialize(ref reader, options);
                            break;

                        case 18:
                            result.ScreenToPopulatedMeshTriangle = formatterResolver.GetFormatterWithVerify<Dictionary<int, List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>>().Deserialize(ref reader, options);
                            break;

                        case 19:
                            result.PhasageResults = formatterResolver.GetFormatterWithVerify<Dictionary<Guid, PhasageResults>>().Deserialize(ref reader, options);
                            break;

                        // Handles slot 11 and any position past 19. Skip consumes the value so the
                        // reader stays aligned on the next item.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Undoes DepthStep from the start of this method. It runs only when the whole
                // array has been read without an exception.
                reader.Depth--;
                return result;
            }
        }
    }
}
