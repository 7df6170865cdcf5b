/*
 * Holds the partial safety factor set chosen for one phase: either a named set supplied by the
 * program or a personalised set stored on the action. A new action takes its initial choice from
 * the project options, or from the NF94_282_Eurocode7 set when there is no parent phase. A named
 * set is copied once into a cache on first read of PartialCoefs, and changing the selection
 * empties that cache.
 */
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KReaBusinessLibraryV6.Localization;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionCoefficientPartiels : KReaAction, IPartialFactorsOptions
    {
        private CoefficientsPartiels _currentPartialCoef;
        private ProgramCoefficientsPartiels.EnumCoefficientsPartiels _selectedPartialCoef;
        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels SelectedPartialCoef
        {
            get { return _selectedPartialCoef; }
            set
            {
                // Clearing the cache makes the next read of PartialCoefs copy the set for the new
                // selection.
                _currentPartialCoef = null;
                _selectedPartialCoef = value;
            }
        }

        public CoefficientsPartiels PersonalizedPartialCoef { get; set; }

        /// <summary>
        /// Derived from the selection and not stored, so it is excluded from XML.
        /// </summary>
        [XmlIgnore]
        public CoefficientsPartiels PartialCoefs
        {
            get
            {
                // A personalised selection returns the stored object itself, so edits through this
                // property change PersonalizedPartialCoef.
                if (SelectedPartialCoef == ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
                {
                    return PersonalizedPartialCoef;
                }
                else
                {
                    if (_currentPartialCoef == null)
                    {
                        // Working on a copy keeps the program's shared set from being changed
                        // through this action.
                        _currentPartialCoef = new CoefficientsPartiels();
                        _currentPartialCoef.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(SelectedPartialCoef));
                    }

                    return _currentPartialCoef;
                }
            }
        }

        /// <summary>
        /// Leaves TypeAction and the selection at their defaults; InitData runs only through the
        /// phase constructor.
        /// </summary>
        public ActionCoefficientPartiels()
        {
        }

        public ActionCoefficientPartiels(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            InitData();
        }

        [XmlIgnore]
        public override int NumeroAction => 0;

        #region Transpose & inverse
        /// <summary>
        /// Holds no level or position, so there is nothing to transpose.
        /// </summary>
        public override void Transpose(double refValue)
        {
        }

        #endregion

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // Only one partial-factor action is allowed per phase. A second action of the same
            // type adds an error that is not attached to any field.
            if (ActionHelper.GetListeDesActionsDuType(ParentPhase, TypeAction, null).Count > 1)
            {
                AddError(null, "CommonErrors.UneSeuleActionParPhase");
            }

            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>() { string.Format("{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString())], SelectedPartialCoef.LocalizedString()) };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // This action is never built from an imported data line; any call throws.
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        private void InitData()
        {
            TypeAction = EnumActions.CoefficientPartiels;

            if (ParentPhase != null)
            {
                // The options' current set is copied, so that the action always gets a personalised
                // set of its own.
                this.CopyFrom(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.PartialCoefs);
            }
            else
            {
                var tmpCoefPartielDefault = ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7);
                this.CopyFrom(tmpCoefPartielDefault);
            }
        }

    }
}
