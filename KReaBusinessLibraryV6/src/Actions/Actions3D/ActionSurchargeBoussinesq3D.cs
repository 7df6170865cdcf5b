/*
 * Represents a Boussinesq surcharge in 3D, adding two plan points A and B (XA, YA, XB, YB) and a
 * chosen screen number to the base surcharge. The phase constructor sets the action type, applies
 * the load on the right side and creates the four coordinates as DistanceCote values.
 * CheckIntegrity either validates these coordinates or copies them from the target action,
 * depending on whether this action activates a new load or deactivates or modifies an earlier one.
 * GetStringToPrint lists them in the phase summary, and the excavation/backfill deactivation test
 * is overridden to a constant false.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ActionSurchargeBoussinesq3D : ActionSurchargeBoussinesq, IChoiceScreen
    {
        public Data XA { get; set; }
        public Data YA { get; set; }
        public Data XB { get; set; }
        public Data YB { get; set; }
        /// <summary>
        /// Leaves the coordinates and action type unset; only the phase constructor initializes
        /// them.
        /// </summary>
        public ActionSurchargeBoussinesq3D()
        {
        }
        public int NumeroEcran { get; set; }

        public ActionSurchargeBoussinesq3D(Phase parentPhase)
            : base(parentPhase)
        {
            this.TypeAction = EnumActions.ActionSurchargeBoussinesq3D;
            this.CoteApplication = EnumCoteParoi.Droite;
            this.XA = DataHelper.GetInitializedData(this.XA, "xa", EnumDataType.DistanceCote, false);
            this.YA = DataHelper.GetInitializedData(this.YA, "ya", EnumDataType.DistanceCote, false);
            this.XB = DataHelper.GetInitializedData(this.XB, "xb", EnumDataType.DistanceCote, false);
            this.YB = DataHelper.GetInitializedData(this.YB, "yb", EnumDataType.DistanceCote, false);
        }
        /// <summary>
        /// Replaces the base test with a constant false for this 3D surcharge.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            // When activating, each coordinate goes through CheckDataFormat, which records
            // problems in ErrorMessages; only a non-void result replaces the stored value, so an
            // entry that fails the check keeps its previous content.
            if (this.TypeActivation == EnumActiverDesactiver.Activer)
            {
                Data checkXA = DataHelper.CheckDataFormat(this.XA, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(checkXA))
                {
                    this.XA.CopyFrom(checkXA);
                }
                Data checkYA = DataHelper.CheckDataFormat(this.YA, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(checkYA))
                {
                    this.YA.CopyFrom(checkYA);
                }
                Data checkXB = DataHelper.CheckDataFormat(this.XB, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(checkXB))
                {
                    this.XB.CopyFrom(checkXB);
                }
                Data checkYB = DataHelper.CheckDataFormat(this.YB, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(checkYB))
                {
                    this.YB.CopyFrom(checkYB);
                }
            }
            else
            {
                // When deactivating or modifying, the coordinates are copied from the target
                // action, which is cast to this type; the cast throws if ActionCible is a
                // different action type, and nothing is copied when it is null.
                if (this.ActionCible != null)
                {
                    this.XA.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).XA);
                    this.YA.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).YA);
                    this.XB.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).XB);
                    this.YB.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).YB);
                }
            }
            // In the initial phase the corrective parameter is forced to the input "1"; in later
            // phases it is left as entered.
            Phase phaseInitiale = this.ParentPhase?.ParentPhasage?.InitialPhase;
            if (phaseInitiale != null && phaseInitiale == this.ParentPhase)
            {
                ParametreCorrecteur.SaveInputValue("1");
            }
            return !HasError;
        }

        /// <summary>
        /// Output depends on TypeActivation: a full block for Activer, one line naming the target
        /// for Desactiver, and a header plus the load value for Modifier. forElu adds the
        /// load-nature line only in the Activer block.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> stringsToPrint = new List<string>();
            switch (this.TypeActivation)
            {

                case EnumActiverDesactiver.Activer:
                    stringsToPrint.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", this.GetType().Name.ToString()), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), this.CoteApplication), LocalizedGroup.Controls], this.NumeroAction));
                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauApplication", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.NiveauApplication.DisplayUnitAndValue));
                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.DistanceEcranXA", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.XA.DisplayUnitAndValue));
                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.DistanceEcranXB", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.XB.DisplayUnitAndValue));
                    // YB is labelled through the LargeurApplicationYB key, unlike the
                    // DistanceEcran keys used for the other three coordinates.
                    stringsToPrint.Add("\t" + Project.Localizer["KreaPrintSynthPhas." + this.GetType().Name + ".DistanceEcranYA", KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] + " " + this.YA.DisplayUnitAndValue);
                    stringsToPrint.Add("\t" + Project.Localizer["KreaPrintSynthPhas." + this.GetType().Name + ".LargeurApplicationYB", KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] + " " + this.YB.DisplayUnitAndValue);



                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ValeurSurcharge", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.ValeurSurcharge.DisplayUnitAndValue));
                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ParametreCorrecteur", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.ParametreCorrecteur.DisplayUnitAndValue));
                    if (forElu)
                    {
                        // The format string has no placeholder, so the type-name argument is
                        // ignored and the shared key KreaPrintSynthPhas.Action.Nature is used.
                        stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.Action.Nature", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.NatureSurcharge.LocalizedString()));
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // The Desactiver and Modifier lines number the target through
                    // ActionCible.NumeroAction, so ActionCible must be set for these cases.
                    stringsToPrint.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), EnumActiverDesactiver.Desactiver), LocalizedGroup.Controls], this.ActionCible.NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    stringsToPrint.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", this.GetType().Name.ToString()), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), this.CoteApplication), LocalizedGroup.Controls], this.ActionCible.NumeroAction));
                    stringsToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ValeurSurcharge", this.GetType().Name.ToString()), LocalizedGroup.Controls], this.ValeurSurcharge.DisplayUnitAndValue));
                    break;
            }
            return stringsToPrint;
        }



    }
}
