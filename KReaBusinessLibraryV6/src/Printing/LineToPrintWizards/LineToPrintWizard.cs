/*
 * Base for classes that list the display properties making up a printed line. Each subclass
 * returns its own list, and a static helper fetches that list from a type alone.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Printing.PropertiesToDisplay;

namespace KReaBusinessLibraryV6.Printing.LineToPrintWizards
{
    public abstract class LineToPrintWizard : ILineToPrintWizard
    {
        public static List<IPropertiesToDisplay> GetPropertiesToDisplay<T>() where T : LineToPrintWizard {
            // Activator.CreateInstance<T> needs a public parameterless constructor. The constraint
            // does not require one, so a T without such a constructor, or an abstract T, fails
            // only at run time.
            var linePrintWizard = System.Activator.CreateInstance<T>();
            return linePrintWizard.GetPropertiesToDisplay();
        }
        
        public abstract List<IPropertiesToDisplay> GetPropertiesToDisplay();
    }
}
