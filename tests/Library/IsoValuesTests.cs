/*
 * Tests the library's iso-value pipeline. IsoValuesData is built from (x, y, value) points and
 * splits their value range into bands. TriangulationUtils cuts its elements into triangles.
 * IsoValuesLevelsCalculator then gives each band it crosses the polygon covering that band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Resultats.IsoValues;
using Xunit;

namespace KreaV6Provider.Tests.Library
{
    public class IsoValuesTests
    {
        /// <summary>
        /// The first selector gives every point the same value 7. IsTriangle is set after creation
        /// and decides whether points are grouped as triangle or quad elements.
        /// </summary>
        private static IsoValuesData Make(bool isTriangle, params (double x, double y, double v)[] points)
        {
            var data = IsoValuesData.CreateFromList(points.ToList(), p => 7, p => p.x, p => p.y, p => p.v);
            data.IsTriangle = isTriangle;
            return data;
        }

        [Fact]
        public void Levels_SplitTheRangeIn21BandsPlusAClosingOne_ZonesFollowTheCrossings_AndEmptyFlatOrNaNInputs()
        {
            // Edge cases: no points gives no band, equal values give a single band whose Max is
            // that value, and a NaN value throws.
            Assert.Empty(Make(true).IsoLevels);
            Assert.Equal(5, Assert.Single(Make(true, (0, 0, 5), (1, 0, 5), (0, 1, 5)).IsoLevels).Max);
            Assert.Throws<InvalidOperationException>(() => Make(true, (0, 0, 1), (1, 0, double.NaN)));

            // Range 0..21: band i is [i, i+1] for i = 0..20, then the closing band [21, 21].
            var data = Make(true, (0, 0, 0), (21, 0, 21), (0, 21, 0));
            Assert.Equal(22, data.IsoLevels.Count);
            Assert.Equal(new[] { 3.0, 4.0 }, new[] { data.IsoLevels[3].Min, data.IsoLevels[3].Max });
            Assert.Equal(21, data.IsoLevels[21].Min);
            // A value of 1 lies on both band 0 and band 1 and is given to band 0.
            Assert.Same(data.IsoLevels[0], data.GetLevelForValue(1)); // a shared bound goes to the lower band
            Assert.Same(data.IsoLevels[20], data.GetLevelForValue(30)); // outside: nearest band

            var triangles = TriangulationUtils.TriangulateForces(data);
            var calculator = new IsoValuesLevelsCalculator(data, triangles);
            calculator.Compute();

            // One zone per band crossed: band 0 is the quad (0,0) (1,0) (1,20) (0,21), band 20 the
            // corner triangle (20,0) (21,0) (20,1).
            var zones = calculator.IsoValueZoneMap;
            // Bands 0 to 20 each give one zone; the closing band [21, 21] only touches the corner
            // (21, 0) and gives none.
            Assert.Equal(21, zones.Count);
            var first = zones.Single(z => z.Item1 == data.IsoLevels[0]).Item2;
            // Both sides are sorted, so only the set of corners is compared and not their winding;
            // six decimals absorb rounding.
            Assert.Equal(new[] { "0,0", "1,0", "1,20", "0,21" }.OrderBy(s => s), first.Select(p => $"{p.X:0.######},{p.Y:0.######}").OrderBy(s => s));
            var last = zones.Single(z => z.Item1 == data.IsoLevels[20]).Item2;
            Assert.Equal(new[] { "20,0", "20,1", "21,0" }, last.Select(p => $"{p.X:0.######},{p.Y:0.######}").OrderBy(s => s));
        }

        [Fact]
        public void Triangulation_FansQuadsAroundTheirCentreAndSplitsForceQuadsOnADiagonal()
        {
            // Two 9-point quad elements (4 corners, 4 mid-sides, centre last): 4 triangles each.
            var nine = Enumerable.Range(0, 18).Select(i => ((double)i, 0.0, (double)i)).ToArray();
            var quads = TriangulationUtils.TriangulateDisplacements(Make(false, nine));
            Assert.Equal(8, quads.Count);
            // quads[4] is the first triangle of the second element (points 9 to 17), fanned from
            // corners 9 and 10 to centre 17; quads[7] closes the fan from corner 12 back to 9.
            Assert.Equal(new[] { 9.0, 10.0, 17.0 }, new[] { quads[4].P1.X, quads[4].P2.X, quads[4].P3.X });
            Assert.Equal(new[] { 12.0, 9.0, 17.0 }, new[] { quads[7].P1.X, quads[7].P2.X, quads[7].P3.X });
            Assert.Equal(2, quads[7].ElementIndex);

            // A 7-point triangle element makes 3 triangles; a 4-point force quad makes (1,2,3) and (4,1,3).
            Assert.Equal(3, TriangulationUtils.TriangulateDisplacements(Make(true, nine.Take(7).ToArray())).Count);
            var forces = TriangulationUtils.TriangulateForces(Make(false, nine.Take(4).ToArray()));
            // With X equal to the index, (3, 0, 2) is the second triangle (4, 1, 3) in one-based
            // point numbers.
            Assert.Equal(new[] { 3.0, 0.0, 2.0 }, new[] { forces[1].P1.X, forces[1].P2.X, forces[1].P3.X });
        }
    }
}
