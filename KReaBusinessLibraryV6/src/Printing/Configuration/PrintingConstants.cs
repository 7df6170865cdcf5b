/*
 * Shared layout constants for printing: column counts for charts and the cartouche, a fixed image
 * size in pixels, and a default chart size.
 */
using System.Drawing;

namespace KReaBusinessLibraryV6.Printing.Configuration
{
    public static class PrintingConstants
    {
        public const int CHART_COLUMNS = 4;
        public const int CARTOUCHE_COLUMNS = 4;
        public const int IMAGE_WIDTH_PIXELS = 1169;
        public const int IMAGE_HEIGHT_PIXELS = 827;
        public static readonly Size DEFAULT_CHART_SIZE = new Size(212, 416);
    }
}
