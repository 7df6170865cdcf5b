/*
 * Holds the settings captured for a sectional-results snapshot: a point X/Y, the wall/strut result
 * kind, an action or screen number, and the chosen moment, effort, earth/water pressure and
 * limit-pressure options. Copy builds a new instance with every property assigned from this one.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Resultats;
using static KReaBusinessLibraryV6.Resultats.LigneResultatsELS;

namespace KReaBusinessLibraryV6.Snapshots
{

    /// <summary>
    /// Class SectionalResultsSnapParameters.
    /// </summary>
    public class SectionalResultsSnapParameters
    {
        public double X { get; set; }
        public double Y { get; set; }
        public EnumWallStrutResultsType WallStrutResultsType { get; set; }
        /// <summary>
        /// When this is null, Snapshot.ToString shows the localized screen word and CurrentScreen
        /// instead of the action name.
        /// </summary>
        public KReaAction CurrentAction { get; set; }
        public int CurrentScreen { get; set; }

        public EnumMomentEffortDeVoute Moment { get; set; }

        public EnumEffortTranchantEffortNormal Effort { get; set; }

        public EnumPressionTerreEau PressionTerreEau { get; set; }
        public bool PressionsLimitesSols { get; set; }
        
        /// <summary>
        /// Every property is assigned directly. CurrentAction is not duplicated through any copy
        /// method of its own.
        /// </summary>
        public SectionalResultsSnapParameters Copy()
        {
            return new SectionalResultsSnapParameters
            {
                X = X,
                Y = Y,
                WallStrutResultsType = WallStrutResultsType,
                CurrentAction = CurrentAction,
                CurrentScreen = CurrentScreen,
                Moment = Moment,
                Effort = Effort,
                PressionTerreEau = PressionTerreEau,
                PressionsLimitesSols = PressionsLimitesSols
            };
        }
    }

}
