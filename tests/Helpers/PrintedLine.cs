using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Reads a wizard print line as a print template does: each column listed by
    /// <c>GetPropertiesToDisplay</c> is read from the property it names.
    /// </summary>
    public static class PrintedLine
    {
        /// <summary>Column name → cell; a column that names no property of the line throws.</summary>
        public static Dictionary<string, object> Cells(ILineToPrintWizard line) =>
            line.GetPropertiesToDisplay().ToDictionary(p => p.Property,
                p => (line.GetType().GetProperty(p.Property) ?? throw new KeyNotFoundException(line.GetType().Name + "." + p.Property)).GetValue(line));

        /// <summary>The number in a Data column.</summary>
        public static double Value(this Dictionary<string, object> cells, string column) => ((Data)cells[column]).Value;
    }
}
