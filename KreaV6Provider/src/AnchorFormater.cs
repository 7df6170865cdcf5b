/*
 * Turns an anchor action and its computed efforts into one display line, and says which quantities
 * the synthesis view should show. GetFormater picks one of four formatter classes from the action
 * type. Each formatter builds the same prefix: the localized action-type name, "n°", and the
 * action number. It then appends a localized label with the matching value and unit. Localizer
 * comes from the static import of Project.
 */
using System;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Resultats;
using static KReaBusinessLibraryV6.Project;

namespace KreaV6Provider.Krea
{
    public static class AnchorFormater
    {
        /// <summary>
        /// Tirant, Buton and AppuiSurfacique share the axial-force formatter, Encastrement gets the
        /// moment one, Lierne the orthoradial one, and AncrageLiaison and Dalle get the combined
        /// one.
        /// </summary>
        public static IAnchorResultFormater GetFormater(EnumActions actionType)
        {
            switch (actionType)
            {
                case EnumActions.Tirant:
                case EnumActions.Buton:
                case EnumActions.AppuiSurfacique:
                    return new ForceAnchorFormater();
                case EnumActions.Encastrement:
                    return new MomentAnchorFormater();
                case EnumActions.Lierne:
                    return new OrthoradialAnchorFormater();
                case EnumActions.AncrageLiaison:
                case EnumActions.Dalle:
                    return new ForceAndMomentAnchorFormater();
                // Action types not listed have no formatter, so callers must pass only these
                // anchor types or handle this exception.
                default:
                    throw new ArgumentOutOfRangeException("actionType", actionType, null);
            }
        }

        #region class implementation

        /// <summary>
        /// Used for Lierne; its flags match ForceAnchorFormater, so synthesis shows only the force.
        /// </summary>
        public class OrthoradialAnchorFormater : IAnchorResultFormater
        {
            public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results)
            {
                // A waler's results.Effort is read like the axial formatter does, but labelled as
                // the orthoradial effort.
                return $"{Localizer[$"EnumComboActionsAncragesEcran.{action.TypeAction}", LocalizedGroup.Enums]} n°{action.NumeroAction} | {Localizer["KreaPrintResultsTab.EffortOrthoradial", LocalizedGroup.Printing]} {results.Effort.DisplayValueAndUnit} ";
            }

            public bool ShowMomentOnSynthesis => false;
            public bool ShowForceOnSynthesis => true;
        }

        /// <summary>
        /// Used for Encastrement; it reads only results.Moment, and its flags enable only the
        /// moment.
        /// </summary>
        public class MomentAnchorFormater : IAnchorResultFormater
        {
            public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results)
            {
                // The name key is built from action.TypeAction and looked up in the Enums group,
                // while labels come from Printing; e.g. Encastrement number 2 gives its localized
                // name, " n°2 | ", the moment label, then the value and unit.
                return $"{Localizer[$"EnumComboActionsAncragesEcran.{action.TypeAction}", LocalizedGroup.Enums]} n°{action.NumeroAction} | {Localizer["KreaPrintResultsTab.MomentRappel", LocalizedGroup.Printing]} {results.Moment.DisplayValueAndUnit} ";
            }

            public bool ShowMomentOnSynthesis => true;
            public bool ShowForceOnSynthesis => false;
        }

        public class ForceAnchorFormater : IAnchorResultFormater
        {
            public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results)
            {
                return $"{Localizer[$"EnumComboActionsAncragesEcran.{action.TypeAction}", LocalizedGroup.Enums]} n°{action.NumeroAction} | {Localizer["KreaPrintResultsTab.EffortAxial", LocalizedGroup.Printing]} {results.Effort.DisplayValueAndUnit} ";
            }

            public bool ShowMomentOnSynthesis => false;
            public bool ShowForceOnSynthesis => true;
        }

        /// <summary>
        /// Shows the axial effort and the moment on one line, joined by " - ", and both synthesis
        /// flags are true.
        /// </summary>
        public class ForceAndMomentAnchorFormater : IAnchorResultFormater
        {
            public string GetDisplayString(KReaAction action, ResultatsEffortsAncrage results)
            {
                return $"{Localizer[$"EnumComboActionsAncragesEcran.{action.TypeAction}", LocalizedGroup.Enums]} n°{action.NumeroAction} | {Localizer["KreaPrintResultsTab.EffortAxial", LocalizedGroup.Printing]} {results.Effort.DisplayValueAndUnit} - {Localizer["KreaPrintResultsTab.MomentRappel", LocalizedGroup.Printing]} {results.Moment.DisplayValueAndUnit}";
            }

            public bool ShowMomentOnSynthesis => true;
            public bool ShowForceOnSynthesis => true;
        }

        #endregion
    }
}
