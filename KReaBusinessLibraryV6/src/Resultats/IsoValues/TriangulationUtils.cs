/*
 * Splits the flat point list of an IsoValuesData into the IsoTriangle list that
 * IsoValuesLevelsCalculator takes. Points are read in fixed-size blocks, one block per element,
 * and every triangle from a block gets the same 1-based element number. The point count must be a
 * whole multiple of the block size; otherwise the last, partial block indexes past the end and
 * throws ArgumentOutOfRangeException.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    public static class TriangulationUtils
    {
        public static List<IsoTriangle> TriangulateDisplacements(IsoValuesData isoValuesData)
        {
            var triangles = new List<IsoTriangle>();
            // Blocks hold 7 points for triangular elements and 9 for quadrilateral ones, and the
            // last point of each block is the fan centre.
            var incrementPoint = isoValuesData.IsTriangle ? 7 : 9;
            int triangleIndex = 1;
            if (isoValuesData.IsTriangle)
            {
                // Builds a fan of three triangles from corners 0, 1 and 2 to the centre at offset
                // 6. Example: the block starting at index 7 is element 2, with its centre at
                // Points[13].
                for (int i = 0; i < isoValuesData.Points.Count; i += incrementPoint)
                {
                    var a1 = isoValuesData.Points[i + 0];
                    var a2 = isoValuesData.Points[i + 1];
                    var a3 = isoValuesData.Points[i + 2];
                    var aCenter = isoValuesData.Points[i + incrementPoint - 1];

                    triangles.Add(new IsoTriangle(a1, a2, aCenter, triangleIndex));
                    triangles.Add(new IsoTriangle(a2, a3, aCenter, triangleIndex));
                    triangles.Add(new IsoTriangle(a3, a1, aCenter, triangleIndex));
                    triangleIndex++;
                }
            }
            else
            {
                // Builds a fan of four triangles from corners 0 to 3 to the centre at offset 8.
                for (int i = 0; i < isoValuesData.Points.Count; i += incrementPoint)
                {
                    var aCenter = isoValuesData.Points[i + incrementPoint - 1];
                    var a1 = isoValuesData.Points[i + 0];
                    var a2 = isoValuesData.Points[i + 1];
                    var a3 = isoValuesData.Points[i + 2];
                    var a4 = isoValuesData.Points[i + 3];

                    triangles.Add(new IsoTriangle(a1, a2, aCenter, triangleIndex));
                    triangles.Add(new IsoTriangle(a2, a3, aCenter, triangleIndex));
                    triangles.Add(new IsoTriangle(a3, a4, aCenter, triangleIndex));
                    triangles.Add(new IsoTriangle(a4, a1, aCenter, triangleIndex));
                    triangleIndex++;
                }
            }
            
            return triangles;
        }
        
        public static List<IsoTriangle> TriangulateForces(IsoValuesData isoValuesData)
        {
            var triangles = new List<IsoTriangle>();
            
            // Blocks of 3 or 4 corner points, with no centre point.
            var incrementPoint = isoValuesData.IsTriangle ? 3 : 4;
            var triangleIndex = 1;

            for (int i = 0; i < isoValuesData.Points.Count; i += incrementPoint)
            {
                var p1 = isoValuesData.Points[i];
                var p2 = isoValuesData.Points[i + 1];
                var p3 = isoValuesData.Points[i + 2];
                triangles.Add(new IsoTriangle(p1, p2, p3, triangleIndex));
                // A quadrilateral p1..p4 is split along the diagonal p1–p3 into (p1, p2, p3) and
                // (p4, p1, p3).
                if (!isoValuesData.IsTriangle)
                {
                    var p4 = isoValuesData.Points[i + 3];
                    triangles.Add(new IsoTriangle(p4, p1, p3, triangleIndex));
                }
                triangleIndex++;
            }
            return triangles;
        }
    }
}
