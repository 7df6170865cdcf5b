/*
 * Describes one printed column cell: its property name, size, visibility, index flag and cell
 * type. Every constructor chains back to the parameterless one, which sets the defaults: DataWidth
 * 44, DataHeight 13, an empty name, displayed, not an index, and TypCell unique. Each overload's
 * body then overrides only the values it takes.
 */
namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    public class PropertiesToDisplay : IPropertiesToDisplay
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string Property { get; set; }
        public bool Display { get; set; }
        public bool IsIndex { get; set; }
        public TypCell TypCell { get; set; }
            
        public PropertiesToDisplay()
        {
            Height = ConfigPrinting.DataHeight;
            Width = ConfigPrinting.DataWidth;
            Property = string.Empty;
            Display = true;
            IsIndex = false;
            TypCell = TypCell.unique;
        }
        
        /// <summary>
        /// TypCell is set twice, first to unique by this() and then to the argument.
        /// </summary>
        public PropertiesToDisplay(string property, TypCell typCell = TypCell.unique):this()
        {
            Property = property;
            this.TypCell = typCell;
        }
        public PropertiesToDisplay(string property, int width, TypCell typCell = TypCell.unique):this(property, typCell)
        {
            Width = width;
        }
        
        public PropertiesToDisplay(string property, int width, int height, TypCell typCell = TypCell.unique):this(property, width, typCell)
        {
            Height = height;
        }
        
        /// <summary>
        /// Example: ("X", false, 100) runs this() and then sets Property to X, Width to 100 and
        /// finally Display to false, leaving Height at 13.
        /// </summary>
        public PropertiesToDisplay(string property, bool display, int width, TypCell typCell = TypCell.unique)
            : this(property, width, typCell)
        {
            Display = display;
        }
        
        /// <summary>
        /// Its arguments come in a different order from the other overloads, with the sizes first.
        /// It chains only to the name overload and sets the remaining values in its body.
        /// </summary>
        public PropertiesToDisplay(int width, int height, string property, bool display, bool isIndex, TypCell typCell = TypCell.unique)
            :this(property, typCell)
        {
            Display = display;
            Width = width;
            Height = height;
            IsIndex = isIndex;
        }
    }
}
