/*
 * Decides which soil level an action's input should take when the action's wall or side may have
 * changed. The wall number is captured at construction and refreshed only when a wall change is
 * detected in a double-wall project. In that case, or when the side changes, the input is set to
 * the recomputed ground-top level; otherwise the current value is passed back.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using System;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionSoilLevelHelper
    {
        #region var
        private readonly KReaAction _action;
        private Project.EnumEcran _lastwall;
        #endregion
        #region cTor
        public ActionSoilLevelHelper(KReaAction action)
        {
            _action = action;
            _lastwall = action.GetNumEcran();
        }
        #endregion
        #region method
        /// <summary>
        /// In a double-wall project a wall change takes priority and uses the action's current
        /// side, not newSide.
        /// </summary>
        public void SetNewSoilLevelIfChanged(Action<Data> setValue, Data actualValue, EnumCoteParoi newSide)
        {
            if (_action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran)
            {
                if (_action.GetNumEcran() != _lastwall)
                {
                    Data niveauSolToit = _action.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(_action.CoteApplication, _action.ParentPhase, true, true, false, 0);
                    setValue(niveauSolToit);
                    _lastwall = _action.GetNumEcran();
                    return;
                }
            }

            // Compared with the action's current side, so a caller that has already set
            // CoteApplication to newSide gets actualValue back.
            if (newSide != _action.CoteApplication)
            {
                Data niveauSolToit = _action.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(newSide, _action.ParentPhase, true, true, false, 0);
                setValue(niveauSolToit);
                return;
            }

            setValue(actualValue);
        }
      #endregion
    }

}
