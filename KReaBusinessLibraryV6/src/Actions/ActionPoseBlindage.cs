/*
 * Defines the blindage foot level NiveauPiedBlindage for a phase and checks it against the
 * PousseeReduite actions of the phasing's initial phase. On creation the foot level defaults to
 * the lower of the two soil levels returned by GetNiveauSolToit. The head level is never stored;
 * each read computes it as the highest upper level among those PousseeReduite actions.
 * CheckIntegrity requires at least one PousseeReduite action, none of them in error, and keeps the
 * foot level between their lowest lower level and their highest upper level, bounds included.
 * Every level comparison receives the project's TypeProjetCotesProfondeurs option.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionPoseBlindage : KReaAction
    {

        public Data NiveauPiedBlindage { get; set; }

        /// <summary>
        /// Recomputed on each read, so it follows later edits to the PousseeReduite actions; with
        /// no such action it returns a freshly constructed Data left untouched.
        /// </summary>
        public Data NiveauTeteBlindage
        { 
            get
            {
                List<KReaAction> lst = ActionHelper.GetListeDesActionsDuType(ParentPhase.ParentPhasage.InitialPhase, EnumActions.PousseeReduite);
                return GetHigherValuePousseeReduite(lst);
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one sets no parent and does
        /// not run InitValues.
        /// </summary>
        public ActionPoseBlindage()
        { }

        public ActionPoseBlindage(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.PoseBlindage;
            NiveauPiedBlindage = new Data("z", EnumDataType.DistanceCote);
            // Must come after the ParentPhase and NiveauPiedBlindage assignments, since InitValues
            // reads the phase and writes into the foot level.
            InitValues();
        }

        public void InitValues()
        {
            // Gauche and Droite soil levels for this phase; if either is null or void, the foot
            // level keeps the value it already had.
            Data sol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Gauche, ParentPhase);
            Data soldevant = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(EnumCoteParoi.Droite, ParentPhase);
            if (!DataHelper.IsNullOrVoid(sol) && !DataHelper.IsNullOrVoid(soldevant))
            {
                // Takes the lower of the two: Droite when it lies below Gauche, otherwise Gauche,
                // which also covers equal levels.
                NiveauPiedBlindage.Value =
                    soldevant.Point1EstEnDessousDePoint2(sol, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs)
                    ? soldevant.Value : sol.Value;
            }
        }

        public override void Transpose(double refValue)
        {
            NiveauPiedBlindage.Transpose(refValue);
        }

        private Data GetHigherValuePousseeReduite(List<KReaAction> listPousseeReduite)
        {
            // Starts with an unset Data, so the first action's upper level is copied in
            // unconditionally; later ones replace it only when strictly above. The foreach cast
            // requires every element to be an ActionPousseeReduite, else it throws
            // InvalidCastException.
            Data highestValue = new Data();

            foreach (ActionPousseeReduite actionPousseeReduite in listPousseeReduite)
            {
                if (DataHelper.IsNullOrVoid(highestValue) || actionPousseeReduite.NiveauSuperieur.Point1EstAuDessusDePoint2(highestValue, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    highestValue.CopyFrom(actionPousseeReduite.NiveauSuperieur);
                }
            }

            return highestValue;
        }

        private Data GetLowerValuePousseeReduite(List<KReaAction> listPousseeReduite)
        {
            // Same search as GetHigherValuePousseeReduite, but on NiveauInferieur, keeping the
            // level that lies lowest.
            Data lowestValue = new Data();

            foreach (ActionPousseeReduite actionPousseeReduite in listPousseeReduite)
            {
                if (DataHelper.IsNullOrVoid(lowestValue) || actionPousseeReduite.NiveauInferieur.Point1EstEnDessousDePoint2(lowestValue, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    lowestValue.CopyFrom(actionPousseeReduite.NiveauInferieur);
                }
            }

            return lowestValue;
        }



        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // The checked foot level is copied back and range-tested only when it is neither null
            // nor void; otherwise the range test is skipped.
            Data dataNiveauPiedBlindage = DataHelper.CheckDataFormat(NiveauPiedBlindage, ErrorMessages, "");


            List<KReaAction> lstActionsPousseeReduite = ActionHelper.GetListeDesActionsDuType(ParentPhase.ParentPhasage.InitialPhase, EnumActions.PousseeReduite);


            if (!DataHelper.IsNullOrVoid(dataNiveauPiedBlindage))
            {
                NiveauPiedBlindage.CopyFrom(dataNiveauPiedBlindage);

                if (lstActionsPousseeReduite != null && lstActionsPousseeReduite.Count > 0)
                {
                    // If any PousseeReduite action has errors, the range is not tested and
                    // ErreurPousseeReduite is added instead.
                    if(lstActionsPousseeReduite.Exists((n => n.HasError)))
                    {
                        AddError(NiveauPiedBlindage, "PoseBlindagePanel.ErreurPousseeReduite");
                    }
                    else
                    {
                        Data lowerPousseeReduite = GetLowerValuePousseeReduite(lstActionsPousseeReduite);
                        Data higherPousseeReduite = GetHigherValuePousseeReduite(lstActionsPousseeReduite);

                        // Both bounds are inclusive. Example with elevations: PousseeReduite spans
                        // 0 to -3 and -2 to -6 give bounds 0 and -6, so a foot at -6 passes and
                        // one at -7 adds ZHorsEcran.
                        if (!NiveauPiedBlindage.Point1EstEnDessousOuMemeNiveauQuePoint2(higherPousseeReduite, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs)
                            || !NiveauPiedBlindage.Point1EstAuDessusOuMemeNiveauQuePoint2(lowerPousseeReduite, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauPiedBlindage, "PoseBlindagePanel.ZHorsEcran");
                        }
                  
                    }
                }
                else
                {
                    // Having no PousseeReduite action gives the same error as having one in error.
                    AddError(NiveauPiedBlindage, "PoseBlindagePanel.ErreurPousseeReduite");
                }

            }
          

            return !HasError;
        }


        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>
            {
                $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", LocalizedGroup.Controls]}",
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauPiedBlindage", LocalizedGroup.Controls]} {NiveauPiedBlindage.DisplayUnitAndValue}"
            };
        }
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Parameter 1 is read as the foot level; NiveauPiedBlindage must already exist, as it
            // does after the phase constructor.
            NiveauPiedBlindage.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
        }


        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
