/*
 * Models a berm step defined by a base level, a top width a and a bottom width b, each held as a
 * Data created by the phase constructor. Values are typed in or read from one keyword line by
 * InitFromDataLineDescriptor. CheckIntegrity validates their format, requires 0 < a < b, and ties
 * the base level to the water excavation that ActionHelper.GetActionBefore finds ahead of this
 * berm. GetStringToPrint then reports the three values.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionRisberme : KReaAction
    {
        #region PROPRIETES

        public Data NiveauBaseRisberme { get; set; }
        public Data LargeurToit { get; set; }
        public Data LargeurPied { get; set; }
        #endregion

        #region CONSTRUCTEURS

        public ActionRisberme() { }

        /// <summary>
        /// Only this constructor creates the three Data objects; the parameterless one leaves them
        /// null until something else assigns them.
        /// </summary>
        public ActionRisberme(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Risberme;
            NiveauBaseRisberme = new Data(DefineKeyWords.z.ToString(), EnumDataType.DistanceCote, false);
            LargeurToit = new Data(DefineKeyWords.a.ToString(), EnumDataType.DistanceCote, false);
            LargeurPied = new Data(DefineKeyWords.b.ToString(), EnumDataType.DistanceCote, false);
        }

        #endregion CONSTRUCTEURS

        #region METHODES

        /// <summary>
        /// Only the base level is shifted by refValue; both widths stay unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauBaseRisberme.Transpose(refValue);
        }

        #endregion METHODES

        #region INTERFACE

        /// <summary>
        /// Vérifie les erreurs
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Clearing first keeps each check independent of earlier runs.
            ErrorMessages.Clear();
            Data validateData1, validateData2, validateData3;
            validateData1 = DataHelper.CheckDataFormat(LargeurToit, ErrorMessages);

            validateData2 = DataHelper.CheckDataFormat(LargeurPied, ErrorMessages);

            validateData3 = DataHelper.CheckDataFormat(NiveauBaseRisberme, ErrorMessages);
            // The berm is validated against the action just before it, which is expected to be a
            // water excavation.
            KReaAction previousActionExcavation = ActionHelper.GetActionBefore(ParentPhase, this);

            ActionExcavationEau excavationEau = null;
            if (previousActionExcavation != null && previousActionExcavation.TypeAction == EnumActions.ExcavationEau)
            {
                excavationEau = new ActionExcavationEau();
                excavationEau = (ActionExcavationEau)previousActionExcavation;
                // An invalid preceding excavation makes the berm base invalid too.
                if (excavationEau.HasError)
                {
                    AddError(NiveauBaseRisberme, "RisbermePanel.ErreurExcavationPrecedente");
                }
            }

            if (!DataHelper.IsNullOrVoid(validateData1))
            {
                LargeurToit.CopyFrom(validateData1);
            }

            if (!DataHelper.IsNullOrVoid(validateData2))
            {
                LargeurPied.CopyFrom(validateData2);
            }

            // A top width that is not strictly below the bottom width flags both fields. For
            // example, a = 2 and b = 2 raises ASupB on each of them.
            if (!DataHelper.IsNullOrVoid(validateData1) && !DataHelper.IsNullOrVoid(validateData2) && validateData1.Value >= validateData2.Value)
            {
                AddError(LargeurToit, "RisbermePanel.ASupB");
                AddError(LargeurPied, "RisbermePanel.ASupB");
            }

            // Zero counts as invalid, so each width must be strictly positive.
            if (!DataHelper.IsNullOrVoid(validateData1) && validateData1.Value <= 0.0)
            {
                AddError(LargeurToit, "RisbermePanel.AInfZero");
            }

            if (!DataHelper.IsNullOrVoid(validateData2) && validateData2.Value <= 0.0)
            {
                AddError(LargeurPied, "RisbermePanel.BInfZero");
            }

            if (!DataHelper.IsNullOrVoid(validateData3))
            {
                NiveauBaseRisberme.CopyFrom(validateData3);
                // The base must lie strictly below the excavation level, using the project's
                // elevation or depth convention. ZhSupZhPrecedent is also raised when no water
                // excavation precedes the berm or that excavation has errors.
                if (excavationEau == null || excavationEau.HasError || !SoilHelper.Point1EstEnDessousDePoint2(validateData3, excavationEau.NiveauExcavation, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(NiveauBaseRisberme, "RisbermePanel.ZhSupZhPrecedent");
                }
            }
            return !HasError;
        }

        /// <summary>
        /// Edition Synthèse phasage et impression
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // Prints a header from the localized type name, then one indented line each for the
            // base level, top width and bottom width.
            return new List<string>
            {
                $"{Project.Localizer["KreaPrintSynthPhas." + GetType().Name.ToString(), LocalizedGroup.Controls]} ",
                $"\t{Project.Localizer["KreaPrintSynthPhas." + GetType().Name.ToString() + ".NiveauBaseRisberme", LocalizedGroup.Controls]} {NiveauBaseRisberme.DisplayUnitAndValue}",
                $"\t{Project.Localizer["KreaPrintSynthPhas." + GetType().Name.ToString() + ".LargeurToit", LocalizedGroup.Controls]} {LargeurToit.DisplayUnitAndValue}",
                $"\t{Project.Localizer["KreaPrintSynthPhas." + GetType().Name.ToString() + ".LargeurPied", LocalizedGroup.Controls]} {LargeurPied.DisplayUnitAndValue}",
            };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameters 2 to 4 hold the base level and the two widths; parameter 1 is not read.
            NiveauBaseRisberme.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote); 
            LargeurToit.Value = oLine.ParametreValueConverted(3, EnumDataType.DistanceCote); 
            LargeurPied.Value = oLine.ParametreValueConverted(4, EnumDataType.DistanceCote); 
        }

        public override string GetLocalizedActionName()
        {
            // The displayed name comes from the action type enum.
            return TypeAction.LocalizedString();
        }

        #endregion INTERFACE
    }
}
