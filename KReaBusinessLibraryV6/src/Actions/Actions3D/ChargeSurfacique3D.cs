/*
 * Describes a surface load in the 3D model as a trapezoidal load with an added length, and prints
 * a localized summary of it. The phase constructor leaves the levels and load nature to the base
 * trapezoidal action, sets pressure units on the two load values, and sets up the length and angle
 * data. Printing picks its rows according to whether the action activates, deactivates or modifies
 * a load.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ChargeSurfacique3D : ActionChargeTrapezoidale, IChoiceScreen
    {
        public Data Longueur { get; set; }
        public int NumeroEcran { get; set; }

        /// <summary>
        /// Chains to the phase constructor with null, so the same data setup runs without a parent
        /// phase.
        /// </summary>
        public ChargeSurfacique3D() : this(null) { }

        public ChargeSurfacique3D(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.ChargeSurfacique3D;

            // Each call receives the property's current value together with a symbol and a unit
            // type, and its result replaces the property.
            ValeurChargeZt = DataHelper.GetInitializedData(ValeurChargeZt, "qt", EnumDataType.Pression, false);
            ValeurChargeZb = DataHelper.GetInitializedData(ValeurChargeZb, "qb", EnumDataType.Pression, false);

            Longueur = DataHelper.GetInitializedData(Longueur, "L", EnumDataType.DistanceCote, false);
            // This overload also takes a starting value of 0 for the angle.
            Angle = DataHelper.GetInitializedData(Angle, "α", 0d, EnumDataType.Angle, false);
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> liste = new List<string>();

            // Any other activation value gives an empty list.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // Localization keys are built from the runtime type name, for example
                    // "KreaPrintSynthPhas.ChargeSurfacique3D.Longueur", so a subclass looks up
                    // keys under its own name.
                    liste.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.Longueur", LocalizedGroup.Controls]} {Longueur.DisplayUnitAndValue}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauSuperieur", LocalizedGroup.Controls]} {NiveauHautTrapeze.DisplayUnitAndValue}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauInferieur", LocalizedGroup.Controls]} {NiveauBasTrapeze.DisplayUnitAndValue}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls]} {ValeurChargeZt.DisplayUnitAndValue}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls]} {ValeurChargeZb.DisplayUnitAndValue}");

                    // The load nature row is added only when forElu is true.
                    if (forElu)
                    {
                        liste.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureChargePermanenteVariable.LocalizedString()}");
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // Only the header is printed, and it reads ActionCible.NumeroAction, so the
                    // targeted action has to be present in this case.
                    liste.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{EnumActiverDesactiver.Desactiver}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    // A modification lists just the two load values, without the length or the
                    // levels.
                    liste.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{EnumActiverDesactiver.Modifier}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZt", LocalizedGroup.Controls]} {ValeurChargeZt.DisplayUnitAndValue}");
                    liste.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurChargeZb", LocalizedGroup.Controls]} {ValeurChargeZb.DisplayUnitAndValue}");
                    break;
            }
            return liste;
        }
    }
}
