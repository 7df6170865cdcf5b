/*
 * Groups several 3D point forces under one numbered action. Each entry of Lines may hold a
 * ForceAction, and every member here skips entries where it is null. CheckIntegrity replaces a
 * null or empty list with one new line, validates each line, and gathers the messages of the
 * actions that fail. GetDrawableForces keeps activated, error-free actions that pass their own
 * check, so the forces can be shown. Transpose and printing are delegated to each line action in
 * list order.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ForcePonctuelle3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Names the kind of each grouped line (ForcePonctuelle3D); TypeAction, set by the phase
        /// constructor, is ForcePonctuelle3DMultiple instead.
        /// </summary>
        public EnumActions TypeActions
        {
            get
            {
                return EnumActions.ForcePonctuelle3D;
            }
        }

        public List<ActionForcePonctuelle3DMultipleLine> Lines { get; set; } = new List<ActionForcePonctuelle3DMultipleLine>();

        /// <summary>
        /// Adds no line and sets no type, phase or error list beyond what the base constructor
        /// provides.
        /// </summary>
        public ForcePonctuelle3DMultiple() : base()
        {

        }

        public ForcePonctuelle3DMultiple(Phase parentPhase) : base()
        {
            TypeAction = EnumActions.ForcePonctuelle3DMultiple;
            ParentPhase = parentPhase;
            // The field initializer has just created an empty list, so this always adds one
            // starting line for the phase.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionForcePonctuelle3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Only lines that hold an action contribute, so the count can be smaller than Lines.Count.
        /// </summary>
        public List<ActionDesactivable> GetActions()
        {
            return Lines
                .Where(line => line?.ForceAction != null)
                .Select(line => line.ForceAction)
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

            // Ensures at least one line is checked, even after Lines was set to null or emptied.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionForcePonctuelle3DMultipleLine> { new ActionForcePonctuelle3DMultipleLine(ParentPhase) };
            }

            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                // A missing action makes the result false without adding any message to
                // ErrorMessages.
                if (line?.ForceAction == null)
                {
                    isIntegrityChecked = false;

                }
                else if (!line.CheckIntegrity())
                {
                    isIntegrityChecked = false;
                    // Messages come from the line's action. ErrorMessages was cleared above, so
                    // each check starts fresh.
                    ErrorMessages.AddRange(line.ForceAction.ErrorMessages);
                }
            }
            return isIntegrityChecked;
        }

        public override void Transpose(double refValue)
        {
            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                var action = line?.ForceAction;
                if (action != null)
                {
                    action.Transpose(refValue);
                }

            }
        }

        /// <summary>
        /// The first row is the localized name with the number, for example "… (n°5)", and each
        /// line with an action appends its own rows; forElu is ignored.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> result = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionForcePonctuelle3DMultipleLine line in Lines)
            {
                if (line?.ForceAction != null)
                {
                    result.AddRange(line.GetStringToPrint());
                }
            }
            return result;
        }

        /// <summary>
        /// Empty: nothing is read from the descriptor.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {

        }

        /// <summary>
        /// Because &amp;&amp; stops early, the action's CheckIntegrity runs only for activated
        /// actions with no error already recorded, and it runs on every call.
        /// </summary>
        public List<ActionForcePonctuelle3D> GetDrawableForces()
        {
            return Lines
                .Where(line => line?.ForceAction != null
                               && line.ForceAction.TypeActivation == EnumActiverDesactiver.Activer
                               && !line.ForceAction.HasError
                               && line.ForceAction.CheckIntegrity())
                .Select(line => line.ForceAction)
                .ToList();
        }

        /// <summary>
        /// Each read rebuilds the filtered list and repeats those checks.
        /// </summary>
        public bool HasDrawableForces => GetDrawableForces().Any();
    }
}
