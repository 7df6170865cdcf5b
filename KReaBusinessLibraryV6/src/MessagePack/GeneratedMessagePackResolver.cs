/*
 * Maps a fixed set of mesh result types, their collections and one enum to MessagePack formatters,
 * and defines most of those formatters. A caller asks GeneratedMessagePackResolver for the
 * formatter of a type. A per-type static cache then asks
 * GeneratedMessagePackResolverGetFormatterHelper, which looks the type up in a 32-entry table and
 * builds either a library collection formatter or a type-specific one. Each type-specific
 * formatter here writes its members as a MessagePack array in which the position is the key, and
 * nests nodes, quads and lists through options.Resolver. On read it tolerates shorter or longer
 * arrays. Types outside the table get null, meaning "not handled here".
 */
using global::System;
using global::MessagePack;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace MessagePack
{
    using System;
    using MessagePack;

    /// <summary>
    /// Resolver that covers only the types in the helper's table and has no fields of its own.
    /// Every request is answered from FormatterCache&lt;T&gt;. A null answer is how MessagePack
    /// resolvers signal that a type is not handled, so a composite resolver can move on to its next
    /// member.
    /// </summary>
    internal class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The only instance. The constructor is private, so code outside this class uses this
        /// object instead of creating new ones.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedMessagePackResolver();

        /// <summary>
        /// Private and empty, because the class keeps no state and Instance is all that is ever
        /// needed.
        /// </summary>
        GeneratedMessagePackResolver()
        {

        }

        /// <summary>
        /// After the first call for a given T this is a single static field read; the lookup and
        /// construction happen once, in FormatterCache&lt;T&gt;'s static constructor. For T =
        /// List&lt;PopulatedMeshNode&gt;, the first call builds a
        /// ListFormatter&lt;PopulatedMeshNode&gt; and every later call returns that same object.
        /// For T = string it returns null every time.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// Generic static holder. The runtime keeps a separate copy of this class for each closed
        /// type T and runs its static constructor once per T, even when first calls arrive
        /// concurrently. This gives a lazily filled per-type cache without any dictionary or lock
        /// in this code.
        /// </summary>
        static class FormatterCache<T>
        {
            /// <summary>
            /// Stays null when the helper does not know typeof(T). Because it is readonly, whatever
            /// is chosen on first use stays fixed for the life of the process.
            /// </summary>
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // The helper returns object because one switch serves every T. Each table entry
                // builds a formatter for exactly the Type it is keyed by, so the cast below
                // matches that type.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // On null the field keeps its default of null, and GetFormatter<T> reports T as
                // unsupported.
                if (f != null)
                {
                    // If a table number were ever paired with a formatter for a different type,
                    // this cast would throw InvalidCastException inside a static constructor. The
                    // runtime then reports TypeInitializationException on every later use of that
                    // T.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }

    /// <summary>
    /// Turns a runtime Type into a newly built formatter in two steps. A dictionary gives the
    /// type's number, and a switch on that number calls the matching constructor. The numbers mean
    /// nothing outside this class. Supporting a new type takes both a dictionary entry and a switch
    /// case carrying the same number.
    /// </summary>
    internal static class GeneratedMessagePackResolverGetFormatterHelper
    {
        /// <summary>
        /// Keyed by exact Type, so closed generics must match precisely:
        /// List&lt;PopulatedMeshNode&gt; is found, but IList&lt;PopulatedMeshNode&gt; or a subclass
        /// of a listed type is not. It is filled once in the static constructor and only read after
        /// that.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        /// <summary>
        /// The runtime finishes this before the first GetFormatter call can read lookup, so callers
        /// never see a partly filled table.
        /// </summary>
        static GeneratedMessagePackResolverGetFormatterHelper()
        {
            // The capacity of 32 equals the number of entries, numbered 0 to 31 without gaps.
            // Entries 0 to 20 are tuple and collection types served by library formatters; entries
            // 21 to 31 are single domain types served by dedicated formatters. The initializer
            // calls Add, so a duplicate Type here would throw ArgumentException during static
            // initialization and make the helper unusable.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(32)
            {
                {typeof(global::System.ValueTuple<double, double, double>), 0},
                {typeof(global::System.Collections.Generic.Dictionary<string, global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>), 1},
                {typeof(global::System.Collections.Generic.Dictionary<global::System.Guid, global::KReaBusinessLibraryV6.Meshers.Models.PhasageResults>), 2},
                {typeof(global::System.Collections.Generic.Dictionary<global::System.Guid, int>), 3},
                {typeof(global::System.Collections.Generic.Dictionary<global::System.Guid, global::System.Collections.Generic.HashSet<int>>), 4},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::KReaBusinessLibraryV6.Actions.EnumConditionBord>), 5},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>), 6},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>), 7},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>), 8},
                {typeof(global::System.Collections.Generic.Dictionary<int, int>), 9},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>>), 10},
                {typeof(global::System.Collections.Generic.Dictionary<int, global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>), 11},
                {typeof(global::System.Collections.Generic.Dictionary<global::System.ValueTuple<double, double, double>, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>), 12},
                {typeof(global::System.Collections.Generic.HashSet<int>), 13},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>), 14},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>), 15},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment>), 16},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod>), 17},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>), 18},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>), 19},
                {typeof(global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>), 20},
                {typeof(global::KReaBusinessLibraryV6.Actions.EnumConditionBord), 21},
                {typeof(global::KReaBusinessLibraryV6.Meshers.ActionGeometries), 22},
                {typeof(global::KReaBusinessLibraryV6.Meshers.MesherResults), 23},
                {typeof(global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode), 24},
                {typeof(global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad), 25},
                {typeof(global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment), 26},
                {typeof(global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod), 27},
                {typeof(global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce), 28},
                {typeof(global::KReaBusinessLibraryV6.Meshers.Models.PhasageResults), 29},
                {typeof(global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle), 30},
                {typeof(global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce), 31},
            };
        }

        /// <summary>
        /// Returns null for types outside the table, and that null flows back through
        /// FormatterCache&lt;T&gt; as "not handled". Each call constructs a fresh formatter, but
        /// FormatterCache&lt;T&gt; calls this only once per type, so in practice one formatter
        /// instance serves each type.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            int key;
            // TryGetValue avoids KeyNotFoundException for unknown types. key only holds a
            // meaningful value when it returns true.
            if (!lookup.TryGetValue(t, out key)) return null;

            // Each case number must equal the number given to the same type in lookup. For
            // example, HashSet<int> is 13 in the table, and case 13 builds HashSetFormatter<int>.
            switch (key)
            {
                // The three-double tuple is also the key type of the dictionary at entry 12. That
                // dictionary's formatter resolves this entry to write each of its keys.
                case 0: return new global::MessagePack.Formatters.ValueTupleFormatter<double, double, double>();
                // Library dictionary formatters write a map header, then each key and value
                // through options.Resolver. PopulatedSurfaceForce values therefore reach entry 28
                // of this same resolver.
                case 1: return new global::MessagePack.Formatters.DictionaryFormatter<string, global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>();
                case 2: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.Guid, global::KReaBusinessLibraryV6.Meshers.Models.PhasageResults>();
                case 3: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.Guid, int>();
                // Values are HashSet<int>, which resolve to entry 13, so this entry nests two
                // library formatters: a map of int sets.
                case 4: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.Guid, global::System.Collections.Generic.HashSet<int>>();
                case 5: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::KReaBusinessLibraryV6.Actions.EnumConditionBord>();
                case 6: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>();
                case 7: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>();
                case 8: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>();
                case 9: return new global::MessagePack.Formatters.DictionaryFormatter<int, int>();
                // Values are whole lists. Each list goes through entry 15 and each quad in it
                // through entry 25, so a quad that appears under several keys is written once per
                // appearance, together with its nodes.
                case 10: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>>();
                case 11: return new global::MessagePack.Formatters.DictionaryFormatter<int, global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>();
                // Keys go through entry 0, so each key is written as a three-element array of
                // doubles. Values go through entry 31.
                case 12: return new global::MessagePack.Formatters.DictionaryFormatter<global::System.ValueTuple<double, double, double>, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>();
                // Written as an array of its integers, each through the resolved int formatter.
                case 13: return new global::MessagePack.Formatters.HashSetFormatter<int>();
                // List formatters write an array header and then each element through the element
                // formatter. For the domain element types that means entries 24 to 31, whose
                // Serialize methods write a null element as nil.
                case 14: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>();
                case 15: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>();
                case 16: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment>();
                case 17: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod>();
                case 18: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>();
                case 19: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>();
                case 20: return new global::MessagePack.Formatters.ListFormatter<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>();
                // Enum entry; its formatter below writes the value as a plain integer.
                case 21: return new KReaBusinessLibraryV6.Actions.EnumConditionBordFormatter();
                // Formatters nested inside the ActionGeometries and MesherResults types; their
                // array layouts are defined alongside those types.
                case 22: return new KReaBusinessLibraryV6.Meshers.ActionGeometries.ActionGeometriesFormatter();
                case 23: return new global::KReaBusinessLibraryV6.Meshers.MesherResults.MesherResultsFormatter();
                case 24: return new KReaBusinessLibraryV6.Meshers.PopulatedMeshNodeFormatter();
                case 25: return new KReaBusinessLibraryV6.Meshers.PopulatedMeshQuadFormatter();
                case 26: return new KReaBusinessLibraryV6.Meshers.PopulatedMeshSegmentFormatter();
                case 27: return new KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRodFormatter();
                case 28: return new KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForceFormatter();
                case 29: return new KReaBusinessLibraryV6.Meshers.Models.PhasageResultsFormatter();
                case 30: return new KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangleFormatter();
                case 31: return new KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForceFormatter();
                default: return null;
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612

namespace KReaBusinessLibraryV6.Meshers
{
    using System;
    using System.Buffers;
    using MessagePack;
    using KReaBusinessLibraryV6.Meshers.Models;

    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Encodes PopulatedMeshNode as a 15-element array in which each member's position is its key.
    /// The quad, segment, tie-rod and triangle formatters embed this array once for each of their
    /// nodes, and node lists and dictionaries use it for each element. Inserting or reordering
    /// members shifts every later position, so payloads written with the old order would be read
    /// into the wrong members.
    /// </summary>
    internal sealed class PopulatedMeshNodeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>
    {

        /// <summary>
        /// A null node becomes a single nil token, which Deserialize turns back into null. No
        /// resolver is needed because every member is a primitive written directly by the writer.
        /// </summary>
        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }


            // The header count must equal the number of Write calls that follow, which is 15. If
            // it did not, the reader would lose its place for everything after this node.
            writer.WriteArrayHeader(15);
            // Positions 0 to 3 (Index, X, Y, Z) become constructor arguments on read; positions 4
            // to 14 are assigned as properties afterward.
            writer.Write(value.Index);
            writer.Write(value.X);
            writer.Write(value.Y);
            writer.Write(value.Z);
            writer.Write(value.NormalX);
            writer.Write(value.NormalY);
            writer.Write(value.NormalZ);
            writer.Write(value.EffortReference);
            writer.Write(value.Raideur);
            writer.Write(value.LimitePlastificationCompression);
            writer.Write(value.LimitePlastificationTraction);
            writer.Write(value.PalierCompressionActif);
            writer.Write(value.PalierTractionActif);
            // Decollement is an int in this layout and is read back with ReadInt32 at position 13.
            writer.Write(value.Decollement);
            writer.Write(value.IsActif);
        }

        /// <summary>
        /// Reads by position into locals first, because Index, X, Y and Z must all be known before
        /// the constructor can run. The remaining members are then assigned only if the payload was
        /// long enough to contain them.
        /// </summary>
        public global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Consumes the nil token if there is one; otherwise the reader stays on the array
            // header.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the reader's depth and throws once it passes the maximum object graph depth
            // set in options.Security. It is paired with the Depth-- just before the return.
            options.Security.DepthStep(ref reader);
            // length is the element count actually sent, which can be below or above 15.
            // ReadArrayHeader throws if the next token is not an array.
            var length = reader.ReadArrayHeader();
            // These defaults stand in for positions the payload lacks. The four constructor
            // arguments are passed on as they are, so a 2-element payload builds a node with Y = 0
            // and Z = 0.
            var __Index__ = default(int);
            var __X__ = default(double);
            var __Y__ = default(double);
            var __Z__ = default(double);
            var __NormalX__ = default(double);
            var __NormalY__ = default(double);
            var __NormalZ__ = default(double);
            var __EffortReference__ = default(double);
            var __Raideur__ = default(double);
            var __LimitePlastificationCompression__ = default(double);
            var __LimitePlastificationTraction__ = default(double);
            var __PalierCompressionActif__ = default(bool);
            var __PalierTractionActif__ = default(bool);
            var __Decollement__ = default(int);
            var __IsActif__ = default(bool);

            // Looping to length rather than to 15 keeps the reader aligned: every element sent is
            // consumed exactly once, either into a local or by Skip.
            for (int i = 0; i < length; i++)
            {
                // Each case's read must match the type written at that position. Reading a double
                // where a boolean was written throws.
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        __X__ = reader.ReadDouble();
                        break;
                    case 2:
                        __Y__ = reader.ReadDouble();
                        break;
                    case 3:
                        __Z__ = reader.ReadDouble();
                        break;
                    case 4:
                        __NormalX__ = reader.ReadDouble();
                        break;
                    case 5:
                        __NormalY__ = reader.ReadDouble();
                        break;
                    case 6:
                        __NormalZ__ = reader.ReadDouble();
                        break;
                    case 7:
                        __EffortReference__ = reader.ReadDouble();
                        break;
                    case 8:
                        __Raideur__ = reader.ReadDouble();
                        break;
                    case 9:
                        __LimitePlastificationCompression__ = reader.ReadDouble();
                        break;
                    case 10:
                        __LimitePlastificationTraction__ = reader.ReadDouble();
                        break;
                    case 11:
                        __PalierCompressionActif__ = reader.ReadBoolean();
                        break;
                    case 12:
                        __PalierTractionActif__ = reader.ReadBoolean();
                        break;
                    case 13:
                        __Decollement__ = reader.ReadInt32();
                        break;
                    case 14:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    default:
                        // Positions 15 and above, as written by a longer layout, are skipped
                        // whole, including any nested structure, so extra trailing members do no
                        // harm.
                        reader.Skip();
                        break;
                }
            }

            // The constructor receives Index and the coordinates. Whatever it sets for the other
            // members survives when the payload stops early.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode(__Index__, __X__, __Y__, __Z__);

            // Each guard compares length with the position. With length 7, positions 4 to 6 were
            // read, so NormalX to NormalZ are assigned, while EffortReference onward keep the
            // constructor's values instead of being reset to 0 or false.
            if (length > 4) ____result.NormalX = __NormalX__;
            if (length > 5) ____result.NormalY = __NormalY__;
            if (length > 6) ____result.NormalZ = __NormalZ__;
            if (length > 7) ____result.EffortReference = __EffortReference__;
            if (length > 8) ____result.Raideur = __Raideur__;
            if (length > 9) ____result.LimitePlastificationCompression = __LimitePlastificationCompression__;
            if (length > 10) ____result.LimitePlastificationTraction = __LimitePlastificationTraction__;
            if (length > 11) ____result.PalierCompressionActif = __PalierCompressionActif__;
            if (length > 12) ____result.PalierTractionActif = __PalierTractionActif__;
            if (length > 13) ____result.Decollement = __Decollement__;
            if (length > 14) ____result.IsActif = __IsActif__;
            // Undoes the DepthStep increment, so the next sibling object is measured from the same
            // depth.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Encodes PopulatedMeshQuad as a 23-element array: Index, four complete nested nodes, then 18
    /// primitive members. Nodes are written inline rather than by reference, so a node shared by
    /// neighbouring quads appears in each quad's array and comes back as separate PopulatedMeshNode
    /// objects.
    /// </summary>
    internal sealed class PopulatedMeshQuadFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // Nested members are formatted through the resolver the caller passed in options.
            // GetFormatterWithVerify throws if that resolver has no formatter for the requested
            // type.
            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(23);
            writer.Write(value.Index);
            // A null Point1 is written as nil by the node formatter and read back as null, so the
            // array still has 23 elements.
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point1, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point2, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point3, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point4, options);
            // From position 5 through 22 every member is a primitive again.
            writer.Write(value.TypeJoi);
            writer.Write(value.Bx);
            writer.Write(value.By);
            writer.Write(value.Bxy);
            writer.Write(value.B1);
            writer.Write(value.Dx);
            writer.Write(value.Dy);
            writer.Write(value.Dxy);
            writer.Write(value.D1);
            writer.Write(value.PoidsSurfacique);
            writer.Write(value.CoefficientDilatationThermiqueLineaireHorizontal);
            writer.Write(value.CoefficientDilatationThermiqueLineaireVertical);
            writer.Write(value.Temperature);
            writer.Write(value.IsActif);
            writer.Write(value.SolInterieur);
            writer.Write(value.SolExterieur);
            writer.Write(value.SolBase);
            writer.Write(value.Epaisseur);
        }

        /// <summary>
        /// Mirrors Serialize. Positions 0 to 4 feed the constructor, and positions 5 to 22 are
        /// assigned afterward, each only when length is greater than its position.
        /// </summary>
        public global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            // Fetched once so that all four nested node reads use the same resolver.
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Index__ = default(int);
            var __Point1__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Point2__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Point3__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Point4__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __TypeJoi__ = default(int);
            var __Bx__ = default(double);
            var __By__ = default(double);
            var __Bxy__ = default(double);
            var __B1__ = default(double);
            var __Dx__ = default(double);
            var __Dy__ = default(double);
            var __Dxy__ = default(double);
            var __D1__ = default(double);
            var __PoidsSurfacique__ = default(double);
            var __CoefficientDilatationThermiqueLineaireHorizontal__ = default(double);
            var __CoefficientDilatationThermiqueLineaireVertical__ = default(double);
            var __Temperature__ = default(double);
            var __IsActif__ = default(bool);
            var __SolInterieur__ = default(int);
            var __SolExterieur__ = default(int);
            var __SolBase__ = default(int);
            var __Epaisseur__ = default(double);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        // Goes one level deeper: the node formatter does its own DepthStep and
                        // Depth--, so a quad's nodes sit one level below the quad in the depth
                        // count.
                        __Point1__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Point2__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __Point3__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        __Point4__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        __TypeJoi__ = reader.ReadInt32();
                        break;
                    case 6:
                        __Bx__ = reader.ReadDouble();
                        break;
                    case 7:
                        __By__ = reader.ReadDouble();
                        break;
                    case 8:
                        __Bxy__ = reader.ReadDouble();
                        break;
                    case 9:
                        __B1__ = reader.ReadDouble();
                        break;
                    case 10:
                        __Dx__ = reader.ReadDouble();
                        break;
                    case 11:
                        __Dy__ = reader.ReadDouble();
                        break;
                    case 12:
                        __Dxy__ = reader.ReadDouble();
                        break;
                    case 13:
                        __D1__ = reader.ReadDouble();
                        break;
                    case 14:
                        __PoidsSurfacique__ = reader.ReadDouble();
                        break;
                    case 15:
                        __CoefficientDilatationThermiqueLineaireHorizontal__ = reader.ReadDouble();
                        break;
                    case 16:
                        __CoefficientDilatationThermiqueLineaireVertical__ = reader.ReadDouble();
                        break;
                    case 17:
                        __Temperature__ = reader.ReadDouble();
                        break;
                    case 18:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    case 19:
                        __SolInterieur__ = reader.ReadInt32();
                        break;
                    case 20:
                        __SolExterieur__ = reader.ReadInt32();
                        break;
                    case 21:
                        __SolBase__ = reader.ReadInt32();
                        break;
                    case 22:
                        __Epaisseur__ = reader.ReadDouble();
                        break;
                    default:
                        // Elements past position 22 are skipped, so a longer payload still reads.
                        reader.Skip();
                        break;
                }
            }

            // With fewer than five elements, the missing points are null and are passed to the
            // constructor as null.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad(__Index__, __Point1__, __Point2__, __Point3__, __Point4__);

            // Example: a 20-element payload assigns positions 5 to 19, from TypeJoi through
            // SolInterieur, and leaves SolExterieur, SolBase and Epaisseur as the constructor set
            // them.
            if (length > 5) ____result.TypeJoi = __TypeJoi__;
            if (length > 6) ____result.Bx = __Bx__;
            if (length > 7) ____result.By = __By__;
            if (length > 8) ____result.Bxy = __Bxy__;
            if (length > 9) ____result.B1 = __B1__;
            if (length > 10) ____result.Dx = __Dx__;
            if (length > 11) ____result.Dy = __Dy__;
            if (length > 12) ____result.Dxy = __Dxy__;
            if (length > 13) ____result.D1 = __D1__;
            if (length > 14) ____result.PoidsSurfacique = __PoidsSurfacique__;
            if (length > 15) ____result.CoefficientDilatationThermiqueLineaireHorizontal = __CoefficientDilatationThermiqueLineaireHorizontal__;
            if (length > 16) ____result.CoefficientDilatationThermiqueLineaireVertical = __CoefficientDilatationThermiqueLineaireVertical__;
            if (length > 17) ____result.Temperature = __Temperature__;
            if (length > 18) ____result.IsActif = __IsActif__;
            if (length > 19) ____result.SolInterieur = __SolInterieur__;
            if (length > 20) ____result.SolExterieur = __SolExterieur__;
            if (length > 21) ____result.SolBase = __SolBase__;
            if (length > 22) ____result.Epaisseur = __Epaisseur__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Encodes PopulatedMeshSegment as an 18-element array: Index, two nested nodes, two nullable
    /// integers, then 13 primitive members. These 18 positions hold the same members in the same
    /// order as the first 18 positions of the tie-rod layout below.
    /// </summary>
    internal sealed class PopulatedMeshSegmentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Header of 18 must match the 18 values written below: 1 index, 2 nodes, 2 nullable
            // integers and 13 primitives.
            writer.WriteArrayHeader(18);
            writer.Write(value.Index);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point1, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point2, options);
            // ISolBase1 and ISolBase2 are int?, so they go through a resolved formatter instead of
            // writer.Write. An absent value can then be written as nil and read back as null.
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.ISolBase1, options);
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.ISolBase2, options);
            writer.Write(value.ModuleYoung);
            writer.Write(value.CoefficientPoisson);
            writer.Write(value.Section);
            writer.Write(value.InertieTorsion);
            writer.Write(value.InertieFlexionHorizontale);
            writer.Write(value.InertieFlexionVerticale);
            writer.Write(value.RaideurLineiqueDeplacementVertical);
            writer.Write(value.PoidsLineique);
            writer.Write(value.Temperature);
            writer.Write(value.CoefficientDilatationThermiqueLineique);
            writer.Write(value.TypeJointure);
            writer.Write(value.PrecontrainteLiaison);
            writer.Write(value.IsActif);
        }

        /// <summary>
        /// Same positional scheme as the quad formatter, but only Index and the two end nodes go
        /// through the constructor.
        /// </summary>
        public global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Index__ = default(int);
            var __Point1__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Point2__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            // The default for int? is null. These locals reach the object only when the payload
            // includes their positions, and an explicit nil at those positions is assigned as
            // null.
            var __ISolBase1__ = default(int?);
            var __ISolBase2__ = default(int?);
            var __ModuleYoung__ = default(double);
            var __CoefficientPoisson__ = default(double);
            var __Section__ = default(double);
            var __InertieTorsion__ = default(double);
            var __InertieFlexionHorizontale__ = default(double);
            var __InertieFlexionVerticale__ = default(double);
            var __RaideurLineiqueDeplacementVertical__ = default(double);
            var __PoidsLineique__ = default(double);
            var __Temperature__ = default(double);
            var __CoefficientDilatationThermiqueLineique__ = default(double);
            var __TypeJointure__ = default(int);
            var __PrecontrainteLiaison__ = default(double);
            var __IsActif__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        // Each end node is read through the node formatter, so a segment adds one
                        // level of depth above its nodes.
                        __Point1__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Point2__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __ISolBase1__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        __ISolBase2__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        __ModuleYoung__ = reader.ReadDouble();
                        break;
                    case 6:
                        __CoefficientPoisson__ = reader.ReadDouble();
                        break;
                    case 7:
                        __Section__ = reader.ReadDouble();
                        break;
                    case 8:
                        __InertieTorsion__ = reader.ReadDouble();
                        break;
                    case 9:
                        __InertieFlexionHorizontale__ = reader.ReadDouble();
                        break;
                    case 10:
                        __InertieFlexionVerticale__ = reader.ReadDouble();
                        break;
                    case 11:
                        __RaideurLineiqueDeplacementVertical__ = reader.ReadDouble();
                        break;
                    case 12:
                        __PoidsLineique__ = reader.ReadDouble();
                        break;
                    case 13:
                        __Temperature__ = reader.ReadDouble();
                        break;
                    case 14:
                        __CoefficientDilatationThermiqueLineique__ = reader.ReadDouble();
                        break;
                    case 15:
                        __TypeJointure__ = reader.ReadInt32();
                        break;
                    case 16:
                        __PrecontrainteLiaison__ = reader.ReadDouble();
                        break;
                    case 17:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    default:
                        // Anything past position 17 is skipped.
                        reader.Skip();
                        break;
                }
            }

            // Missing end nodes are passed as null; Index falls back to 0 when the array is empty.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment(__Index__, __Point1__, __Point2__);

            // Guards start at 3 because positions 0 to 2 were used by the constructor. With length
            // 5, ISolBase1 and ISolBase2 are assigned and nothing after them.
            if (length > 3) ____result.ISolBase1 = __ISolBase1__;
            if (length > 4) ____result.ISolBase2 = __ISolBase2__;
            if (length > 5) ____result.ModuleYoung = __ModuleYoung__;
            if (length > 6) ____result.CoefficientPoisson = __CoefficientPoisson__;
            if (length > 7) ____result.Section = __Section__;
            if (length > 8) ____result.InertieTorsion = __InertieTorsion__;
            if (length > 9) ____result.InertieFlexionHorizontale = __InertieFlexionHorizontale__;
            if (length > 10) ____result.InertieFlexionVerticale = __InertieFlexionVerticale__;
            if (length > 11) ____result.RaideurLineiqueDeplacementVertical = __RaideurLineiqueDeplacementVertical__;
            if (length > 12) ____result.PoidsLineique = __PoidsLineique__;
            if (length > 13) ____result.Temperature = __Temperature__;
            if (length > 14) ____result.CoefficientDilatationThermiqueLineique = __CoefficientDilatationThermiqueLineique__;
            if (length > 15) ____result.TypeJointure = __TypeJointure__;
            if (length > 16) ____result.PrecontrainteLiaison = __PrecontrainteLiaison__;
            if (length > 17) ____result.IsActif = __IsActif__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Encodes PopulatedMeshTieRod as a 24-element array. Its first 18 positions follow the segment
    /// layout exactly, and six tie-rod members follow at positions 18 to 23. Given an 18-element
    /// segment-shaped payload, this reader fills the shared members and leaves the last six as the
    /// constructor set them.
    /// </summary>
    internal sealed class PopulatedMeshTieRodFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // 24 = the 18 segment-shaped positions plus 6 tie-rod members.
            writer.WriteArrayHeader(24);
            writer.Write(value.Index);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point1, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Point2, options);
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.ISolBase1, options);
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.ISolBase2, options);
            writer.Write(value.ModuleYoung);
            writer.Write(value.CoefficientPoisson);
            writer.Write(value.Section);
            writer.Write(value.InertieTorsion);
            writer.Write(value.InertieFlexionHorizontale);
            writer.Write(value.InertieFlexionVerticale);
            writer.Write(value.RaideurLineiqueDeplacementVertical);
            writer.Write(value.PoidsLineique);
            writer.Write(value.Temperature);
            writer.Write(value.CoefficientDilatationThermiqueLineique);
            writer.Write(value.TypeJointure);
            writer.Write(value.PrecontrainteLiaison);
            writer.Write(value.IsActif);
            // Positions 18 to 23 start here. Decollement at position 23 is a double in this
            // layout, unlike the int Decollement of nodes and punctual forces.
            writer.Write(value.PlastifificationTraction);
            writer.Write(value.LimiteTraction);
            writer.Write(value.PalierCompressionActif);
            writer.Write(value.LimitePlastificationCompression);
            writer.Write(value.CoefficientDilatationThermique);
            writer.Write(value.Decollement);
        }

        public global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // The six tie-rod locals are declared first, but declaration order has no effect; only
            // the case numbers decide which position fills which member.
            var __PlastifificationTraction__ = default(bool);
            var __LimiteTraction__ = default(double);
            var __PalierCompressionActif__ = default(bool);
            var __LimitePlastificationCompression__ = default(double);
            var __CoefficientDilatationThermique__ = default(double);
            var __Decollement__ = default(double);
            var __Index__ = default(int);
            var __Point1__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Point2__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __ISolBase1__ = default(int?);
            var __ISolBase2__ = default(int?);
            var __ModuleYoung__ = default(double);
            var __CoefficientPoisson__ = default(double);
            var __Section__ = default(double);
            var __InertieTorsion__ = default(double);
            var __InertieFlexionHorizontale__ = default(double);
            var __InertieFlexionVerticale__ = default(double);
            var __RaideurLineiqueDeplacementVertical__ = default(double);
            var __PoidsLineique__ = default(double);
            var __Temperature__ = default(double);
            var __CoefficientDilatationThermiqueLineique__ = default(double);
            var __TypeJointure__ = default(int);
            var __PrecontrainteLiaison__ = default(double);
            var __IsActif__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        __Point1__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Point2__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __ISolBase1__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        __ISolBase2__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        __ModuleYoung__ = reader.ReadDouble();
                        break;
                    case 6:
                        __CoefficientPoisson__ = reader.ReadDouble();
                        break;
                    case 7:
                        __Section__ = reader.ReadDouble();
                        break;
                    case 8:
                        __InertieTorsion__ = reader.ReadDouble();
                        break;
                    case 9:
                        __InertieFlexionHorizontale__ = reader.ReadDouble();
                        break;
                    case 10:
                        __InertieFlexionVerticale__ = reader.ReadDouble();
                        break;
                    case 11:
                        __RaideurLineiqueDeplacementVertical__ = reader.ReadDouble();
                        break;
                    case 12:
                        __PoidsLineique__ = reader.ReadDouble();
                        break;
                    case 13:
                        __Temperature__ = reader.ReadDouble();
                        break;
                    case 14:
                        __CoefficientDilatationThermiqueLineique__ = reader.ReadDouble();
                        break;
                    case 15:
                        __TypeJointure__ = reader.ReadInt32();
                        break;
                    case 16:
                        __PrecontrainteLiaison__ = reader.ReadDouble();
                        break;
                    case 17:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    case 18:
                        __PlastifificationTraction__ = reader.ReadBoolean();
                        break;
                    case 19:
                        __LimiteTraction__ = reader.ReadDouble();
                        break;
                    case 20:
                        __PalierCompressionActif__ = reader.ReadBoolean();
                        break;
                    case 21:
                        __LimitePlastificationCompression__ = reader.ReadDouble();
                        break;
                    case 22:
                        __CoefficientDilatationThermique__ = reader.ReadDouble();
                        break;
                    case 23:
                        // Read as a double to match the double written at position 23.
                        __Decollement__ = reader.ReadDouble();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            var ____result = new global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod(__Index__, __Point1__, __Point2__);

            if (length > 3) ____result.ISolBase1 = __ISolBase1__;
            if (length > 4) ____result.ISolBase2 = __ISolBase2__;
            if (length > 5) ____result.ModuleYoung = __ModuleYoung__;
            if (length > 6) ____result.CoefficientPoisson = __CoefficientPoisson__;
            if (length > 7) ____result.Section = __Section__;
            if (length > 8) ____result.InertieTorsion = __InertieTorsion__;
            if (length > 9) ____result.InertieFlexionHorizontale = __InertieFlexionHorizontale__;
            if (length > 10) ____result.InertieFlexionVerticale = __InertieFlexionVerticale__;
            if (length > 11) ____result.RaideurLineiqueDeplacementVertical = __RaideurLineiqueDeplacementVertical__;
            if (length > 12) ____result.PoidsLineique = __PoidsLineique__;
            if (length > 13) ____result.Temperature = __Temperature__;
            if (length > 14) ____result.CoefficientDilatationThermiqueLineique = __CoefficientDilatationThermiqueLineique__;
            if (length > 15) ____result.TypeJointure = __TypeJointure__;
            if (length > 16) ____result.PrecontrainteLiaison = __PrecontrainteLiaison__;
            if (length > 17) ____result.IsActif = __IsActif__;
            // The tie-rod members follow the same guard rule. With length 21, positions 18 to 20
            // are applied, and LimitePlastificationCompression, CoefficientDilatationThermique and
            // Decollement keep their constructed values.
            if (length > 18) ____result.PlastifificationTraction = __PlastifificationTraction__;
            if (length > 19) ____result.LimiteTraction = __LimiteTraction__;
            if (length > 20) ____result.PalierCompressionActif = __PalierCompressionActif__;
            if (length > 21) ____result.LimitePlastificationCompression = __LimitePlastificationCompression__;
            if (length > 22) ____result.CoefficientDilatationThermique = __CoefficientDilatationThermique__;
            if (length > 23) ____result.Decollement = __Decollement__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Encodes PopulatedSurfaceForce as an 18-element array. The first element is the whole quad it
    /// acts on, including that quad's four nodes, and 17 primitive members follow. A quad listed
    /// both in PhasageResults.Quads and under a surface force is written twice and read back as two
    /// distinct objects.
    /// </summary>
    internal sealed class PopulatedSurfaceForceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(18);
            // The nesting runs force, then quad, then node, so a single force adds three depth
            // levels.
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>().Serialize(ref writer, value.Quad, options);
            writer.Write(value.Local);
            writer.Write(value.Kx);
            writer.Write(value.Ky);
            writer.Write(value.Kz);
            writer.Write(value.Krx);
            writer.Write(value.Kry);
            writer.Write(value.Krz);
            writer.Write(value.Qx);
            writer.Write(value.Alphax);
            writer.Write(value.Betax);
            writer.Write(value.Qy);
            writer.Write(value.Alphay);
            writer.Write(value.Betay);
            writer.Write(value.Qz);
            writer.Write(value.Alphaz);
            writer.Write(value.Betaz);
            writer.Write(value.IsActif);
        }

        public global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Quad__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad);
            var __Local__ = default(int);
            var __Kx__ = default(double);
            var __Ky__ = default(double);
            var __Kz__ = default(double);
            var __Krx__ = default(double);
            var __Kry__ = default(double);
            var __Krz__ = default(double);
            var __Qx__ = default(double);
            var __Alphax__ = default(double);
            var __Betax__ = default(double);
            var __Qy__ = default(double);
            var __Alphay__ = default(double);
            var __Betay__ = default(double);
            var __Qz__ = default(double);
            var __Alphaz__ = default(double);
            var __Betaz__ = default(double);
            var __IsActif__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The quad formatter reads its own four nodes, so this one call consumes
                        // the quad's whole nested array.
                        __Quad__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Local__ = reader.ReadInt32();
                        break;
                    case 2:
                        __Kx__ = reader.ReadDouble();
                        break;
                    case 3:
                        __Ky__ = reader.ReadDouble();
                        break;
                    case 4:
                        __Kz__ = reader.ReadDouble();
                        break;
                    case 5:
                        __Krx__ = reader.ReadDouble();
                        break;
                    case 6:
                        __Kry__ = reader.ReadDouble();
                        break;
                    case 7:
                        __Krz__ = reader.ReadDouble();
                        break;
                    case 8:
                        __Qx__ = reader.ReadDouble();
                        break;
                    case 9:
                        __Alphax__ = reader.ReadDouble();
                        break;
                    case 10:
                        __Betax__ = reader.ReadDouble();
                        break;
                    case 11:
                        __Qy__ = reader.ReadDouble();
                        break;
                    case 12:
                        __Alphay__ = reader.ReadDouble();
                        break;
                    case 13:
                        __Betay__ = reader.ReadDouble();
                        break;
                    case 14:
                        __Qz__ = reader.ReadDouble();
                        break;
                    case 15:
                        __Alphaz__ = reader.ReadDouble();
                        break;
                    case 16:
                        __Betaz__ = reader.ReadDouble();
                        break;
                    case 17:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // The quad is the only constructor argument; a zero-length array passes null.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce(__Quad__);

            // Guards start at 1. Length 9 assigns Local, the six K values and Qx, leaving Alphax
            // onward as the constructor set them.
            if (length > 1) ____result.Local = __Local__;
            if (length > 2) ____result.Kx = __Kx__;
            if (length > 3) ____result.Ky = __Ky__;
            if (length > 4) ____result.Kz = __Kz__;
            if (length > 5) ____result.Krx = __Krx__;
            if (length > 6) ____result.Kry = __Kry__;
            if (length > 7) ____result.Krz = __Krz__;
            if (length > 8) ____result.Qx = __Qx__;
            if (length > 9) ____result.Alphax = __Alphax__;
            if (length > 10) ____result.Betax = __Betax__;
            if (length > 11) ____result.Qy = __Qy__;
            if (length > 12) ____result.Alphay = __Alphay__;
            if (length > 13) ____result.Betay = __Betay__;
            if (length > 14) ____result.Qz = __Qz__;
            if (length > 15) ____result.Alphaz = __Alphaz__;
            if (length > 16) ____result.Betaz = __Betaz__;
            if (length > 17) ____result.IsActif = __IsActif__;
            reader.Depth--;
            return ____result;
        }
    }
}

namespace KReaBusinessLibraryV6.Meshers.Models
{
    using System;
    using System.Buffers;
    using MessagePack;
    using KReaBusinessLibraryV6.Meshers;

    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Encodes PhasageResults as a 7-element array of lists, in this order: tie rods, nodes,
    /// punctual forces, triangles, quads, segments and surface forces. Each list goes through the
    /// list formatter resolved for its element type. The elements carry their nodes inline, so the
    /// payload does not record which elements share a node.
    /// </summary>
    internal sealed class PhasageResultsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.Models.PhasageResults>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.Models.PhasageResults value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Position 0 is TieRods, 1 is Nodes, and so on up to 6 for SurfaceForces. Deserialize
            // assigns by the same positions, so reordering these lines changes the format.
            writer.WriteArrayHeader(7);
            // A null list property is written as nil by the list formatter and read back as null.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod>>().Serialize(ref writer, value.TieRods, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>>().Serialize(ref writer, value.Nodes, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>>().Serialize(ref writer, value.PunctualForces, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>().Serialize(ref writer, value.Triangles, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>>().Serialize(ref writer, value.Quads, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment>>().Serialize(ref writer, value.Segments, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>>().Serialize(ref writer, value.SurfaceForces, options);
        }

        public global::KReaBusinessLibraryV6.Meshers.Models.PhasageResults Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Unlike the other formatters here, this type is created with a parameterless
            // constructor first and filled during the loop. No length guards are needed, because a
            // position missing from the payload is never assigned and the constructor's value
            // stays.
            var ____result = new KReaBusinessLibraryV6.Meshers.Models.PhasageResults();

            // A 3-element payload sets only TieRods, Nodes and PunctualForces; with an 8-element
            // payload the eighth element is skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.TieRods = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshTieRod>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Nodes = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.PunctualForces = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.Triangles = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.Quads = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshQuad>>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.Segments = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshSegment>>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        ____result.SurfaceForces = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::KReaBusinessLibraryV6.Meshers.PopulatedSurfaceForce>>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Pairs with the DepthStep above. Each list formatter has already balanced its own
            // depth changes.
            reader.Depth--;
            return ____result;
        }
    }
}

namespace KReaBusinessLibraryV6.Meshers.Models
{
    using System;
    using System.Buffers;
    using MessagePack;
    using KReaBusinessLibraryV6.Meshers;

    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Encodes PopulatedMeshTriangle as a 15-element array: Index, three nested nodes, then 11
    /// primitive members. Unlike the quad layout, IsActif comes right after the nodes at position
    /// 4, and the soil indices are ordered base, interior, exterior.
    /// </summary>
    internal sealed class PopulatedMeshTriangleFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // 15 = 1 index + 3 nodes + 11 primitives, matching the writes below.
            writer.WriteArrayHeader(15);
            writer.Write(value.Index);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Node1, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Node2, options);
            formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Serialize(ref writer, value.Node3, options);
            writer.Write(value.IsActif);
            writer.Write(value.TypeJoi);
            writer.Write(value.ModuleYoung);
            writer.Write(value.CoefficientPoisson);
            writer.Write(value.Epaisseur);
            writer.Write(value.PoidsSurfacique);
            writer.Write(value.Temperature);
            writer.Write(value.CoefficientDilatationThermiqueLineaire);
            writer.Write(value.SolBase);
            writer.Write(value.SolInterieur);
            writer.Write(value.SolExterieur);
        }

        /// <summary>
        /// Same scheme as the other mesh element formatters: Index and the three nodes go to the
        /// constructor, and everything else is assigned under length guards.
        /// </summary>
        public global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Index__ = default(int);
            var __Node1__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Node2__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __Node3__ = default(KReaBusinessLibraryV6.Meshers.PopulatedMeshNode);
            var __IsActif__ = default(bool);
            var __TypeJoi__ = default(int);
            var __ModuleYoung__ = default(double);
            var __CoefficientPoisson__ = default(double);
            var __Epaisseur__ = default(double);
            var __PoidsSurfacique__ = default(double);
            var __Temperature__ = default(double);
            var __CoefficientDilatationThermiqueLineaire__ = default(double);
            var __SolBase__ = default(int);
            var __SolInterieur__ = default(int);
            var __SolExterieur__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        __Node1__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Node2__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __Node3__ = formatterResolver.GetFormatterWithVerify<global::KReaBusinessLibraryV6.Meshers.PopulatedMeshNode>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    case 5:
                        __TypeJoi__ = reader.ReadInt32();
                        break;
                    case 6:
                        __ModuleYoung__ = reader.ReadDouble();
                        break;
                    case 7:
                        __CoefficientPoisson__ = reader.ReadDouble();
                        break;
                    case 8:
                        __Epaisseur__ = reader.ReadDouble();
                        break;
                    case 9:
                        __PoidsSurfacique__ = reader.ReadDouble();
                        break;
                    case 10:
                        __Temperature__ = reader.ReadDouble();
                        break;
                    case 11:
                        __CoefficientDilatationThermiqueLineaire__ = reader.ReadDouble();
                        break;
                    case 12:
                        __SolBase__ = reader.ReadInt32();
                        break;
                    case 13:
                        __SolInterieur__ = reader.ReadInt32();
                        break;
                    case 14:
                        __SolExterieur__ = reader.ReadInt32();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Missing nodes arrive here as null.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.Models.PopulatedMeshTriangle(__Index__, __Node1__, __Node2__, __Node3__);

            // With length 12, positions 4 to 11 are applied, through
            // CoefficientDilatationThermiqueLineaire, and SolBase, SolInterieur and SolExterieur
            // stay as the constructor set them.
            if (length > 4) ____result.IsActif = __IsActif__;
            if (length > 5) ____result.TypeJoi = __TypeJoi__;
            if (length > 6) ____result.ModuleYoung = __ModuleYoung__;
            if (length > 7) ____result.CoefficientPoisson = __CoefficientPoisson__;
            if (length > 8) ____result.Epaisseur = __Epaisseur__;
            if (length > 9) ____result.PoidsSurfacique = __PoidsSurfacique__;
            if (length > 10) ____result.Temperature = __Temperature__;
            if (length > 11) ____result.CoefficientDilatationThermiqueLineaire = __CoefficientDilatationThermiqueLineaire__;
            if (length > 12) ____result.SolBase = __SolBase__;
            if (length > 13) ____result.SolInterieur = __SolInterieur__;
            if (length > 14) ____result.SolExterieur = __SolExterieur__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Encodes PopulatedPunctualForce as a 31-element array. Positions 0 to 14 hold the same
    /// members, types and order as the node layout. Sixteen more follow: UtiliseEuler, the angles
    /// Psi, Theta and Phi, six K values, Qx to Qz and Mx to Mz.
    /// </summary>
    internal sealed class PopulatedPunctualForceFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Like the node formatter, this one needs no resolver because every member is a
            // primitive.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }


            // The header count of 31 must match the 31 writes below.
            writer.WriteArrayHeader(31);
            writer.Write(value.Index);
            writer.Write(value.X);
            writer.Write(value.Y);
            writer.Write(value.Z);
            writer.Write(value.NormalX);
            writer.Write(value.NormalY);
            writer.Write(value.NormalZ);
            writer.Write(value.EffortReference);
            writer.Write(value.Raideur);
            writer.Write(value.LimitePlastificationCompression);
            writer.Write(value.LimitePlastificationTraction);
            writer.Write(value.PalierCompressionActif);
            writer.Write(value.PalierTractionActif);
            writer.Write(value.Decollement);
            writer.Write(value.IsActif);
            writer.Write(value.UtiliseEuler);
            writer.Write(value.Psi);
            writer.Write(value.Theta);
            writer.Write(value.Phi);
            writer.Write(value.Kx);
            writer.Write(value.Ky);
            writer.Write(value.Kz);
            writer.Write(value.Krx);
            writer.Write(value.Kry);
            writer.Write(value.Krz);
            writer.Write(value.Qx);
            writer.Write(value.Qy);
            writer.Write(value.Qz);
            writer.Write(value.Mx);
            writer.Write(value.My);
            writer.Write(value.Mz);
        }

        public global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Same depth bookkeeping as the other object formatters, balanced by the Depth-- at
            // the end.
            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var __UtiliseEuler__ = default(bool);
            var __Psi__ = default(double);
            var __Theta__ = default(double);
            var __Phi__ = default(double);
            var __Kx__ = default(double);
            var __Ky__ = default(double);
            var __Kz__ = default(double);
            var __Krx__ = default(double);
            var __Kry__ = default(double);
            var __Krz__ = default(double);
            var __Qx__ = default(double);
            var __Qy__ = default(double);
            var __Qz__ = default(double);
            var __Mx__ = default(double);
            var __My__ = default(double);
            var __Mz__ = default(double);
            var __Index__ = default(int);
            var __X__ = default(double);
            var __Y__ = default(double);
            var __Z__ = default(double);
            var __NormalX__ = default(double);
            var __NormalY__ = default(double);
            var __NormalZ__ = default(double);
            var __EffortReference__ = default(double);
            var __Raideur__ = default(double);
            var __LimitePlastificationCompression__ = default(double);
            var __LimitePlastificationTraction__ = default(double);
            var __PalierCompressionActif__ = default(bool);
            var __PalierTractionActif__ = default(bool);
            var __Decollement__ = default(int);
            var __IsActif__ = default(bool);

            // Positions 0 to 14 are read exactly as in the node formatter, so the first 15
            // elements of a node-shaped payload map onto the same members.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Index__ = reader.ReadInt32();
                        break;
                    case 1:
                        __X__ = reader.ReadDouble();
                        break;
                    case 2:
                        __Y__ = reader.ReadDouble();
                        break;
                    case 3:
                        __Z__ = reader.ReadDouble();
                        break;
                    case 4:
                        __NormalX__ = reader.ReadDouble();
                        break;
                    case 5:
                        __NormalY__ = reader.ReadDouble();
                        break;
                    case 6:
                        __NormalZ__ = reader.ReadDouble();
                        break;
                    case 7:
                        __EffortReference__ = reader.ReadDouble();
                        break;
                    case 8:
                        __Raideur__ = reader.ReadDouble();
                        break;
                    case 9:
                        __LimitePlastificationCompression__ = reader.ReadDouble();
                        break;
                    case 10:
                        __LimitePlastificationTraction__ = reader.ReadDouble();
                        break;
                    case 11:
                        __PalierCompressionActif__ = reader.ReadBoolean();
                        break;
                    case 12:
                        __PalierTractionActif__ = reader.ReadBoolean();
                        break;
                    case 13:
                        __Decollement__ = reader.ReadInt32();
                        break;
                    case 14:
                        __IsActif__ = reader.ReadBoolean();
                        break;
                    case 15:
                        __UtiliseEuler__ = reader.ReadBoolean();
                        break;
                    case 16:
                        __Psi__ = reader.ReadDouble();
                        break;
                    case 17:
                        __Theta__ = reader.ReadDouble();
                        break;
                    case 18:
                        __Phi__ = reader.ReadDouble();
                        break;
                    case 19:
                        __Kx__ = reader.ReadDouble();
                        break;
                    case 20:
                        __Ky__ = reader.ReadDouble();
                        break;
                    case 21:
                        __Kz__ = reader.ReadDouble();
                        break;
                    case 22:
                        __Krx__ = reader.ReadDouble();
                        break;
                    case 23:
                        __Kry__ = reader.ReadDouble();
                        break;
                    case 24:
                        __Krz__ = reader.ReadDouble();
                        break;
                    case 25:
                        __Qx__ = reader.ReadDouble();
                        break;
                    case 26:
                        __Qy__ = reader.ReadDouble();
                        break;
                    case 27:
                        __Qz__ = reader.ReadDouble();
                        break;
                    case 28:
                        __Mx__ = reader.ReadDouble();
                        break;
                    case 29:
                        __My__ = reader.ReadDouble();
                        break;
                    case 30:
                        __Mz__ = reader.ReadDouble();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // The constructor takes Index and X, Y, Z, just as the node formatter's does.
            var ____result = new global::KReaBusinessLibraryV6.Meshers.Models.PopulatedPunctualForce(__Index__, __X__, __Y__, __Z__);

            if (length > 4) ____result.NormalX = __NormalX__;
            if (length > 5) ____result.NormalY = __NormalY__;
            if (length > 6) ____result.NormalZ = __NormalZ__;
            if (length > 7) ____result.EffortReference = __EffortReference__;
            if (length > 8) ____result.Raideur = __Raideur__;
            if (length > 9) ____result.LimitePlastificationCompression = __LimitePlastificationCompression__;
            if (length > 10) ____result.LimitePlastificationTraction = __LimitePlastificationTraction__;
            if (length > 11) ____result.PalierCompressionActif = __PalierCompressionActif__;
            if (length > 12) ____result.PalierTractionActif = __PalierTractionActif__;
            if (length > 13) ____result.Decollement = __Decollement__;
            if (length > 14) ____result.IsActif = __IsActif__;
            // With length 16, everything through UtiliseEuler is applied, but the three angles and
            // all the K, Q and M values keep their constructed values.
            if (length > 15) ____result.UtiliseEuler = __UtiliseEuler__;
            if (length > 16) ____result.Psi = __Psi__;
            if (length > 17) ____result.Theta = __Theta__;
            if (length > 18) ____result.Phi = __Phi__;
            if (length > 19) ____result.Kx = __Kx__;
            if (length > 20) ____result.Ky = __Ky__;
            if (length > 21) ____result.Kz = __Kz__;
            if (length > 22) ____result.Krx = __Krx__;
            if (length > 23) ____result.Kry = __Kry__;
            if (length > 24) ____result.Krz = __Krz__;
            if (length > 25) ____result.Qx = __Qx__;
            if (length > 26) ____result.Qy = __Qy__;
            if (length > 27) ____result.Qz = __Qz__;
            if (length > 28) ____result.Mx = __Mx__;
            if (length > 29) ____result.My = __My__;
            if (length > 30) ____result.Mz = __Mz__;
            reader.Depth--;
            return ____result;
        }
    }
}

namespace KReaBusinessLibraryV6.Actions
{
    using System;
    using System.Buffers;
    using MessagePack;

    #pragma warning disable 219
    #pragma warning disable 168

    /// <summary>
    /// Writes EnumConditionBord as its integer value and reads it back with a plain cast. As a
    /// value type it has no nil case, and a nil or non-integer token makes ReadInt32 throw.
    /// </summary>
    internal sealed class EnumConditionBordFormatter : global::MessagePack.Formatters.IMessagePackFormatter<KReaBusinessLibraryV6.Actions.EnumConditionBord>
    {

        public void Serialize(ref MessagePackWriter writer, global::KReaBusinessLibraryV6.Actions.EnumConditionBord value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Whatever integer the enum value holds is written, whether or not it matches a named
            // member.
            writer.Write((Int32)((Int32)value));
        }

        public global::KReaBusinessLibraryV6.Actions.EnumConditionBord Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {

            // The cast accepts any Int32, so a number with no named member comes back as that
            // number without an error. Renumbering the enum's members changes what already-stored
            // values mean.
            return (global::KReaBusinessLibraryV6.Actions.EnumConditionBord)reader.ReadInt32();

        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
