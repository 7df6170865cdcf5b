/*
 * Groups several 3D beam actions under one numbered action, keeping each line's displayed number
 * equal to its 1-based position. Lines may hold a PoutreAction, and members act only on lines
 * where it is present. CheckIntegrity refills a null or empty list with one line, renumbers all
 * lines, then validates each line and gathers the failing actions' messages. GetDrawablePoutre
 * selects activated, error-free beams that pass their own check. Transpose and printing go through
 * the line actions in list order.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class Poutre3DMultiple : KReaAction, IKReaActionMultiple
    {
        /// <summary>
        /// Gives the kind of each grouped line (Poutre3D); TypeAction is set to Poutre3DMultiple by
        /// the phase constructor.
        /// </summary>
        public EnumActions TypeActions
        {
            get
            {
                return EnumActions.Poutre3D;
            }
        }

        public List<ActionPoutre3DMultipleLine> Lines { get; set; } = new List<ActionPoutre3DMultipleLine>();

        /// <summary>
        /// Adds no line and does no numbering; only the base constructor runs.
        /// </summary>
        public Poutre3DMultiple() : base()
        {

        }

        public Poutre3DMultiple(Phase parentPhase) : base()
        {
            TypeAction = EnumActions.Poutre3DMultiple;
            ParentPhase = parentPhase;
            // Always true here, because Lines is still the empty initializer list, so exactly one
            // line is added.
            if (Lines.Count == 0)
            {
                Lines.Add(new ActionPoutre3DMultipleLine(parentPhase));
            }
            ErrorMessages = new ErrorMessages();
            UpdateLineNumbers();
        }

        /// <summary>
        /// Lines with no action are left out, so indexes here do not match indexes in Lines.
        /// </summary>
        public List<ActionDesactivable> GetActions()
        {
            return Lines
                .Where(line => line?.PoutreAction != null)
                .Select(line => line.PoutreAction)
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

            // Keeps at least one line, so the loop below always has something to check.
            if (Lines == null || Lines.Count == 0)
            {
                Lines = new List<ActionPoutre3DMultipleLine> { new ActionPoutre3DMultipleLine(ParentPhase) };
            }

            // Renumbering before validation keeps each _number equal to its position after lines
            // are added, removed or reordered; for example, the third entry gets 3.
            UpdateLineNumbers();

            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                // Fails without a message, so a false result can come with an empty ErrorMessages.
                if (line?.PoutreAction == null)
                {
                    isIntegrityChecked = false;

                }
                else if (!line.CheckIntegrity())
                {
                    isIntegrityChecked = false;
                    ErrorMessages.AddRange(line.PoutreAction.ErrorMessages);
                }
            }
            return isIntegrityChecked;
        }

        private void UpdateLineNumbers()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                // Null entries and entries without a number object still take up a position, so
                // with a null second entry the third is still numbered 3.
                if (Lines[i]?._number != null)
                {
                    Lines[i]._number.Value = i + 1;
                }
            }
        }

        public override void Transpose(double refValue)
        {
            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                var action = line?.PoutreAction;
                if (action != null)
                {
                    action.Transpose(refValue);
                }

            }
        }

        /// <summary>
        /// Starts with the localized name and number, for example "… (n°2)", then adds each line's
        /// rows; forElu is not used.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> result = new List<string>
            {
                $"{GetLocalizedActionName()} (n°{NumeroAction})"
            };

            foreach (ActionPoutre3DMultipleLine line in Lines)
            {
                if (line?.PoutreAction != null)
                {
                    result.AddRange(line.GetStringToPrint());
                }
            }
            return result;
        }

        /// <summary>
        /// Short-circuiting means each beam's CheckIntegrity runs only for activated actions with
        /// no recorded error, and it runs on every call.
        /// </summary>
        public List<ActionPoutre3D> GetDrawablePoutre()
        {
            return Lines
                .Where(line => line?.PoutreAction != null
                               && line.PoutreAction.TypeActivation == EnumActiverDesactiver.Activer
                               && !line.PoutreAction.HasError
                               && line.PoutreAction.CheckIntegrity())
                .Select(line => line.PoutreAction)
                .ToList();
        }

        /// <summary>
        /// Empty: the descriptor is not read.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {

        }
    }
}
