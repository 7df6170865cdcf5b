/*
 * Identifies a result point by screen number and exact chart X, Y values, and serves as the
 * dictionary key that groups result records found at the same location.
 */
using System;

namespace KReaBusinessLibraryV6.Resultats.Services
{
    public readonly struct ResultatKey : IEquatable<ResultatKey>
    {
        public int ScreenNumber { get; }

        public double X { get; }

        public double Y { get; }

        public ResultatKey(int screenNumber, double x, double y)
        {
            ScreenNumber = screenNumber;
            X = x;
            Y = y;
        }

        /// <summary>
        /// Doubles are compared exactly, so keys match only when built from identical values, and a
        /// NaN coordinate never equals itself.
        /// </summary>
        public bool Equals(ResultatKey other) => ScreenNumber == other.ScreenNumber && X == other.X && Y == other.Y;

        public override bool Equals(object obj)
        {
            if (obj is ResultatKey other)
                return Equals(other);

            return false;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-add chain wrap on overflow instead of throwing; equal
            // keys combine equal field hashes, consistent with Equals.
            unchecked
            {
                var hashCode = 17 * 23 + ScreenNumber.GetHashCode();
                hashCode = hashCode * 23 + X.GetHashCode();
                hashCode = hashCode * 23 + Y.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(ResultatKey left, ResultatKey right) => left.Equals(right);

        public static bool operator !=(ResultatKey left, ResultatKey right) => !(left == right);
    }
}
