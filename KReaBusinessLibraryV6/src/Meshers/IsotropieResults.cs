/*
 * A plain container for ten double results, Bx through AlphaY, with no logic; its members match
 * AnisotropicResults name for name.
 */
namespace KReaBusinessLibraryV6.Meshers
{
    public class IsotropieResults
    {
        public double Bx { get; set; }
        public double By { get; set; }
        public double B1 { get; set; }
        public double Bxy { get; set; }
        public double Dx { get; set; }
        public double Dy { get; set; }
        public double D1 { get; set; }
        public double Dxy { get; set; }
        public double AlphaX { get; set; }
        public double AlphaY { get; set; }
    }
}
