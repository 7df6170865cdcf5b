/*
 * Holds the Kranz options of one phase: whether zD is placed automatically or at a level given by
 * hand, and the left and right over-excavation values. The phase constructor fills the defaults.
 * CheckIntegrity then normalizes the user entries in place and validates them, and
 * GetStringToPrint turns the current state into localized summary lines. The calculation method is
 * not stored here; it is read through the parent phase chain from the project options.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using MessagePack;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionOptionKranz : KReaAction, IAutomaticAction
    {
        public bool IsPositionZdAutomatique { get; set; }

        /// <summary>
        /// Always true and excluded from XML, so it is never saved or loaded.
        /// </summary>
        [XmlIgnore]
        public bool PriseEnCompteScellement => true;

        public Data PointEffortTanchantNul { get; set; }
        public Data SurExcavationDroite { get; set; }
        public Data SurExcavationGauche { get; set; }


        /// <summary>
        /// Read live through the phase, phasing, project data and project options on every access;
        /// if ParentPhase is null the chain throws NullReferenceException.
        /// </summary>
        [XmlIgnore]
        public EnumMethodeCalculKranz MethodeCalcul => ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeCalculKranz;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one leaves ParentPhase and
        /// all three Data properties null.
        /// </summary>
        public ActionOptionKranz()
        {

        }

        public ActionOptionKranz(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.OptionsKranz;
            // New actions start with zD automatic; zD gets no explicit value, while both
            // over-excavations start at 0.0.
            IsPositionZdAutomatique = true;
            PointEffortTanchantNul = new Data("zD", EnumDataType.DistanceCote);
            SurExcavationDroite = new Data("δa,d", 0.0, EnumDataType.DistanceCote);
            SurExcavationGauche = new Data("δa,g", 0.0, EnumDataType.DistanceCote);
        }

        public override void InverseAction()
        {
            base.InverseAction();
            // Swaps the left and right over-excavations. Both values are read into locals before
            // either is written, so the first write cannot overwrite the value still needed for
            // the second. Example: left 0.3 and right 0.1 become left 0.1 and right 0.3.
            Data d = SurExcavationDroite;
            Data g = SurExcavationGauche;
            
            double sgValue = SurExcavationGauche.Value;
            double sdValue = SurExcavationDroite.Value;
            d.Value = sgValue;
            g.Value = sdValue;
        }

        public override void Transpose(double refValue)
        {
            // Only zD is shifted by refValue; the over-excavation values stay as they are.
            PointEffortTanchantNul.Transpose(refValue);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // zD is checked only when it is set by hand; in automatic mode its stored value is not
            // examined.
            if(!IsPositionZdAutomatique)
            {
                // The checked copy is written back only when it is neither null nor void;
                // IsCoteOnEcran must then accept it at this phase's index in the ordered list,
                // else HorsEcran is added.
                Data PointEffortTemp = DataHelper.CheckDataFormat(PointEffortTanchantNul, ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(PointEffortTemp))
                {
                    PointEffortTanchantNul.CopyFrom(PointEffortTemp);
                    if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(PointEffortTanchantNul, ParentPhase.IndexInOrderedPhaseList))
                    {
                        AddError(PointEffortTanchantNul, "CommonErrors.HorsEcran");
                    }
                }
            }


            // Null over-excavations are rebuilt with the constructor's 0.0 defaults, so the checks
            // below and GetStringToPrint can use them.
            if (SurExcavationDroite == null)
            {
                SurExcavationDroite = new Data("δa,d", 0.0, EnumDataType.DistanceCote); 
            }
            if (SurExcavationGauche == null)
            {
                SurExcavationGauche = new Data("δa,g", 0.0, EnumDataType.DistanceCote);
            }
            Data g = DataHelper.CheckDataFormat(SurExcavationGauche, ErrorMessages, "");
            Data d = DataHelper.CheckDataFormat(SurExcavationDroite, ErrorMessages, "");

            if (!DataHelper.IsNullOrVoid(g))
            {
                SurExcavationGauche.CopyFrom(g);
                // Zero is accepted; only strictly negative values add DataSuperieurZero.
                if (g.Value < 0.0)
                {
                    AddError(SurExcavationGauche, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }
            if(!DataHelper.IsNullOrVoid(d))
            {
                SurExcavationDroite.CopyFrom(d);
                if (d.Value < 0.0)
                {
                    AddError(SurExcavationDroite, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            return !HasError; //valid
        }



        public override List<string> GetStringToPrint(bool forElu)
        {
            // The automatic/manual label key ends in the bool's text, True or False, so both
            // resource keys must exist.
            List<string> strings = new List<string>
            {
                $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}",LocalizedGroup.Controls]} ",
                $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.SurExcavation", LocalizedGroup.Controls]}",
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.SurExcavationGauche", LocalizedGroup.Controls]} {SurExcavationGauche.DisplayUnitAndValue}" +
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.SurExcavationDroite",LocalizedGroup.Controls]} {SurExcavationDroite.DisplayUnitAndValue}",
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.PointEffortPosition", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.PointEffortPositionAuto.{IsPositionZdAutomatique}", LocalizedGroup.Controls]}"
            };
            

            if(!IsPositionZdAutomatique)
            {
                strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.PointEffortTanchantNul", LocalizedGroup.Controls]} {PointEffortTanchantNul.DisplayUnitAndValue}");
            }
            return strings;
        }
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameter 1 holds zD. The text 9999 selects automatic placement and leaves zD's
            // value untouched; any other text is converted as a DistanceCote level.
            if (oLine.Parametres(1) == "9999")
            {
                IsPositionZdAutomatique = true;
            }
            else
            {
                IsPositionZdAutomatique = false;
                PointEffortTanchantNul.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
            }
        }



        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// The active choice comes from ProjectOptions and is exposed through MethodeCalcul.
        /// </summary>
        public enum EnumMethodeCalculKranz
        {
            Bishop,
            CalculRupture,
            CalculRuptureMultiSpirale
        }


    }
}
