/*
 * Groups several 3D button actions under one numbered action. Each entry of Lines may carry a
 * ButonAction, and the members here walk Lines and act only on entries whose action is present.
 * CheckIntegrity first replaces a null or empty list with one fresh line, then validates each line
 * and collects the failing actions' messages. GetDrawableButons calls each action's own check
 * again to choose which buttons can be shown. Transpose and printing are passed to the line
 * actions in list order.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class Buton3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Reports the kind of each grouped line (ActionButon3D), which differs from TypeAction;
        /// the phase constructor sets TypeAction to Buton3DMultiple.
        /// </summary>
        public EnumActions TypeActions
        {
            get
            {
                return EnumActions.ActionButon3D;
            }
        }

        public List<ActionButon3DMultipleLine> Lines { get; set; } = new List<ActionButon3DMultipleLine>();

        /// <summary>
        /// Sets nothing of its own: no line is added, and TypeAction, ParentPhase and ErrorMessages
        /// keep whatever the base constructor gives them.
        /// </summary>
        public Buton3DMultiple() : base()
        {

        }

        public Buton3DMultiple(Phase parentPhase) : base()
        {
            TypeAction = EnumActions.Buton3DMultiple;
            ParentPhase = parentPhase;
            // Lines is still the empty list from its initializer here, so this always adds exactly
            // one starting line bound to the phase.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionButon3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Null entries and entries without an action are skipped, so the result can be shorter
        /// than Lines.
        /// </summary>
        public List<ActionDesactivable> GetActions()
        {
            return Lines
                .Where(line => line?.ButonAction != null)
                .Select(line => line.ButonAction)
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

            // Replacing a missing or empty list means the loop below always has at least one line
            // to check.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionButon3DMultipleLine> { new ActionButon3DMultipleLine(ParentPhase) };
            }

            foreach (ActionButon3DMultipleLine line in Lines)
            {
                // A line without an action fails the check but adds no message, so the result can
                // be false while ErrorMessages stays empty.
                if (line?.ButonAction == null)
                {
                    isIntegrityChecked = false;

                }
                else if (!line.CheckIntegrity())
                {
                    isIntegrityChecked = false;
                    // Only the failing line action's messages are copied. ErrorMessages was
                    // cleared at the start, so repeated checks do not pile up messages.
                    ErrorMessages.AddRange(line.ButonAction.ErrorMessages);
                }
            }
            return isIntegrityChecked;
        }

        public override void Transpose(double refValue)
        {
            foreach (ActionButon3DMultipleLine line in Lines)
            {
                var action = line?.ButonAction;
                if (action != null)
                {
                    action.Transpose(refValue);
                }

            }
        }

        /// <summary>
        /// The output is a header such as "&lt;localized name&gt; (n°3)" for NumeroAction 3,
        /// followed by each line's own rows; forElu is not used.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> result = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionButon3DMultipleLine line in Lines)
            {
                if (line?.ButonAction != null)
                {
                    result.AddRange(line.GetStringToPrint());
                }
            }
            return result;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {

        }

        /// <summary>
        /// The conditions run left to right, so the action's CheckIntegrity is called only for
        /// activated actions with no recorded error, and it is called again on every request.
        /// </summary>
        public List<ActionButon3D> GetDrawableButons()
        {
            return Lines
                .Where(line => line?.ButonAction != null
                               && line.ButonAction.TypeActivation == EnumActiverDesactiver.Activer
                               && !line.ButonAction.HasError
                               && line.ButonAction.CheckIntegrity())
                .Select(line => line.ButonAction)
                .ToList();
        }

        /// <summary>
        /// Rebuilds the whole filtered list, with its integrity checks, on every read.
        /// </summary>
        public bool HasDrawableButons => GetDrawableButons().Any();
    }
}
