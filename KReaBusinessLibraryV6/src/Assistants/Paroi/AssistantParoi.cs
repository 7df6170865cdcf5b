/*
 * Wraps the wall assistant that was last used, stored in one of three slots: continuous wall,
 * composite wall or sheet-pile curtain. UpdateFromAssistant is the normal way to fill the slots:
 * it deep-copies the chosen assistant and nulls the other two, so after it at most one slot is
 * set. CopyFrom duplicates each slot of another AssistantParoi on its own, building fresh
 * instances so the two objects share no sub-assistant. GetLineToPrintWizard then turns the active
 * slot into a print line labelled by the caller.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantParoi : Assistant
    {
        #region Properties nouvelles versions

        public AssistantParoiContinue AssistantParoiContinue { get; set; }
        public AssistantParoiComposite AssistantParoiComposite { get; set; }
        public AssistantParoiRideauPalplanche AssistantParoiRideauPalplanche { get; set; }

        #endregion Proprietes

        #region Constructors

        public AssistantParoi()
        {
            this.AssistantParoiContinue = null;
            this.AssistantParoiComposite = null;
            this.AssistantParoiRideauPalplanche = null;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Each slot is handled separately: a null source slot clears the matching slot here, and a
        /// non-null one is rebuilt with new and filled by CopyFrom. Edits to the copy therefore
        /// never reach the source. Every combination of set slots in the source is reproduced, not
        /// just the single-slot state that UpdateFromAssistant leaves.
        /// </summary>
        public void CopyFrom(AssistantParoi source)
        {
            if (source.AssistantParoiContinue == null)
            {
                this.AssistantParoiContinue = null;
            }
            else
            {
                this.AssistantParoiContinue = new AssistantParoiContinue();
                this.AssistantParoiContinue.CopyFrom(source.AssistantParoiContinue);
            }

            if (source.AssistantParoiComposite== null)
            {
                this.AssistantParoiComposite = null;
            }
            else
            {
                this.AssistantParoiComposite = new AssistantParoiComposite();
                this.AssistantParoiComposite.CopyFrom(source.AssistantParoiComposite);
            }

            if (source.AssistantParoiRideauPalplanche == null)
            {
                this.AssistantParoiRideauPalplanche = null;
            }
            else
            {
                this.AssistantParoiRideauPalplanche = new AssistantParoiRideauPalplanche();
                this.AssistantParoiRideauPalplanche.CopyFrom(source.AssistantParoiRideauPalplanche);
            }
        }

        /// <summary>
        /// No checks of its own are run after clearing ErrorMessages. The returned value is simply
        /// the negation of HasError as the base class reports it at that point.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            return !HasError;
        }

        /// <summary>
        /// The type tests decide which slot receives a fresh copy and which two are nulled. If the
        /// argument is none of the three assistant types, or is null, no branch runs and all three
        /// slots stay as they were.
        /// </summary>
        public void UpdateFromAssistant(Assistant usedAssistant)
        {
            if (usedAssistant is AssistantParoiContinue)
            {
                this.AssistantParoiContinue = new AssistantParoiContinue();
                this.AssistantParoiContinue.CopyFrom((AssistantParoiContinue)usedAssistant);

                this.AssistantParoiComposite = null;
                this.AssistantParoiRideauPalplanche = null;
            }
            else if (usedAssistant is AssistantParoiComposite)
            {
                this.AssistantParoiContinue = null;

                this.AssistantParoiComposite = new AssistantParoiComposite();
                this.AssistantParoiComposite.CopyFrom((AssistantParoiComposite)usedAssistant);

                this.AssistantParoiRideauPalplanche = null;
            }
            else if (usedAssistant is AssistantParoiRideauPalplanche)
            {
                this.AssistantParoiContinue = null;
                this.AssistantParoiComposite = null;

                this.AssistantParoiRideauPalplanche = new AssistantParoiRideauPalplanche();
                this.AssistantParoiRideauPalplanche.CopyFrom((AssistantParoiRideauPalplanche)usedAssistant);
            }
        }

        /// <summary>
        /// Slots are tried in a fixed order: continuous, then composite, then sheet-pile curtain.
        /// Only the first non-null one produces the line, so if CopyFrom left several set, the
        /// later ones are ignored. When all three are null the method returns null, and libelle is
        /// never applied.
        /// </summary>
        public LineToPrintWizard GetLineToPrintWizard(string libelle)
        {
            LineToPrintWizardEcran result = null;

            if (AssistantParoiContinue != null)
            {
                result = AssistantParoiContinue.GetLineToPrintWizard();
            }
            else if(AssistantParoiComposite != null)
            {
                result = AssistantParoiComposite.GetLineToPrintWizard();
            }
            else if (AssistantParoiRideauPalplanche != null)
            {
                result = AssistantParoiRideauPalplanche.GetLineToPrintWizard();
            }

            if (result != null)
            {
                result.Action = libelle;
            }

            return result;
        }

        #endregion Methods
    }
}
