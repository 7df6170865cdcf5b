/*
 * Represents a Caquot surcharge in 3D, applied on the right side by default and with the
 * excavation/backfill deactivation test overridden to false. In the first phase, its initial-state
 * check requires exactly one other such surcharge with the same value, level and
 * permanent/variable nature on the opposite side.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using System;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ActionSurchargeCaquot3D : ActionSurchargeCaquotPhasage, IChoiceScreen
    {
        public ActionSurchargeCaquot3D()
        {
        }
        public int NumeroEcran { get; set; }

        public ActionSurchargeCaquot3D(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.ActionSurchargeCaquot3D;
            CoteApplication = EnumCoteParoi.Droite;
        }
        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }
        /// <summary>
        /// Only the first ordered phase is checked, and later phases always pass. For example, in
        /// that phase one matching action on the other side gives true, while zero or two or more
        /// others give false.
        /// </summary>
        public override bool CheckInitial()
        {
            Boolean isValid = true;

            if (this.ParentPhase.IndexInOrderedPhaseList == 0)
            {
                var actions = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionSurchargeCaquot3D, this.ParentPhase.ParentPhasage.InitialPhase, true);
                // Remove drops this action from the list if present, so the count covers only the
                // other surcharges.
                actions.Remove(this);
                if (actions.Count >= 2)
                {
                    isValid = false;
                }
                else if (actions.Count == 1)
                {
                    var otherAction = (ActionSurchargeCaquot3D)actions[0];
                    // Values and levels are compared by exact equality of Value, and the two sides
                    // must differ.
                    isValid = otherAction.ValeurSurcharge.Value == ValeurSurcharge.Value && otherAction.NiveauApplication.Value == NiveauApplication.Value
                              && otherAction.NatureSurchargePermanenteVariable == NatureSurchargePermanenteVariable
                              && otherAction.CoteApplication != CoteApplication; //Cottes d'application alternées

                }
                else
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
