using System;

namespace KReaBusinessLibraryV6.Validation
{
    internal static class MathTools
    {
        /// <summary>
        /// Relative deviation of n1 from n2 as a fraction: 105 against 100 gives 0.05, equal values
        /// give 0, and n2 = 0 gives infinity whatever the sign of n1.
        /// </summary>
        internal static double CalcRatio(double n1, double n2)
        {
            double ratio = 0;
            if (n1 != n2)
            {
                ratio = (n2 != 0) ? Math.Abs((n1/n2) - 1) : double.PositiveInfinity;
            }

            return ratio;
        }
    }
}
