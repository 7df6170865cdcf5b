/*
 * Groups several 3D sealed tie-rod actions under one numbered action that sets the anchoring side
 * for all of them. Lines may hold a TirantAction, and members work only on lines where it exists.
 * CheckIntegrity refills a null or empty list with one line, copies CoteAncrage into each line's
 * action, then validates each line and gathers the messages of those that fail. GetDrawableTirants
 * selects activated, error-free tie rods that pass their own check. Transpose and printing go
 * through the line actions in list order.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class TirantScelle3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Gives the kind of each grouped line (ActionTirantScelle3D); TypeAction is set to
        /// TirantScelle3DMultiple by the phase constructor.
        /// </summary>
        public EnumActions TypeActions
        {
            get
            {
                return EnumActions.ActionTirantScelle3D;
            }
        }

        /// <summary>
        /// The side chosen for the whole group; CheckIntegrity writes it into every line action's
        /// CoteApplication, replacing any value set on that line.
        /// </summary>
        public EnumCoteParoi CoteAncrage { get; set; }

        public List<ActionTirantScelle3DMultipleLine> Lines { get; set; } = new List<ActionTirantScelle3DMultipleLine>();

        /// <summary>
        /// Adds no line and sets no type, phase or error list of its own.
        /// </summary>
        public TirantScelle3DMultiple() : base()
        {

        }

        public TirantScelle3DMultiple(Phase parentPhase) : base()
        {
            TypeAction = EnumActions.TirantScelle3DMultiple;
            ParentPhase = parentPhase;
            // Always true here, since Lines is the fresh empty initializer list, so one starting
            // line is added.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionTirantScelle3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Lines without an action are left out of the result.
        /// </summary>
        public List<ActionDesactivable> GetActions()
        {
            return Lines
                .Where(line => line?.TirantAction != null)
                .Select(line => line.TirantAction)
                .ToList<ActionDesactivable>();
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            bool isIntegrityChecked = true;

            // Ensures the loop below always has at least one line to check.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionTirantScelle3DMultipleLine> { new ActionTirantScelle3DMultipleLine(ParentPhase) };
            }

            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                // A missing action fails the check without adding any message.
                if (line?.TirantAction == null)
                {
                    isIntegrityChecked = false;

                }
                else
                {
                    // The side is pushed in before validation, so each line is checked with the
                    // group's side. Transpose and GetDrawableTirants do not copy it.
                    line.TirantAction.CoteApplication = CoteAncrage;
                    if (!line.CheckIntegrity())
                    {
                        isIntegrityChecked = false;
                        // Only the failing action's messages are added, into a list cleared at the
                        // start of the check.
                        ErrorMessages.AddRange(line.TirantAction.ErrorMessages);
                    }
                }
            }
            return isIntegrityChecked;
        }

        public override void Transpose(double refValue)
        {
            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                var action = line?.TirantAction;
                if (action != null)
                {
                    action.Transpose(refValue);
                }

            }
        }

        /// <summary>
        /// A header with the localized name and number, for example "… (n°4)", comes first, then
        /// each line's rows; forElu is unused.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> result = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionTirantScelle3DMultipleLine line in Lines)
            {
                if (line?.TirantAction != null)
                {
                    result.AddRange(line.GetStringToPrint());
                }
            }
            return result;
        }

        /// <summary>
        /// Empty: the descriptor is ignored.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {

        }

        /// <summary>
        /// Calls each action's CheckIntegrity directly, without setting CoteAncrage first, and only
        /// for activated actions with no recorded error.
        /// </summary>
        public List<ActionTirantScelle3D> GetDrawableTirants()
        {
            return Lines
                .Where(line => line?.TirantAction != null
                               && line.TirantAction.TypeActivation == EnumActiverDesactiver.Activer
                               && !line.TirantAction.HasError
                               && line.TirantAction.CheckIntegrity())
                .Select(line => line.TirantAction)
                .ToList();
        }

        /// <summary>
        /// Recomputes the full filtered list, including the checks, on every read.
        /// </summary>
        public bool HasDrawableTirants => GetDrawableTirants().Any();
    }
}
