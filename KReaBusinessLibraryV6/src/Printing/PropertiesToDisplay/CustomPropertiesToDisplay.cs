/*
 * Display property that holds three free-text header labels in public fields in place of a
 * property name. Property stays empty because the parameterless base constructor is used, and the
 * width and height keep their defaults of 44 and 13.
 */
namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    public class CustomPropertiesToDisplay : PropertiesToDisplay 
    {
        public string _LibelleUp;
        public string _LibelleMiddle;
        public string _LibelleBottom;
        public CustomPropertiesToDisplay(string libelleUp, string libelleMiddle, string libelleBottom, TypCell typCell = TypCell.unique) : base()
        {
            _LibelleUp = libelleUp;
            _LibelleMiddle = libelleMiddle;
            _LibelleBottom = libelleBottom;
            TypCell = typCell;
        }
    }
}
