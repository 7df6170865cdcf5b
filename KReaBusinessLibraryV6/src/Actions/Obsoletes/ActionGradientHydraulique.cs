/*
 * Describes an older hydraulic-gradient action, defined by two connection levels on the wall: one
 * for the previous phase and one for the current phase. Read-only properties marked XmlIgnore are
 * not serialized and are recomputed on each read: they find the water-excavation action just
 * before this one and the water-table levels of the previous and current phases. CheckIntegrity
 * requires a current water level, requires each entered level to lie on the wall, and rejects
 * equal levels. The phase constructor creates both level members, which InitFromDataLineDescriptor
 * and Transpose then use directly.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions.Obsoletes
{
    public class ActionGradientHydraulique : KReaAction
    {
        public enum EnumModeGradient
        {
            Potentiels,
            Pressions
        }

        public Data NiveauPointRaccordPhasePrecedente { get; set; }

        public Data NiveauPointRaccordPhaseActuelle { get; set; }

        [XmlIgnore]
        public ActionExcavationEau ActionExcavationEauPhaseN
        {
            get
            {
                ActionExcavationEau rActionExcavationEauRef = null;
                // The action just before this one in the parent phase counts only if it is a water
                // excavation with no errors; otherwise the result is null.
                KReaAction rActionExcavationEauPhaseActuelle = ActionHelper.GetActionBefore(ParentPhase, this);
                if (rActionExcavationEauPhaseActuelle != null)
                {
                    if (rActionExcavationEauPhaseActuelle.TypeAction == EnumActions.ExcavationEau)
                    {
                        if (!rActionExcavationEauPhaseActuelle.HasError)
                        {
                            rActionExcavationEauRef = (ActionExcavationEau)rActionExcavationEauPhaseActuelle;
                        }
                    }
                }
                return rActionExcavationEauRef;
            }
        }

        [XmlIgnore]
        public Data NiveauPhasePrecedente
        {
            get
            {
                // A new Data is built on every read; when no valid water excavation precedes this
                // action it is returned with no value set.
                Data rData = new Data("zw", EnumDataType.DistanceCote);
                if (ActionExcavationEauPhaseN != null)
                {
                    // Looks up the water level of the phase before this one, on the side of that
                    // excavation.
                    Data rNiveauPhasePrecedente = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauNappe2D(ParentPhase.IndexInOrderedPhaseList - 1, ActionExcavationEauPhaseN.CoteApplication);
                    // S'il n'y a pas d'action excavation à l'eau à la phase précédente
                    // on considère celui défini/sauvegardé dans le menu propriété du projet
                    if (DataHelper.IsNullOrVoid(rNiveauPhasePrecedente))
                    {
                        rData.Value = ParentPhase.ParentPhasage.ParentDonneesProjet.NiveauPhreatique.Value;
                    }
                    else
                    {
                        rData.Value = rNiveauPhasePrecedente.Value;
                    }
                }
                return rData;
            }
        }

        [XmlIgnore]
        public Data NiveauPhaseActuelle
        {
            get
            {
                // Read afresh from the parent phase on each access, for this action's side.
                return ParentPhase.GetNiveauNappe(CoteApplication);
            }
        }

        public ActionGradientHydraulique()
        {
        }

        public ActionGradientHydraulique(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.GradientHydraulique;
            NiveauPointRaccordPhasePrecedente = new Data("x(p)", EnumDataType.DistanceCote);
            NiveauPointRaccordPhaseActuelle = new Data("x(a)", EnumDataType.DistanceCote);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            Data rNewNiveauPointRaccordPhaseActuelle = DataHelper.CheckDataFormat(NiveauPointRaccordPhaseActuelle, ErrorMessages);
            Data rNewNiveauPointRaccordPhasePrecedente = DataHelper.CheckDataFormat(NiveauPointRaccordPhasePrecedente, ErrorMessages);
            // An error on the current phase level is attached to the current connection level,
            // since that field is shown to the user.
            if (NiveauPhaseActuelle.IsVoid || NiveauPhaseActuelle.HasErrors)
            {
                AddError(NiveauPointRaccordPhaseActuelle, "GradientHydrauliquePanel.ErreurExcavationPrecedente");
            }
            if (!DataHelper.IsNullOrVoid(rNewNiveauPointRaccordPhaseActuelle))
            {
                NiveauPointRaccordPhaseActuelle.CopyFrom(rNewNiveauPointRaccordPhaseActuelle);
                // Both ends of the wall count as on it, so a level equal to the top or bottom
                // level is accepted.
                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(rNewNiveauPointRaccordPhaseActuelle, ParentPhase.IndexInOrderedPhaseList, includingTopCote: true, includingBottomCote: true))
                {
                    AddError(NiveauPointRaccordPhaseActuelle, "GradientHydrauliquePanel.XHorsEcran");
                }
            }

            if (!DataHelper.IsNullOrVoid(rNewNiveauPointRaccordPhasePrecedente))
            {
                NiveauPointRaccordPhasePrecedente.CopyFrom(rNewNiveauPointRaccordPhasePrecedente);
                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(rNewNiveauPointRaccordPhasePrecedente, ParentPhase.IndexInOrderedPhaseList, includingTopCote: true, includingBottomCote: true))
                {
                    AddError(NiveauPointRaccordPhasePrecedente, "GradientHydrauliquePanel.XHorsEcran");
                }
            }

            // Compares the stored values after the copies above, with exact equality and no
            // tolerance. Example: -4.0 and -4.0 add the error, while -4.0 and -4.0001 do not.
            if (!DataHelper.IsNullOrVoid(NiveauPointRaccordPhasePrecedente) && !DataHelper.IsNullOrVoid(NiveauPointRaccordPhaseActuelle) && NiveauPointRaccordPhasePrecedente.Value == NiveauPointRaccordPhaseActuelle.Value)
            {
                AddError(NiveauPointRaccordPhaseActuelle, "GradientHydrauliquePanel.XPEgalXA");
            }
            return HasError == false;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>()
            {
                string.Format("{0} n°{1}",Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls],NumeroAction),
                string.Format("\t{0} {1}",Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauPointRaccordPhaseActuelle", GetType().Name.ToString()), LocalizedGroup.Controls],NiveauPointRaccordPhaseActuelle.DisplayUnitAndValue),
                string.Format("\t{0} {1}",Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauPointRaccordPhasePrecedente", GetType().Name.ToString()), LocalizedGroup.Controls],NiveauPointRaccordPhasePrecedente.DisplayUnitAndValue)
            };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameter 2 of the data line is the previous-phase level and parameter 3 the
            // current-phase level, both converted as elevations.
            NiveauPointRaccordPhasePrecedente.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            NiveauPointRaccordPhaseActuelle.Value = oLine.ParametreValueConverted(3, EnumDataType.DistanceCote);
        }

        /// <summary>
        /// Both connection levels are elevations and follow the reference change.
        /// </summary>
        public override void Transpose(double refValue)
        {
            // The null-conditional calls skip members left unassigned by the parameterless
            // constructor.
            NiveauPointRaccordPhasePrecedente?.Transpose(refValue);
            NiveauPointRaccordPhaseActuelle?.Transpose(refValue);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
