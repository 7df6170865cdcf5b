/*
 * Shared static layout numbers, fonts, string formats, pens and brushes used to draw printed
 * pages, grouped into four holder classes that are read through their static members and never
 * need an instance. The numbers are fixed sizes that drawing code adds together to place blocks,
 * so changing one moves every layout built on it. Each GDI+ object (Font, StringFormat, Pen,
 * Brush) is a single instance shared by all callers for the life of the process. Code that
 * disposes or edits one therefore changes the output of all later drawing.
 */
using System.Drawing;

namespace KReaBusinessLibraryV6.Printing
{
    /// <summary>
    /// Holds only static members; the public constructor creates an object with no state of its
    /// own, as do the constructors of the three classes below.
    /// </summary>
    public class ConfigPrinting
    {
        public ConfigPrinting() { }

        /// <summary>
        /// Page rectangle with its origin at zero; its width of 1169 is greater than its height of
        /// 826, which matches LandscapePrinting being true.
        /// </summary>
        public static readonly Rectangle A4 = new Rectangle(0,0,1169,826);
        /// <summary>
        /// Default and minimum sizes come in pairs, and each minimum is a little smaller than its
        /// default: 1010 against 1047 wide, 683 against 708 high.
        /// </summary>
        public static readonly int DefaultWidthCartouche = 1047;
        public static readonly int DefaultHeightCartouche = 708;
        public static readonly int MinWidthCartouche = 1010;
        public static readonly int MinHeightCartouche = 683;

        public static readonly int HeightFooterPage = 12;
        public static readonly int FooterPageNumWitdh = 47;

        public static readonly int FooterHeight = 59;
        public static readonly int FooterImgWidth = 263;
        public static readonly int FooterRealisWidth = 337;

        public static readonly int VersionHeight = 48;
        public static readonly int VersionWidth = 264;

        public static readonly int TitleHeight = 24;
        public static readonly int TitleLeftPadding = 10;

        public static readonly bool LandscapePrinting = true;
        public static readonly int MarginTop = 18;

        /// <summary>
        /// DefaultFont is a writable static, unlike most fields here. Reassigning it later does not
        /// change MinimizedFont or DefaultDrawingAreaFont, because those take its font family once,
        /// when the type is initialized.
        /// </summary>
        public static Font DefaultFont = SystemFonts.DefaultFont;
        /// <summary>
        /// Static initializers run in textual order, so this line must stay below DefaultFont;
        /// moved above it, it would read null and make type initialization throw. The size 6 is in
        /// points, the Font constructor's default unit.
        /// </summary>
        public static Font MinimizedFont = new Font(DefaultFont.FontFamily, 6);
        public static readonly Font DefaultDrawingAreaFont = new Font(DefaultFont.FontFamily, 14);

        public static readonly int GenColHeight = 18;
        public static readonly int GenColWidth = 230;
        public static readonly int TitleTabHeight = 43;

        public static readonly int TitleTabWidth = 787;

        public static readonly int DonGenSoilWidthdc = 49;
        public static readonly int DonGenSoilWidthkh = 51;
        public static readonly int DonGenSoilWidthdkh = 60;
        
        public static readonly int DonGenWallWidth = 60;
        
        public static readonly int CellUpEnteteDataHeight = 29;
        public static readonly int CellDwEnteteDataHeight = 15;
        /// <summary>
        /// Computed at type initialization as 29 + 15 = 44. It must stay below its two sources,
        /// because a static field read before its initializer has run still holds 0.
        /// </summary>
        public static readonly int EnteteDataHeight = CellUpEnteteDataHeight + CellDwEnteteDataHeight;

        /// <summary>
        /// EnteteDataWidth and DataWidth share the value 44, and EnteteDataAssistantWidth and
        /// EnteteDataSurAncWidth share 55; a change to one of a pair does not carry over to the
        /// other.
        /// </summary>
        public static readonly int EnteteDataWidth = 44;
        public static readonly int FirstEnteteDataWidth = 145;
        public static readonly int FirstEnteteSoilDataWidth = 145;

        public static readonly int DataWidth = 44;
        public static readonly int DataHeight = 13;
        public static readonly int DataMarginLeftRight = 1;

        public static readonly int FooterTabEnteteWidth = 165;
        public static readonly int FooterTabHeigth = 16;
        public static readonly int FooterTabWidth = 165;

        public static readonly int CombinaisonActionDescriptionWidth = 220;
        public static readonly int CombinaisonPonderationWidth = 88;

        public static readonly int TitleTabHeightAssistant = 35;
        public static readonly int EnteteDataAssistantWidth = 55;
        public static readonly int FirstEnteteDataAssistantWidth = 170;

        public static readonly int EnteteDataSurAncWidth = 55;
        public static readonly int FirstEnteteDataSurAncWidth = 75;

        public static readonly int PhasLibHeight = 19;
        public static readonly int PhasColHeight = 236;
        public static readonly int PhasActionColHeight = 276;
        public static readonly int PhasColWidth = 264;

        public static readonly int PhasLibHeightRenom = 39;

        public static readonly int LimitCaractComment = 300;

        public static readonly int PhasMarginTop = 2;
        public static readonly int PhasMarginLeft = 5;
        public static readonly int PhasMarginRight = 10;

        public static readonly int GraphResWidth = 264;
        public static readonly int GraphResHeight = 448;
        public static readonly int GraphFooterGroupedChartLegendOffset = 24;
        public static readonly int GraphFooterResHeight = 86;
        public static readonly int ChartLegendHeight = 30;

        public static readonly int ResultTabTitleHeight = 15;
        public static readonly int ResultVerifTitleHeight = 31;
        public static readonly int SyntheseResColWidth = 69;
        public static readonly int SyntheseResRowHeight = 18;

        public static readonly int DataVerifHeight = 22;
        public static readonly int DataVerifWidth = 45;
        public static readonly int DataVerifFirstColWidth = 152;
        public static readonly int MarginVerifWidth = 19;

        /// <summary>
        /// Three graded horizontal offsets, each double the one before: 5, 10, 20.
        /// </summary>
        public static readonly int Offset1Width = 5;
        public static readonly int Offset2Width = 10;
        public static readonly int Offset3Width = 20;

        public static readonly int DataButeeWidth = 100;
        public static readonly int DataButeeMelWidth = 120;
        public static readonly int DataContreButeeWidth = 300;
        public static readonly int DataCoefWidth = 225;
        public static readonly int DataKranzWidth = 330;
    }

    /// <summary>
    /// Fixed Arial fonts from 4 to 12 points in bold, regular or bold-underline style. Each is
    /// created once at type initialization and shared by every caller.
    /// </summary>
    public class FontsConfigPrinting
    {
        public FontsConfigPrinting() { }

        public static readonly Font VersionFont = new Font("Arial", 7, FontStyle.Bold);

        public static readonly Font HeaderFont = new Font("Arial", 10, FontStyle.Bold);
        public static readonly Font HeaderFontAssistants = new Font("Arial", 8, FontStyle.Bold);

        public static readonly Font FooterFont = new Font("Arial", 9, FontStyle.Bold);
        
        public static readonly Font TitleFont = new Font("Arial", 12, FontStyle.Bold);

        public static readonly Font DataHeaderFont = new Font("Arial", 6, FontStyle.Bold);
        public static readonly Font DataFontSynthese = new Font("Arial", 8, FontStyle.Regular);
        public static readonly Font DataFont = new Font("Arial", 6, FontStyle.Regular);
        public static readonly Font DataFontMini = new Font("Arial", 4, FontStyle.Regular);

        public static readonly Font ChartFooterFont = new Font("Arial", 7, FontStyle.Regular);
        public static readonly Font ChartLegendFont = new Font("Arial", 8, FontStyle.Bold);

        public static readonly Font FooterPageFont = new Font("Arial", 6);

        public static readonly Font VerifPhaseTitleFont = new Font("Arial", 7, FontStyle.Bold|FontStyle.Underline);
        public static readonly Font VerifTitleFont = new Font("Arial", 6, FontStyle.Bold|FontStyle.Underline);
        public static readonly Font VerifResultFont = new Font("Arial", 6, FontStyle.Bold);
    }

    /// <summary>
    /// The format fields are writable statics holding mutable StringFormat objects. Setting a
    /// property on one, or replacing a field, affects every later DrawString call that uses it.
    /// </summary>
    public class SformatsConfigPrinting
    {
        public SformatsConfigPrinting() { }

        /// <summary>
        /// Centers text vertically only; horizontal alignment keeps the StringFormat default, Near.
        /// </summary>
        public static StringFormat DefaultStringFormat = new StringFormat { LineAlignment = StringAlignment.Center };
        public static StringFormat LeftMiddleStringFormat = new StringFormat 
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
        public static StringFormat CenterStringFormat = new StringFormat { 
            LineAlignment = StringAlignment.Center,
            Alignment  = StringAlignment.Center 
        };
        public static StringFormat RightMiddleStringFormat = new StringFormat
            { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far };

        /// <summary>
        /// This format and the two below place text at the top or bottom of the layout rectangle
        /// rather than in its vertical middle.
        /// </summary>
        public static StringFormat LineUpStringCenterFormat = new StringFormat
        { LineAlignment = StringAlignment.Near, Alignment = StringAlignment.Center };
        public static StringFormat LineLowerFormat = new StringFormat
        { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Near };

        public static StringFormat LineUpFormat = new StringFormat
        { LineAlignment = StringAlignment.Near, Alignment = StringAlignment.Near };
    }

    /// <summary>
    /// Border widths, colors, pens and brushes. Each pen and brush is built from the width and
    /// color fields declared above it, and static initialization order requires those fields to
    /// stay above.
    /// </summary>
    public class PensConfigPrinting
    {
        public PensConfigPrinting() { }

        /// <summary>
        /// InvisiblePen pairs this zero width with a transparent color, so a line drawn with it
        /// does not show.
        /// </summary>
        public static readonly float InvisibleBorderSize = 0f;
        public static readonly float FineBorderSize = 0.5f;
        public static readonly float LargeBorderSize = 1f;

        public static readonly Color DefaultColor = Color.Black;
        public static readonly Color DefaultBackColor = Color.Transparent;

        /// <summary>
        /// ErrorBrush fills with this red; DefaultBrush fills with DefaultColor, black.
        /// </summary>
        public static readonly Color ErrorColor = Color.Red;

        public static readonly Pen InvisiblePen = new Pen(Color.Transparent, InvisibleBorderSize);
        public static readonly Pen FinePen = new Pen(DefaultColor, FineBorderSize);
        public static readonly Pen LargePen = new Pen(DefaultColor, LargeBorderSize);

        public static readonly Brush DefaultBrush = new SolidBrush(DefaultColor);
        public static readonly Brush ErrorBrush = new SolidBrush(ErrorColor);
    }
}
