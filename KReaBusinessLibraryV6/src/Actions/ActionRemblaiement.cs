/*
 * Models one backfill step inside a phase: the fill soil, an optional slope/berm option, water
 * level, surcharge and the side of the wall it is placed on. The phase constructor sets
 * ParentPhase first, then InitInfos builds the default soil and option, then the side is chosen
 * from the backfills already present. Values then come from edits or from keyword lines fed to
 * InitFromDataLineDescriptor, which writes into the SolRemblai that InitInfos created.
 * CheckIntegrity rebuilds ErrorMessages on each call from the option, the soil and the side.
 * SoilWarning, GetStringToPrint and GetStringSubToPrint read that same state to produce display
 * and report text.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// As an ISoilAction it exposes the backfill soil and its design values alongside the usual
    /// KReaAction checking and printing.
    /// </summary>
    public class ActionRemblaiement : KReaAction, ISoilAction
    {
        #region METHODES

        /// <summary>
        /// Only the phase constructor calls this; the parameterless constructor leaves SolRemblai
        /// and OptionTalusRisberme null until something else assigns them.
        /// </summary>
        private void InitInfos()
        {
            TypeAction = EnumActions.Remblaiement;
            // Provisional side only; the phase constructor overwrites it right after this method
            // returns.
            CoteApplication = EnumCoteParoi.Gauche;
            SolRemblai = new DonneesInitiales.Soil();
            SolRemblai.IsInRemblai = true; // Active le champ NiveauToitCouche.
            OptionTalusRisberme = new OptionTalusRisberme();

            int colorIndexToUse; // Indice de la couleur à utiliser dans le tableau de couleurs par défaut (Classe Configuration).
            if (ParentPhase != null)
            {
                // The colour index sits past the soil layer colours: with 4 project layers and 1
                // backfill already in the phasing, 4 + 1 + 2 = 7.
                int numberOfRemblai = ActionHelper.GetAllActionsOfType(ParentPhase.ParentPhasage, EnumActions.Remblaiement).Count;
                int nbCouchesSol = ParentPhase.ParentPhasage.ParentDonneesProjet.CouchesSol.Count;
                colorIndexToUse = nbCouchesSol + numberOfRemblai + 2;
            }
            else
            {
                // Without a phase there is nothing to count, so a random index from 1 to 12
                // inclusive is drawn (the upper bound of Next is exclusive).
                colorIndexToUse = new Random().Next(1, 13);
            }

            // The colour is stored as an OLE integer, which is the form RgbCouleur holds.
            SolRemblai.RgbCouleur = ColorTranslator.ToOle(Configuration.DefaultSoilColor(colorIndexToUse));
            SolRemblai.IsInRemblai = true; // Active le champ NiveauToitCouche.
        }

        /// <summary>
        /// Only the option and the fill soil are shifted by refValue; NiveauNappe and
        /// ValeurSurcharge are not passed to Transpose here.
        /// </summary>
        public override void Transpose(double refValue)
        {
            OptionTalusRisberme.Transpose(refValue);
            SolRemblai.Transpose(refValue);
        }

        /// <summary>
        /// Returns an empty list instead of throwing while no design values have been set.
        /// </summary>
        public List<string> GetStringSubToPrint(bool inline)
        {
            if (DesignValues == null)
            {
                return new List<string>();
            }

            return DesignValues.GetStringToPrint(inline);
        }

        #endregion METHODES

        #region PROPRIETES

        /// <summary>
        /// Not serialized, so DesignValues is null after loading until it is assigned again.
        /// </summary>
        [XmlIgnore]
        public SoilDesignValues DesignValues { get; set; }

        public DonneesInitiales.Soil SolRemblai { get; set; }

        [XmlElement("optionTalusRisberme")]
        public OptionTalusRisberme OptionTalusRisberme { get; set; }

        /// <summary>
        /// Built on every read and never stored. It gives the top soil level on CoteApplication as
        /// of the previous phase, so the fill is measured from the ground left before this phase.
        /// </summary>
        [XmlIgnore]
        public virtual Data NiveauBaseRemblai
        {
            get
            {
                Data niveauBaseRemblai = new Data(DefineKeyWords.zb.ToString(), EnumDataType.DistanceCote, false);

                // Needs ParentPhase and its phasing chain to be set, which only the phase
                // constructor guarantees.
                Data niveauTerrainNatureltsansRemblai = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase.PreviousPhase);

                // When no level exists, a Data named zb with no value assigned is returned rather
                // than null.
                if (!DataHelper.IsNullOrVoid(niveauTerrainNatureltsansRemblai))
                {
                    niveauBaseRemblai.Value = niveauTerrainNatureltsansRemblai.Value;
                }

                return niveauBaseRemblai;
            }
        }

        public Data NiveauNappe { get; set; }

        public Data ValeurSurcharge { get; set; }

        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }

        [XmlIgnore]
        public bool SoilWarningVisible
        {
            get
            {
                // The warning is raised only for a cohesionless fill (cohesion exactly 0) whose
                // friction angle is below the slope angle. For example, c = 0, φ = 30 and β = 35
                // gives true, while the same values with c = 5 give false.
                if (OptionTalusRisberme.IsActif)
                {
                    return SolRemblai.Cohesion.Value == 0.0 && SolRemblai.AngleFrottement.Value < OptionTalusRisberme.Angle.Value;
                }
                else
                {
                    return false;
                }
            }
        }

        [XmlIgnore]
        public string SoilWarning
        {
            get
            {
                if (!SoilWarningVisible)
                {
                    return string.Empty;
                }
                else
                {
                    // Appends both angles with their units after the localized text, giving for
                    // example "β=35 °> φ=30 °".
                    return Project.Localizer["RemblaiementPanel.WarningBank", LocalizedGroup.Erreurs] + " β=" + OptionTalusRisberme.Angle.DisplayValueAndUnit + "> φ=" + SolRemblai.AngleFrottement.DisplayValueAndUnit;
                }
            }
        }

        #endregion PROPRIETES

        #region CONSTRUCTEURS

        public ActionRemblaiement() { }

        public ActionRemblaiement(Phase parentPhase)
        {
            // ParentPhase must be set before InitInfos, because InitInfos counts the phasing's
            // backfills and soil layers to pick the colour.
            ParentPhase = parentPhase;
            InitInfos();

            // The second backfill in a phase goes to the right: if ActionHelper reports a backfill
            // on the left already, this one takes Droite.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.Remblaiement, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }
        }

        #endregion CONSTRUCTEURS

        #region INTERFACE

        /// <summary>
        /// Vérifie les erreurs
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Messages are cleared first so that repeated checks do not pile up old errors.
            ErrorMessages.Clear();
            
            // A missing option is recreated with defaults, so the code below and
            // SoilWarningVisible can read it without a null check.
            if (OptionTalusRisberme == null) OptionTalusRisberme = new OptionTalusRisberme();
            OptionTalusRisberme.CheckIntegrity(this);
            if (OptionTalusRisberme.HasError) ErrorMessages.AddRange(OptionTalusRisberme.ErrorMessages);

            if (SolRemblai != null) CheckSoil();
            // In the first phase of the ordered list the fill behaviour is forced to Drained. This
            // runs after CheckSoil and so overrides whatever behaviour was loaded.
            if (ParentPhase.IndexInOrderedPhaseList == 0 && SolRemblai != null) SolRemblai.Behavior = EnumSoilBehavior.Drained;

            // Passing this lets the helper look for another backfill or water excavation on the
            // same side of the same phase. Either one makes the side unavailable.
            if (ActionHelper.ExisteAction(ParentPhase, EnumActions.Remblaiement, CoteApplication, this) || ActionHelper.ExisteAction(ParentPhase, EnumActions.ExcavationEau, CoteApplication, this))
            {
                //Test de couche identiques.
                AddError(null, "RemblaiementPanel.CoteApplicationNonDisponible");
            }
            return !HasError;
        }

        /// <summary>
        /// Runs only when SolRemblai exists, and adds both the soil's own messages and this panel's
        /// errors to ErrorMessages.
        /// </summary>
        private void CheckSoil()
        {
            Data validatedData;
            if (!SolRemblai.CheckIntegrity(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
            {
                ErrorMessages.AddRange(SolRemblai.ErrorMessages);
                AddError(null, "RemblaiementPanel.ParametresSolIncomplets");
            }

            // The top level is validated first, and its validated copy is used both to update the
            // soil and to compare against the base.
            validatedData = DataHelper.CheckDataFormat(SolRemblai.NiveauToitCouche, ErrorMessages);

            if (string.IsNullOrEmpty(SolRemblai.Nom)) AddError(null, "CommonErrors.ErreurChampObligatoire");
            // The name and the colour are both required. An empty colour gets the same generic
            // required-field error as an empty name.
            if (SolRemblai.Couleur.IsEmpty) AddError(null, "CommonErrors.ErreurChampObligatoire");
            if (!DataHelper.IsNullOrVoid(validatedData))
            {
                SolRemblai.NiveauToitCouche.CopyFrom(validatedData);
                // The fill top must lie strictly above its base, using the project's elevation or
                // depth convention. With elevations, a base of 10 and a top of 9 or 10 raises
                // ZtInfZb.
                if (SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(validatedData, NiveauBaseRemblai, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    AddError(SolRemblai.NiveauToitCouche, "RemblaiementPanel.ZtInfZb");
                }
            }
        }

        /// <summary>
        /// Edition Synthèse phasage et impression
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // The first line joins the localized action type, the localized side and the soil
            // name. The second line gives the top level; both localization keys are built from the
            // runtime type name.
            List<string> stringToReturn = new List<string>
            {
                string.Format("{0} {1} {2}\n", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls], Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication.ToString()), LocalizedGroup.Controls], SolRemblai.Nom),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.NiveauToitCouche", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.NiveauToitCouche.DisplayUnitAndValue),
            };

            // The drained/undrained behaviour is printed only when the project enables ELU checks;
            // that project option is what decides here.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
            {
                stringToReturn.Add(string.Format("\t{0}", SolRemblai.Behavior.LocalizedString()));
            }

            // The remaining soil parameters follow in a fixed order. The trailing newline after
            // the wet unit weight leaves a blank line before the coefficients.
            stringToReturn.AddRange(new List<string>
            {
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.AngleFrottement", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.AngleFrottement.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.Cohesion", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.Cohesion.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.IncrementCohesion", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.IncrementCohesion.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.PoidsVolumiqueDejauge", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.PoidsVolumiqueDejauge.DisplayUnitAndValue),
                string.Format("\t{0} {1}\n", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.PoidsVolumiqueHumide", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.PoidsVolumiqueHumide.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientPousseeActiveHorizontale", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientPousseeActiveHorizontale.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientPousseeAppliqueCohesion", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientPousseeAppliqueCohesion.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientPousseePassiveHorizontale", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientPousseePassiveHorizontale.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientButeeAppliqueCohesion", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientButeeAppliqueCohesion.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientPousseeTerreRepos", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientPousseeTerreRepos.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientDecompression", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientDecompression.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientRecompression", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientRecompression.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientReactionHorizontal", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientReactionHorizontal.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.IncrementCoefficientReactionHorizontalProf", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.IncrementCoefficientReactionHorizontalProf.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.PressionLimite", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.PressionLimite.DisplayUnitAndValue),
                string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Soil.CoefficientPousseeMinimale", GetType().Name.ToString()), LocalizedGroup.Controls], SolRemblai.CoefficientPousseeMinimale.DisplayUnitAndValue),
            });

            // Slope/berm lines are added only while the option is active.
            if (OptionTalusRisberme.IsActif)
            {
                stringToReturn.AddRange(OptionTalusRisberme.GetStringToPrint());
            }

            return stringToReturn;
        }

        /// <summary>
        /// Each keyword line fills one part of the state, so a backfill is built from several
        /// lines. Every branch except REMBLAI writes into SolRemblai, which must already exist.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            switch (oLine.MotCle)
            {
                case nameof(DefineKeyWords.REMBLAI):
                    // Only the exact value INTERIEUR selects the left side; any other value,
                    // including an empty one, selects the right.
                    if (oLine.Parametres(1) == "INTERIEUR")
                    {
                        CoteApplication = EnumCoteParoi.Gauche;
                    }
                    else
                    {
                        CoteApplication = EnumCoteParoi.Droite;
                    }
                    break;

                case nameof(DefineKeyWords.DEFINITION):
                        // Parameters 1 to 5, 7 and 8 are converted to their physical types;
                        // parameter 6 is not read here.
                        SolRemblai.NiveauToitCouche.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
                        SolRemblai.AngleFrottement.Value = oLine.ParametreValueConverted(2, EnumDataType.Angle);
                        SolRemblai.Cohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.Cohesion);
                        SolRemblai.PoidsVolumiqueDejauge.Value = oLine.ParametreValueConverted(4, EnumDataType.PoidsVolumique);
                        SolRemblai.PoidsVolumiqueHumide.Value = oLine.ParametreValueConverted(5, EnumDataType.PoidsVolumique);
                        SolRemblai.CoefficientReactionHorizontal.Value = oLine.ParametreValueConverted(7, EnumDataType.CoefficientReaction);
                        SolRemblai.IncrementCoefficientReactionHorizontalProf.Value = oLine.ParametreValueConverted(8, EnumDataType.IncrementCoefficientReaction);
                    break;

                case nameof(DefineKeyWords.COEFFICIENT):
                        // Parameters 1 to 9 are dimensionless coefficients and are assigned in
                        // order.
                        SolRemblai.CoefficientPousseeActiveHorizontale.Value = oLine.ParametreValueConverted(1, EnumDataType.SansUnite);
                        SolRemblai.CoefficientPousseePassiveHorizontale.Value = oLine.ParametreValueConverted(2, EnumDataType.SansUnite);
                        SolRemblai.CoefficientPousseeAppliqueCohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
                        SolRemblai.CoefficientButeeAppliqueCohesion.Value = oLine.ParametreValueConverted(4, EnumDataType.SansUnite);
                        SolRemblai.CoefficientPousseeTerreRepos.Value = oLine.ParametreValueConverted(5, EnumDataType.SansUnite);
                        SolRemblai.CoefficientDecompression.Value = oLine.ParametreValueConverted(6, EnumDataType.SansUnite);
                        SolRemblai.CoefficientRecompression.Value = oLine.ParametreValueConverted(7, EnumDataType.SansUnite);
                        SolRemblai.ObliquiteContraintePoussee.Value = oLine.ParametreValueConverted(8, EnumDataType.SansUnite);
                        SolRemblai.ObliquiteContrainteButee.Value = oLine.ParametreValueConverted(9, EnumDataType.SansUnite);
                    break;

                case nameof(DefineKeyWords.VARIATION):
                        SolRemblai.IncrementCohesion.Value = oLine.ParametreValueConverted(1, EnumDataType.IncrementCohesion);
                    break;

                case nameof(DefineKeyWords.NOM):
                        SolRemblai.Nom = oLine.ParametresConcat();
                        // An empty name becomes a single space so that the IsNullOrEmpty check in
                        // CheckSoil does not reject it.
                        if (SolRemblai.Nom == "") SolRemblai.Nom = " ";
                    break;
            }
        }

        public override string GetLocalizedActionName()
        {
            // The displayed name comes from the action type enum, not from the soil name.
            return TypeAction.LocalizedString();
        }

        #endregion INTERFACE
    }
}
