/*
 * Holds a phase action that sets an excavation level on one side of the wall, with an
 * OptionTalusRisberme. The phase constructor picks the free side and creates the level and the
 * option, then InitValues seeds the level from the current top soil level. CheckIntegrity checks
 * the level against the previous phase's soil top and the wall bottom. It also rejects a second
 * Remblaiement or ExcavationEau on the same side, merges the option's errors and refreshes a
 * friction-angle warning that does not block. GetStringToPrint and InitFromDataLineDescriptor
 * handle report output and import from a data line.
 */
using System;
using System.Linq;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Helpers;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionExcavationEau : KReaAction
    {
        #region Public Properties
        public Data NiveauExcavation { get; set; }
        [XmlElement("optionTalusRisberme")]
        public OptionTalusRisberme OptionTalusRisberme { get; set; }
        public Data NiveauNappe { get; set; }
        public Data ValeurSurcharge { get; set; }
        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }
        #endregion Public Properties

        public ActionExcavationEau() { }

        /// <summary>
        /// Takes the right side when the phase already has this action type on the left, otherwise
        /// the left. ParentPhase must be set before InitValues reads it.
        /// </summary>
        public ActionExcavationEau(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            this.TypeAction = EnumActions.ExcavationEau;
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.ExcavationEau, EnumCoteParoi.Gauche))
                CoteApplication = EnumCoteParoi.Droite;
            else
                CoteApplication = EnumCoteParoi.Gauche;
            NiveauExcavation = new Data("zh", EnumDataType.DistanceCote, false);
            OptionTalusRisberme = new OptionTalusRisberme();
            this.InitValues();
        }

        /// <summary>
        /// Copies the top soil level on CoteApplication at this phase into NiveauExcavation when
        /// one exists; otherwise the level keeps its previous value.
        /// </summary>
        public void InitValues()
        {
            Data d1 = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, false);
            
            if (!DataHelper.IsNullOrVoid(d1))
                NiveauExcavation.CopyFrom(d1);
        }

        /// <summary>
        /// Shifts the excavation level by refValue and passes the same shift to
        /// OptionTalusRisberme.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauExcavation.Transpose(refValue);
            OptionTalusRisberme.Transpose(refValue);
        }

        /// <summary>
        /// Only the first phase is checked: it is valid when the soil levels at the wall on both
        /// sides are equal. Later phases always return true.
        /// </summary>
        public bool CheckInitial()
        {
            bool isValid = true;
            if (this.ParentPhase.IndexInOrderedPhaseList == 0)
            {
                Data d1 = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolDroitEcran(CoteApplication, ParentPhase, true, true);
                Data d2 = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolDroitEcran(CoteApplication == EnumCoteParoi.Gauche ? EnumCoteParoi.Droite : EnumCoteParoi.Gauche, ParentPhase, true, true);
                isValid = (d1.Value == d2.Value);
            }
            return isValid;
        }

        /// <summary>
        /// Returns true when no error was added; the soil warning never changes the result.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            Data d1 = DataHelper.CheckDataFormat(NiveauExcavation, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(d1))
            {
                NiveauExcavation.CopyFrom(d1);
                // The level is compared with the previous phase's soil top, so it must lie at or
                // below the ground that existed before this phase, under the project's
                // elevation-or-depth convention.
                Data niveauSol = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase.PreviousPhase, true, true, false);
                if (!DataHelper.IsNullOrVoid(niveauSol))
                {
                    if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(d1, niveauSol, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        AddError(NiveauExcavation, "ExcavationEauPanel.ZhSupNiveauSol");
                }
                else
                    AddError(NiveauExcavation, "ExcavationEauPanel.AucunSolDefini");
                // An unknown wall bottom is reported the same way as a level below the wall
                // bottom.
                Data zBase = ProjectHelper.GetWallBottomAtPhase(ParentPhase);
                if (DataHelper.IsNullOrVoid(zBase) || SoilHelper.Point1EstEnDessousDePoint2(d1, zBase, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    AddError(NiveauExcavation, "ExcavationEauPanel.ZhInfEcran");
            }
            // Each side allows only one Remblaiement or ExcavationEau action per phase, this
            // action excepted.
            if (ActionHelper.ExisteAction(this.ParentPhase, EnumActions.Remblaiement, CoteApplication, exceptAction: this) || ActionHelper.ExisteAction(this.ParentPhase, EnumActions.ExcavationEau, CoteApplication, exceptAction: this))
                AddError(null, "CommonErrors.CoteApplicationNonDisponible");
            // The option is recreated when it is missing, so the checks below can use it.
            if (OptionTalusRisberme == null)
                OptionTalusRisberme = new OptionTalusRisberme();
            OptionTalusRisberme.CheckIntegrity(this);
            if (OptionTalusRisberme.HasError)
                ErrorMessages.AddRange(OptionTalusRisberme.ErrorMessages);
            // The warning is built only for an active option; every other case clears it.
            if (OptionTalusRisberme.IsActif)
            {
                var soilWithProblem = GetSoilWithFrictionAngleProblem();
                if (soilWithProblem.Count > 0)
                {
                    // The text gives β, the option angle, then each listed soil with its φ.
                    SoilWarning = Project.Localizer["ExcavationEauPanel.WarningBank", LocalizedGroup.Erreurs] +
                                  $"\nβ={OptionTalusRisberme.Angle.DisplayValueAndUnit}>" +
                                  string.Join(", ", soilWithProblem
                                                    .Select(n => $"\n - \"{n.Nom}\": φ={n.AngleFrottement.DisplayValueAndUnit}").ToArray()
                                );
                    SoilWarningVisible = true;
                }
                else
                {
                    SoilWarning = string.Empty;
                    SoilWarningVisible = false;
                }
            }
            else
            {
                SoilWarning = string.Empty;
                SoilWarningVisible = false;
            }
            return !HasError;
        }

        /// <summary>
        /// Not serialized; each CheckIntegrity call recomputes it.
        /// </summary>
        [XmlIgnore]
        public bool SoilWarningVisible { get; set; }

        [XmlIgnore]
        public string SoilWarning { get; set; }

        /// <summary>
        /// Returns the soils on this side whose top lies above the option's ZBase, with zero
        /// cohesion and a friction angle below the option angle. For example, with an angle of 35,
        /// a soil above ZBase with φ 30 and c 0 is returned.
        /// </summary>
        private List<Soil> GetSoilWithFrictionAngleProblem()
        {
            return ParentPhase.ParentPhasage.ParentDonneesProjet
                .GetGeometrieSol(
                    CoteApplication,
                    ParentPhase,
                    true,
                    true,
                    forceNiveauHautTalus: true
                )
                .Where(soil => 
                    SoilHelper.Point1EstAuDessusDePoint2(soil.NiveauToitCouche, OptionTalusRisberme.ZBase, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs) 
                    && soil.Cohesion.Value == 0
                    && soil.AngleFrottement.Value < OptionTalusRisberme.Angle.Value
                ).ToList();
        }

        /// <summary>
        /// The header line names the side, followed by the level, then the option's own lines when
        /// it is active.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strlist = new List<string>();
            strlist.Add(String.Format("{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}", GetType().Name)], Project.Localizer[String.Format("KreaPrintSynthPhas.ActionExcavationEau.{0}", this.CoteApplication)]));
            strlist.Add(string.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.NiveauExcavation", GetType().Name)], this.NiveauExcavation.DisplayUnitAndValue));
            if (OptionTalusRisberme.IsActif)
                strlist.AddRange(OptionTalusRisberme.GetStringToPrint());
            return strlist;
        }

        /// <summary>
        /// Parameter 1 equal to INTERIEUR selects the left side, and any other value the right. It
        /// does not call InitValues and expects NiveauExcavation to exist already, as the phase
        /// constructor creates it.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            if (oLine.Parametres(1) == "INTERIEUR")
                CoteApplication = EnumCoteParoi.Gauche;
            else
                CoteApplication = EnumCoteParoi.Droite;
            NiveauExcavation.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
