using KReaBusinessLibraryV6.Helpers;
using Xunit;

namespace KreaV6Provider.Tests.Library
{
    public class GeometryHelperTests
    {
        [Fact]
        public void DistanceToWall_ProjectsInsideAndSnapsToTheNearestEndOutside()
        {
            var inside = GeometryHelper.CalculateDistanceAndAbscissaToWall(3, 2, 0, 0, 10, 0);
            Assert.Equal(2, inside.distance, 9);
            Assert.Equal(3, inside.abscissa, 9);
            Assert.True(inside.isProjectionOnSegment);

            var beyond = GeometryHelper.CalculateDistanceAndAbscissaToWall(13, 4, 0, 0, 10, 0);
            Assert.Equal(5, beyond.distance, 9);
            Assert.False(beyond.isProjectionOnSegment);

            var before = GeometryHelper.CalculateDistanceAndAbscissaToWall(-3, 4, 0, 0, 10, 0);
            Assert.Equal((5, 0, false), (before.distance, before.abscissa, before.isProjectionOnSegment));

            // A segment reduced to a point: distance to it, abscissa 0.
            Assert.Equal((5, 0, true), GeometryHelper.CalculateDistanceAndAbscissaToWall(3, 4, 0, 0, 0, 0));
            Assert.Equal(0, GeometryHelper.GetAbscisseOnSegment(3, 4, 1, 1, 1, 1));

            Assert.Equal(-2, GeometryHelper.GetAbscisseOnSegment(-2, 7, 0, 0, 10, 0), 9);
        }
    }
}
