using System;

namespace KReaBusinessLibraryV6.Validation
{
    internal static class MathTools
    {
        /// <summary>
        /// Relative deviation of n1 from n2 as a fraction: 105 against 100 gives 0.05, equal values
        /// give 0, and n2 = 0 gives infinity signed by n1.
        /// </summary>
        internal static double CalcRatio(double n1, double n2)
        {
            double ratio = 0;
            if (n1 != n2)
            {
                // A negative n1 against a zero n2 yields negative infinity, which never beats a
                // zero maximum elsewhere.
                ratio = (n2 != 0) ? Math.Abs((n1/n2) - 1) : ((n1 > 0) ? double.PositiveInfinity : double.NegativeInfinity);
            }

            return ratio;
        }
    }
}
