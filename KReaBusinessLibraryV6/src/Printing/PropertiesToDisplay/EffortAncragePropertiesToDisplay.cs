/*
 * Display property tied to one KReaAction. After base construction, its cell size is reset from
 * the default 44 × 13 to SyntheseResColWidth × SyntheseResRowHeight, which is 69 × 18.
 */
using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    public class EffortAncragePropertiesToDisplay : CustomPropertiesToDisplay 
    {
        /// <summary>
        /// Public field holding the action reference; null is accepted.
        /// </summary>
        public KReaAction ActionAncrage;
        public EffortAncragePropertiesToDisplay(KReaAction actionAncrage, string libelleUp, string libelleMiddle, string libelleBottom, TypCell typCell = TypCell.unique) : base(libelleUp, libelleMiddle, libelleBottom, typCell)
        {
            ActionAncrage = actionAncrage;
            Width = ConfigPrinting.SyntheseResColWidth;
            Height = ConfigPrinting.SyntheseResRowHeight;
        }
    }
}
