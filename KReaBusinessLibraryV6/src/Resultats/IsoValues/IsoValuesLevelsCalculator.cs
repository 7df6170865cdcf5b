/*
 * Cuts each triangle of a mesh into polygons, one per value band the triangle spans, and pairs
 * each polygon with its IsoLevel. Compute walks the triangle's three edges in turn, filing every
 * vertex under the band of its value. Where an edge crosses band boundaries, the interpolated
 * crossing point is filed under both neighbouring bands. Bands that gather at least three points
 * become polygons, with their points sorted around their centroid. Compute must run before
 * IsoValueZoneMap is read, and it rebuilds the map on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    
    public class IsoValuesLevelsCalculator
    {
        public IsoValuesData Data { get; }
        private readonly List<IsoTriangle> _triangles;

        public IsoValuesLevelsCalculator(IsoValuesData data, List<IsoTriangle> triangles)
        {
            Data = data;
            _triangles = triangles;
        }

        /// <summary>
        /// Null until Compute runs; each entry pairs a band with its polygon's points in drawing
        /// order.
        /// </summary>
        public List<Tuple<IsoLevel, IsoPoint[]>> IsoValueZoneMap { get; private set; }
        
        public void Compute()
        {
            IsoValueZoneMap = new List<Tuple<IsoLevel, IsoPoint[]>>();
            foreach (var triangle in _triangles)
            {
                // The map is rebuilt for each triangle, so zones never merge across triangles;
                // neighbouring triangles yield separate polygons for the same band.
                var availablePoints = new Dictionary<IsoLevel, List<IsoPoint>>();
                var level1 = Data.GetLevelForValue(triangle.P1.Value);
                var level2 = Data.GetLevelForValue(triangle.P2.Value);
                var level3 = Data.GetLevelForValue(triangle.P3.Value);
                
                // Vertices and edge crossings are added in boundary order, but nothing relies on
                // that order, because ReorderPolygonPoints sorts the points afterwards.
                AddToMap(availablePoints, level1, triangle.P1);
                AddPointToListFromSegment(availablePoints, triangle.P1, triangle.P2, level1, level2);
                AddToMap(availablePoints, level2, triangle.P2);
                AddPointToListFromSegment(availablePoints, triangle.P2, triangle.P3, level2, level3);
                AddToMap(availablePoints, level3, triangle.P3);
                AddPointToListFromSegment(availablePoints, triangle.P3, triangle.P1, level3, level1);

                var result = new List<Tuple<IsoLevel, IsoPoint[]>>();
                foreach (var level in availablePoints.Keys)
                {
                    var points = availablePoints[level];
                    // Fewer than three points cannot enclose an area, so such bands are skipped.
                    if (points.Count >= 3)
                    {
                        var orderedPoints = ReorderPolygonPoints(points);
                        result.Add(new Tuple<IsoLevel, IsoPoint[]>(level, orderedPoints));
                    }
                }

                foreach (var zone in result)
                {
                    IsoValueZoneMap.Add(zone);
                }
            }
        }

        /// <summary>
        /// Every collected point lies on the triangle's edges, and the average of such points lies
        /// inside the triangle. Sorting by the Atan2 angle around that centre therefore walks the
        /// points around the boundary without crossing lines.
        /// </summary>
        private IsoPoint[] ReorderPolygonPoints(List<IsoPoint> points)
        {
            if (points.Count < 3) return points.ToArray();

            double centerX = points.Average(p => p.X);
            double centerY = points.Average(p => p.Y);

            var result = points.Select(p => new { Point = p, Angle = Math.Atan2(p.Y - centerY, p.X - centerX) })
                .OrderBy(p => p.Angle)
                .Select(p => p.Point)
                .ToArray();
            
            return result;
        }
        
        private void AddToMap(Dictionary<IsoLevel, List<IsoPoint>> availablePoints, IsoLevel level, IsoPoint point)
        {
            // Creates the band's list on first use. The same IsoPoint instance is added to two
            // bands when it is an edge crossing.
            if (!availablePoints.TryGetValue(level, out List<IsoPoint> value))
            {
                availablePoints.Add(level, new List<IsoPoint>());
            }
            availablePoints[level].Add(point);
        }

        private void AddPointToListFromSegment(Dictionary<IsoLevel, List<IsoPoint>> availablePoints, IsoPoint point1, IsoPoint point2, IsoLevel level1, IsoLevel level2)
        {
            // Both ends are in the same band, so the edge crosses no boundary.
            if (level1 == level2)
            {
                return;
            }

            bool inverted;
            double segmentMin, segmentMax;
            
            // Orders the ends so that interpolation always runs from the lower value to the
            // higher. When the values are equal, the edge is treated as inverted.
            if (point1.Value < point2.Value)
            {
                segmentMin = point1.Value;
                segmentMax = point2.Value;
                inverted = false;
            }
            else
            {
                segmentMin = point2.Value;
                segmentMax = point1.Value;
                inverted = true;
            }

            var levelPoint1 = this.Data.IsoLevels.IndexOf(level1);
            var levelPoint2 = this.Data.IsoLevels.IndexOf(level2);

            if (inverted)
            {
                // Here point2 holds the lower value and the lower band index, so the loop climbs
                // from it and interpolates from point2 toward point1.
                for (int i = levelPoint2; i < levelPoint1; i++)
                {
                    var newPoint = IsoValuesLevelsCalculator.GetPointWithValue(point2, point1, this.Data.IsoLevels[i].Max, segmentMin, segmentMax);
                    AddToMap(availablePoints, this.Data.IsoLevels[i], newPoint);
                    AddToMap(availablePoints, this.Data.IsoLevels[i + 1], newPoint);
                }
            }
            else
            {
                // Each boundary between consecutive band indices gets one crossing at band i's
                // Max, shared by band i and band i + 1. Example: ends at 0.5 (in band 0, 0..1) and
                // 2.5 (in band 2, 2..3) give crossings at values 1 and 2, placed at fractions 0.25
                // and 0.75 along the edge.
                for (int i = levelPoint1; i < levelPoint2; i++)
                {
                    var newPoint = IsoValuesLevelsCalculator.GetPointWithValue(point1, point2, this.Data.IsoLevels[i].Max, segmentMin, segmentMax);
                    AddToMap(availablePoints, this.Data.IsoLevels[i], newPoint);
                    AddToMap(availablePoints, this.Data.IsoLevels[i + 1], newPoint);
                }
            }
        }
        
        /// <summary>
        /// Linear interpolation along a segment, where puissance is the fraction of the way from
        /// min to max. A value at or beyond either end returns that existing end point instead of a
        /// new one, and a zero or negative span returns point1. A new point keeps point1's
        /// ElementIndex.
        /// </summary>
        public static IsoPoint GetPointWithValue(IsoPoint point1, IsoPoint point2, double value, double min, double max)
        {
            // val = max qd max est inclus dans le level
            if (max <= min)
            {
                return point1;
            }
            if (value <= min)
            {
                return point1;
            }
            else if (value >= max)
            {
                return point2;
            }
            var puissance = (value - min) / (max - min);
            return new IsoPoint(point1.ElementIndex)
            {
                X = point1.X * (1 - puissance) + point2.X * (puissance),
                Y = point1.Y * (1 - puissance) + point2.Y * (puissance),
                Value = value
            };
        }
    }
}
