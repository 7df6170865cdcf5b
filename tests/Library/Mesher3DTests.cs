/*
 * Tests mesher results and a stiffness helper. A MesherResults with every collection filled goes
 * through a MessagePack round trip, and the copy is compared member by member. Fill gives objects
 * distinct values by reflection, Parts flattens both results in one fixed order, and
 * AssertSameValues compares them. Two further tests cover CheckIntegrity's edge-length check and
 * the isotropic, plate and orthotropic formulas of ComputeAnisotropic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Meshers;
using KReaBusinessLibraryV6.Meshers.Models;
using MessagePack;
using MessagePack.Resolvers;
using Xunit;

namespace KreaV6Provider.Tests.Library
{
    public class Mesher3DTests
    {
        /// <summary>
        /// Shared by every Fill call of a test, so no two filled numbers in one result are equal
        /// and a member read into the wrong field shows up as a mismatch.
        /// </summary>
        private int _seed;

        /// <summary>Gives every public settable number / flag of the object its own value.</summary>
        private T Fill<T>(T o)
        {
            // GetSetMethod() without arguments finds only public setters, so read-only and
            // non-public properties keep their constructor values.
            foreach (var p in o.GetType().GetProperties().Where(p => p.GetSetMethod() != null))
            {
                // Nullable doubles and ints are filled like their underlying types.
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // The added 0.25 keeps doubles off whole numbers, so a double read back through an
                // int fails the comparison; bools are set to true, away from their default.
                if (t == typeof(double)) p.SetValue(o, ++_seed + 0.25);
                else if (t == typeof(int)) p.SetValue(o, ++_seed);
                else if (t == typeof(bool)) p.SetValue(o, true);
            }
            return o;
        }

        /// <summary>Compares every public number / flag, and the nodes the object holds.</summary>
        private static void AssertSameValues(object expected, object actual)
        {
            Assert.Equal(expected.GetType(), actual.GetType());
            foreach (var p in expected.GetType().GetProperties())
            {
                object e = p.GetValue(expected), a = p.GetValue(actual);
                // Nodes and quads held as properties, such as a segment's ends or a surface
                // force's quad, are compared recursively; lists, strings and other members are
                // skipped.
                if (e is PopulatedMeshNode || e is PopulatedMeshQuad) AssertSameValues(e, a);
                else if (e is double || e is int || e is bool || e is int?) Assert.True(Equals(e, a), $"{p.DeclaringType.Name}.{p.Name}: {e} != {a}");
            }
        }

        /// <summary>
        /// Single throws unless exactly one phase result exists. Each dictionary here holds one
        /// entry, so the order of Values cannot differ between the two results.
        /// </summary>
        private static IEnumerable<object> Parts(MesherResults r)
        {
            var phase = r.PhasageResults.Values.Single();
            return r.PopulatedMeshNodes.Cast<object>().Concat(r.PopulatedMeshEdges).Concat(r.PopulatedMeshTieRods)
                .Concat(r.PopulatedMeshQuads).Concat(r.PopulatedMeshTriangles).Concat(r.MapNode3ToPopulatedNode.Values)
                .Concat(r.MapQuad3ToPopulatedQuad.Values).Concat(r.MapTriangle3ToPopulatedTriangle.Values)
                .Concat(r.PopulatedPunctualForces).Concat(r.DicPopulatedPunctualForces.Values).Concat(r.PopulatedSurfaceForces.Values)
                .Concat(r.ScreenToPopulatedMeshQuad.Values.SelectMany(l => l)).Concat(r.ScreenToPopulatedMeshTriangle.Values.SelectMany(l => l))
                .Concat(phase.TieRods).Concat(phase.Nodes).Concat(phase.PunctualForces).Concat(phase.Triangles)
                .Concat(phase.Quads).Concat(phase.Segments).Concat(phase.SurfaceForces);
        }

        [Fact]
        public void MesherResults_ReadBackThroughTheGeneratedResolver_KeepsEveryMember()
        {
            var n = Enumerable.Range(1, 4).Select(i => Fill(new PopulatedMeshNode(i, 0, 0, 0))).ToList();
            var edge = Fill(new PopulatedMeshSegment(1, n[0], n[1]));
            var tie = Fill(new PopulatedMeshTieRod(2, n[1], n[2]));
            var quad = Fill(new PopulatedMeshQuad(3, n[0], n[1], n[2], n[3]));
            var tri = Fill(new PopulatedMeshTriangle(4, n[0], n[1], n[2]));
            var force = Fill(new PopulatedPunctualForce(5, 0, 0, 0));
            var surface = Fill(new PopulatedSurfaceForce(quad));
            var id = Guid.NewGuid();

            var mesh = new MesherResults();
            mesh.PopulatedMeshNodes.AddRange(n);
            mesh.PopulatedMeshEdges.Add(edge);
            mesh.PopulatedMeshTieRods.Add(tie);
            mesh.PopulatedMeshQuads.Add(quad);
            mesh.PopulatedMeshTriangles.Add(tri);
            mesh.MapNode3ToPopulatedNode[11] = n[3];
            mesh.MapQuad3ToPopulatedQuad[12] = quad;
            mesh.MapTriangle3ToPopulatedTriangle[13] = tri;
            mesh.PopulatedPunctualForces.Add(force);
            mesh.DicPopulatedPunctualForces[(force.X, force.Y, force.Z)] = force;
            mesh.PopulatedSurfaceForces["q3"] = surface;
            mesh.QuadToScreens[3] = 2;
            mesh.ScreenToPopulatedMeshQuad[2] = new List<PopulatedMeshQuad> { quad };
            mesh.TriangleToScreens[4] = 3;
            mesh.ScreenToPopulatedMeshTriangle[3] = new List<PopulatedMeshTriangle> { tri };
            mesh.PlateConditionBord[3] = EnumConditionBord.Encastre;
            mesh.ActionGeometries.ActionGeometriesIndex[id] = new HashSet<int> { 1, 2 };
            mesh.ActionGeometries.AddNodeGeometryKernelRef(1, 10);
            mesh.ActionGeometries.AddLNN2GeometryKernelRef(2, 20);
            mesh.ActionScreenDictionary[id] = 2;
            // The phase result holds the same objects again, so Parts lists each of them a second
            // time and both copies are checked.
            mesh.PhasageResults[id] = new PhasageResults
            {
                TieRods = { tie }, Nodes = { n[0] }, PunctualForces = { force }, Triangles = { tri },
                Quads = { quad }, Segments = { edge }, SurfaceForces = { surface }
            };

            // The resolver is internal: reached as the library would register it, in front of the standard one.
            var generated = (IFormatterResolver)typeof(MesherResults).Assembly.GetType("MessagePack.GeneratedMessagePackResolver")
                .GetField("Instance").GetValue(null);
            // CompositeResolver asks its resolvers in order, so the generated formatters take
            // precedence and StandardResolver only covers the types they lack.
            var options = MessagePackSerializerOptions.Standard.WithResolver(CompositeResolver.Create(generated, StandardResolver.Instance));
            var back = MessagePackSerializer.Deserialize<MesherResults>(MessagePackSerializer.Serialize(mesh, options), options);

            var expected = Parts(mesh).ToList();
            var actual = Parts(back).ToList();
            // Equal counts are checked first so the index loop cannot run past either list.
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++) AssertSameValues(expected[i], actual[i]);
            Assert.Equal((force.X, force.Y, force.Z), back.DicPopulatedPunctualForces.Keys.Single());
            Assert.Equal("q3", back.PopulatedSurfaceForces.Keys.Single());
            Assert.Equal(mesh.QuadToScreens, back.QuadToScreens);
            Assert.Equal(mesh.TriangleToScreens, back.TriangleToScreens);
            // Both the triangle-to-screen map and the plate conditions must come back keyed by 3
            // alone.
            Assert.Equal(new[] { 3 }, back.ScreenToPopulatedMeshTriangle.Keys.Concat(back.PlateConditionBord.Keys).Distinct());
            Assert.Equal(EnumConditionBord.Encastre, back.PlateConditionBord[3]);
            Assert.Equal(new[] { 1, 2 }, back.ActionGeometries.ActionGeometriesIndex[id].OrderBy(i => i));
            Assert.Equal(10, back.ActionGeometries.GetNodeGeometryKernelRef(1));
            // A reference added with AddLNN2GeometryKernelRef is read back through
            // GetEdgeGeometryKernelRef.
            Assert.Equal(20, back.ActionGeometries.GetEdgeGeometryKernelRef(2));
            Assert.Equal(2, back.ActionScreenDictionary[id]);
            // A null result must round-trip to null.
            Assert.Null(MessagePackSerializer.Deserialize<MesherResults>(MessagePackSerializer.Serialize<MesherResults>(null, options), options));
        }

        [Fact]
        public void CheckIntegrity_ReportsEdgesShorterThanThePrecisionOnly()
        {
            var mesh = new MesherResults();
            // Edge 1 runs from (0,0,0) to (3,4,0), length 5; edge 2 from (1,1,1) to (1,1,3),
            // length 2.
            mesh.PopulatedMeshEdges.Add(new PopulatedMeshSegment(1, new PopulatedMeshNode(1, 0, 0, 0), new PopulatedMeshNode(2, 3, 4, 0)));
            mesh.PopulatedMeshEdges.Add(new PopulatedMeshSegment(2, new PopulatedMeshNode(3, 1, 1, 1), new PopulatedMeshNode(4, 1, 1, 3)));

            Assert.False(mesh.CheckIntegrity(4));   // edge 2 is 2 long, edge 1 is 5
            // The trailing space keeps "edge 2" from matching a longer number such as "edge 20".
            Assert.Contains("edge 2 ", mesh.ErrorMessages.Single());
            // Only lengths strictly below the precision are reported, and a new check clears the
            // previous messages.
            Assert.True(mesh.CheckIntegrity(2));    // equal to the precision is accepted, and old messages go
            Assert.False(mesh.HasError);
        }

        [Fact]
        public void ComputeAnisotropic_GivesPlateIsotropicAndOrthotropicStiffnesses()
        {
            // Isotropic, ν = 0.3: 1 − ν² = 0.91, shear divides by 2(1 + ν) = 2.6.
            var iso = StructureAnisotropicHelper.ComputeAnisotropic(new AnisotropicParameters
            { EA = 910, EI = 91, CoefficientPoisson = 0.3, UseThermal = true, AlphaIso = 1e-5 });
            Assert.Equal(new[] { 1000, 1000, 300, 350, 100, 100, 30, 35, 1e-5, 1e-5 }, Values(iso), new Tolerance());

            // Plate formula wins over IsAnisotropic: E e = 15000, E e³ = 3750, ν = 0.2.
            var plate = StructureAnisotropicHelper.ComputeAnisotropic(new AnisotropicParameters
            { UsePlateFormula = true, IsAnisotropic = true, ModuleYoung = 30000, Epaisseur = 0.5, CoefficientPoisson = 0.2 });
            // Worked: 15000 / 0.96 = 15625, B1 = 0.2 · 15625 = 3125, Bxy = 15000 / 2.4 = 6250. D
            // divides 3750 by 12 · 0.96 = 11.52, D1 is 0.2 of that, and Dxy = 3750 / (12 · 2.4).
            // Thermal coefficients stay 0 because UseThermal is off.
            Assert.Equal(new[] { 15625, 15625, 3125, 6250, 3750 / 11.52, 3750 / 11.52, 750 / 11.52, 3750 / 28.8, 0, 0 }, Values(plate), new Tolerance());

            // Orthotropic: both denominators are 1 − 0.5² · 1/4 = 0.9375; shear terms are passed through.
            var ortho = new AnisotropicParameters
            { IsAnisotropic = true, EA_h = 100, EA_v = 400, EI_h = 10, EI_v = 40, Nu_vh = 0.5, GA_vh = 7, GI_vh = 3, UseThermal = true, Alpha_h = 2, Alpha_v = 4 };
            // Both ratios EA_h/EA_v and EI_h/EI_v equal 1/4. B1 = 0.5 · 100 / 0.9375 and D1 = 0.5
            // · 10 / 0.9375; GA_vh and GI_vh appear unchanged as Bxy and Dxy.
            Assert.Equal(new[] { 100 / 0.9375, 400 / 0.9375, 50 / 0.9375, 7, 10 / 0.9375, 40 / 0.9375, 5 / 0.9375, 3, 2, 4 },
                Values(StructureAnisotropicHelper.ComputeAnisotropic(ortho)), new Tolerance());

            // No stiffness or ν = 1: all zero, thermal coefficients kept; no parameters: throws.
            ortho.EA_v = 0;
            // The exact zeros need no tolerance.
            Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 2, 4 }, Values(StructureAnisotropicHelper.ComputeAnisotropic(ortho)));
            // With ν = 1 the denominator 1 − ν² is 0, and every value comes out 0 rather than
            // infinite.
            Assert.All(Values(StructureAnisotropicHelper.ComputeAnisotropic(new AnisotropicParameters { EA = 1, EI = 1, CoefficientPoisson = 1 })), v => Assert.Equal(0, v));
            Assert.Throws<ArgumentNullException>(() => StructureAnisotropicHelper.ComputeAnisotropic(null));
        }

        /// <summary>
        /// The order matches the expected arrays: membrane terms, bending terms, then the thermal
        /// coefficients.
        /// </summary>
        private static double[] Values(AnisotropicResults r) => new[] { r.Bx, r.By, r.B1, r.Bxy, r.Dx, r.Dy, r.D1, r.Dxy, r.AlphaX, r.AlphaY };

        /// <summary>
        /// Absolute tolerance of 1e-8 for the array comparisons. The constant hash keeps hashing
        /// from separating values that Equals treats as equal.
        /// </summary>
        private sealed class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-8;
            public int GetHashCode(double obj) => 0;
        }
    }
}
