/*
 * Keeps, for one phase, a per-soil table of passive-earth-pressure coefficients (coefficients,
 * friction angle, cohesion), plus over-excavation depths, a calculation method and the passive
 * side. The table is rebuilt from the project soils of both wall sides by marking every row as
 * stale, then updating or adding a row for each soil and side, then deleting rows still stale.
 * Values that are already filled in survive a rebuild, and only empty fields are refilled from the
 * soil. After each rebuild the rows are sorted for the action panel. Every read of the table
 * renumbers them from 1.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;
using static KReaBusinessLibraryV6.Actions.ActionCoefficientMEL;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionCoefficientMEL : KReaAction, KReaBusinessLibraryV6.Actions.IAutomaticAction
    {
        /// <summary>
        /// Side given to CoteButee by the phase constructor.
        /// </summary>
        public const EnumCoteParoi CoteParoiDefaultValue = EnumCoteParoi.Gauche;

        /// <summary>
        /// Renvoi les coefficients MEL de tous les sols existants
        /// </summary>
        private List<CoefficientMELSoilData> _coefficientsMelSoilData;
        
        /// <summary>
        /// When true, the passive side is chosen automatically. InverseAction then leaves CoteButee
        /// alone, and the printed summary shows the automatic choice instead of the side.
        /// </summary>
        public bool SelectionAutoCoteButee { get; set; }
        /// <summary>
        /// Indique si l'on affiche les résultats de SSIM dans le résumé graphique.
        /// </summary>
        public bool ShowSSIMResults { get; set; }
        /// <summary>
        /// Read only when SelectionAutoCoteButee is false; InverseAction mirrors it from left to
        /// right and back.
        /// </summary>
        public EnumCoteParoi CoteButee { get; set; }
        public EnumCalculMEL CalculMEL { get; set; }

        public enum EnumCalculMEL
        {
            MethodeF,
            MethodeD
        }
        public EnumMethodeFicheD MethodeFicheD { get; set; }

        public enum EnumMethodeFicheD
        {
            PiedEcran,
            NiveauZcPlusSecurite,
            NiveauPersonnalise
        }

        /// <summary>
        /// Custom base level of the wall, validated and printed only when CalculMEL is MethodeD and
        /// MethodeFicheD is NiveauPersonnalise.
        /// </summary>
        public Data NiveauBaseFiche { get; set; }
        public Data SurExcavationDroite { get; set; }
        public Data SurExcavationGauche { get; set; }
        /// <summary>
        /// When false, GetStringSubToPrint prints one line per soil coefficient; when true it
        /// prints only a blank line.
        /// </summary>
        public bool AutoCorrectionAngleContreButee { get; set; }
        /// <summary>
        /// When true, CheckIntegrity overwrites CalculMEL and MethodeFicheD with MethodeD and
        /// PiedEcran, whatever was set before.
        /// </summary>
        public bool MethodeAutomatique { get; set; }
        public List<CoefficientMELSoilData> CoefficientsMELSoilData
        {
            get
            {
                // Renumbering on every read keeps NumeroSol equal to the 1-based list position,
                // even after Update has sorted or removed rows. For example, three rows get
                // NumeroSol 1, 2 and 3 in their current order.
                NumerotationCoefficients();
                return _coefficientsMelSoilData;
            }
            set => _coefficientsMelSoilData = value;
        }

        /// <summary>
        /// Leaves every property at its default and the backing list null; NumerotationCoefficients
        /// tolerates that null.
        /// </summary>
        public ActionCoefficientMEL()
        {

        }
        public ActionCoefficientMEL(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.CoefficientMEL;
            SelectionAutoCoteButee = true;
            AutoCorrectionAngleContreButee = true;
            MethodeAutomatique = true;
            // Defaults for a new action: automatic side and angle correction, automatic method D
            // at the foot of the wall, zero over-excavation on both sides, and an empty
            // coefficient table that Update fills later.
            CoteButee = CoteParoiDefaultValue;
            CalculMEL = EnumCalculMEL.MethodeD;
            MethodeFicheD = EnumMethodeFicheD.PiedEcran;
            NiveauBaseFiche = new Data("zBase", EnumDataType.DistanceCote, false);
            SurExcavationDroite = new Data("δa,d", 0, EnumDataType.DistanceCote, false);
            SurExcavationGauche = new Data("δa,g", 0, EnumDataType.DistanceCote, false);
            _coefficientsMelSoilData = new List<CoefficientMELSoilData>();
            ShowSSIMResults = false;
        }

        #region transpose & inverse
        /// <summary>
        /// Shifts only the custom base level by refValue. The over-excavation depths and the
        /// coefficient rows are left unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauBaseFiche.Transpose(refValue);
        }

        /// <summary>
        /// Mirrors the action left to right. The two over-excavation values are swapped through
        /// temporaries so that neither is overwritten before it is read.
        /// </summary>
        public override void InverseAction()
        {
            base.InverseAction();
            double tmpDroite = SurExcavationGauche.Value;
            double tmpGauche = SurExcavationDroite.Value;

            SurExcavationDroite.Value = tmpDroite;
            SurExcavationGauche.Value = tmpGauche;
            // A manually chosen passive side must follow the mirror. An automatic choice is
            // recomputed elsewhere, so it is not touched.
            if (!SelectionAutoCoteButee)
            {
                switch (CoteButee)
                {
                    case EnumCoteParoi.Gauche:
                        CoteButee = EnumCoteParoi.Droite;
                        break;
                    case EnumCoteParoi.Droite:
                        CoteButee = EnumCoteParoi.Gauche;
                        break;
                }
            }
        }
        #endregion transpose & inverse

        /// <summary>
        /// Drops every row, including edited values, so the following Update refills all fields
        /// from the project soils.
        /// </summary>
        public void GlobalInit()
        {
            CoefficientsMELSoilData.Clear();

            Update();
        }

        public void Update()
        {
            // Rebuilds the table from the current soils, then sorts it with the project-level
            // comparer used by the action panel.
            List<Tuple<KReaBusinessLibraryV6.DonneesInitiales.Soil, EnumCoteParoi>> newListSoil = GetNewListFromBothside();

            Update(newListSoil);

            CoefficientsMELSoilData.Sort(
                new Comparison<CoefficientMELSoilData>(
                    (a, b) => CoefficientMELSoilData.CompareForActionPanel(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b)));
        }

        /// <summary>
        /// Retourne une collection de tuples de sols (avec le bon niveau d'eau) avec les sols de gauche puis ceux de droite
        /// </summary>
        /// <returns></returns>
        private List<Tuple<Soil, EnumCoteParoi>> GetNewListFromBothside()
        {
            // The trailing flags are passed identically for both sides, so the left and right
            // lists are built with the same filtering.
            var projectDataSoilLeft = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Gauche, ParentPhase, true, true, true);
            var projectDataSoilRight = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Droite, ParentPhase, true, true, true);

            List<Tuple<Soil, EnumCoteParoi>> layerSoiListWithSide =
               projectDataSoilLeft.Select(iSol => new Tuple<Soil, EnumCoteParoi>(iSol, EnumCoteParoi.Gauche)).ToList();
            // Left soils come first, then right soils. A soil present on both sides yields two
            // tuples, one per side.
            layerSoiListWithSide.AddRange(projectDataSoilRight.Select(iSol =>
                  new Tuple<Soil, EnumCoteParoi>(iSol, EnumCoteParoi.Droite)).ToList());
            return layerSoiListWithSide;
        }

        /// <summary>
        /// Mark-and-sweep rebuild: flags are cleared first, each soil and side pair then sets its
        /// row's flag, and RemoveNotUpdatedSoils finally deletes rows no pair touched, such as
        /// those of soils that no longer exist.
        /// </summary>
        private void Update(List<Tuple<KReaBusinessLibraryV6.DonneesInitiales.Soil, EnumCoteParoi>> newList)
        {
            SetUpdatedFromProjectSoils(false);

            foreach (var coupleSolCote in newList)
            {
                var coefList = CoefficientsMELSoilData.Where(sol => sol.SolModifie.Identifiant == coupleSolCote.Item1.Identifiant).ToList();

                // A pair for both sides reuses the first row found for that soil, whatever that
                // row's side.
                if (coupleSolCote.Item2 == EnumCoteParoi.GaucheEtDroite)
                {
                    if (coefList.Count >= 1)
                    {
                        coefList.RemoveRange(1, (coefList.Count - 1));
                        AddOrUpdateCoeffFromSoil(coefList[0], coupleSolCote.Item1, coupleSolCote.Item2);
                    }
                    else
                    {
                        AddOrUpdateCoeffFromSoil(null, coupleSolCote.Item1, coupleSolCote.Item2);
                    }
                }
                else
                {
                    // For a one-sided pair, a row shared by both sides is preferred.
                    // AddOrUpdateCoeffFromSoil then rewrites its side to this one, so a later pair
                    // for the other side of the same soil finds no shared row and looks for its
                    // own.
                    var existCoeffCommunToLesCotes = CoefficientsMELSoilData.FindFirst(n =>
                        n.SolModifie.Identifiant == coupleSolCote.Item1.Identifiant && n.CoteApplication == EnumCoteParoi.GaucheEtDroite);
                    if (existCoeffCommunToLesCotes != null)
                    {
                        AddOrUpdateCoeffFromSoil(existCoeffCommunToLesCotes, coupleSolCote.Item1, coupleSolCote.Item2);
                    }
                    else
                    {
                        var existCoeffExcatementCeteCote = CoefficientsMELSoilData.FindFirst(n =>
                            n.SolModifie.Identifiant == coupleSolCote.Item1.Identifiant && n.CoteApplication == coupleSolCote.Item2);
                        // A null result here makes AddOrUpdateCoeffFromSoil create a new row.
                        AddOrUpdateCoeffFromSoil(existCoeffExcatementCeteCote, coupleSolCote.Item1, coupleSolCote.Item2);
                    }
                }
            }

            RemoveNotUpdatedSoils();
        }

        /// <summary>
        /// A new row copies all six values from the soil and is appended to the table. An existing
        /// row only refills the fields that are void, which keeps values the user entered. Either
        /// way the row is relinked to the soil and side and flagged as updated, which saves it from
        /// RemoveNotUpdatedSoils.
        /// </summary>
        private void AddOrUpdateCoeffFromSoil(CoefficientMELSoilData existingCoeff, Soil projectSoil, EnumCoteParoi coteParoi)
        {
            if (existingCoeff == null)
            {
                existingCoeff = new CoefficientMELSoilData();
                existingCoeff.CoefficientPousseePassiveHorizontale.CopyFrom(projectSoil.CoefficientPousseePassiveHorizontale);
                existingCoeff.CoefficientButeeAppliqueCohesion.CopyFrom(projectSoil.CoefficientButeeAppliqueCohesion);
                existingCoeff.ObliquiteContrainteButee.CopyFrom(projectSoil.ObliquiteContrainteButee);
                existingCoeff.AngleFrottement.CopyFrom(projectSoil.AngleFrottement);
                existingCoeff.Cohesion.CopyFrom(projectSoil.Cohesion);
                existingCoeff.IncrementCohesion.CopyFrom(projectSoil.IncrementCohesion);
                CoefficientsMELSoilData.Add(existingCoeff);
            }
            else
            {
                if (existingCoeff.CoefficientPousseePassiveHorizontale.IsVoid)
                    existingCoeff.CoefficientPousseePassiveHorizontale.CopyFrom(projectSoil.CoefficientPousseePassiveHorizontale);
                if (existingCoeff.CoefficientButeeAppliqueCohesion.IsVoid)
                    existingCoeff.CoefficientButeeAppliqueCohesion.CopyFrom(projectSoil.CoefficientButeeAppliqueCohesion);
                if (existingCoeff.ObliquiteContrainteButee.IsVoid)
                    existingCoeff.ObliquiteContrainteButee.CopyFrom(projectSoil.ObliquiteContrainteButee);
                if (existingCoeff.AngleFrottement.IsVoid)
                    existingCoeff.AngleFrottement.CopyFrom(projectSoil.AngleFrottement);
                if (existingCoeff.Cohesion.IsVoid)
                    existingCoeff.Cohesion.CopyFrom(projectSoil.Cohesion);
                if (existingCoeff.IncrementCohesion.IsVoid)
                    existingCoeff.IncrementCohesion.CopyFrom(projectSoil.IncrementCohesion);
            }
            existingCoeff.SolModifie = projectSoil;
            existingCoeff.CoteApplication = coteParoi;
            existingCoeff.IsUpdatedFromProjectSoils = true;
        }

        /// <summary>
        /// Renumérote les coefficients cohérent avec le tableau de sol associé
        /// </summary>
        private void NumerotationCoefficients()
        {
            // The null check covers an instance built by the parameterless constructor, where the
            // list has not been created.
            if (_coefficientsMelSoilData != null)
            {
                int i = 1;
                foreach (var coef in _coefficientsMelSoilData)
                {
                    coef.NumeroSol = i;
                    i++;
                }
            }
        }

        public override bool CheckIntegrity()
        {

            ErrorMessages.Clear();
            // Missing values are recreated with the constructor defaults before they are checked,
            // so the rest of the method can dereference them.
            if (NiveauBaseFiche == null)
                NiveauBaseFiche = new Data("zBase", EnumDataType.DistanceCote, false);
            if (SurExcavationDroite == null)
                SurExcavationDroite = new Data("δa,d", 0, EnumDataType.DistanceCote, false);
            if (SurExcavationGauche == null)
                SurExcavationGauche = new Data("δa,g", 0, EnumDataType.DistanceCote, false);

            // CheckDataFormat adds any format problem to ErrorMessages. A usable result is copied
            // back into the property, and a negative depth adds an error.
            Data surExcavationGauche = DataHelper.CheckDataFormat(SurExcavationGauche, ErrorMessages);
            Data surExcavationDroite = DataHelper.CheckDataFormat(SurExcavationDroite, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(surExcavationGauche))
            {
                SurExcavationGauche.CopyFrom(surExcavationGauche);
                if (surExcavationGauche.Value < 0)
                {
                    AddError(SurExcavationGauche, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            if (!DataHelper.IsNullOrVoid(surExcavationDroite))
            {
                SurExcavationDroite.CopyFrom(surExcavationDroite);
                if (surExcavationDroite.Value < 0)
                {
                    AddError(SurExcavationDroite, "AssistantCoefReactionForm.DataSuperieurZero");
                }
            }

            // This normalisation happens before validation, so an automatic action never validates
            // a custom base level.
            if (MethodeAutomatique)
            {
                CalculMEL = EnumCalculMEL.MethodeD;
                MethodeFicheD = EnumMethodeFicheD.PiedEcran;
            }

            // Each row validates itself, and its messages are merged into this action's list so
            // that HasError reflects them.
            foreach (CoefficientMELSoilData coefSol in CoefficientsMELSoilData)
            {
                coefSol.CheckIntegrity();
                ErrorMessages.AddRange(coefSol.ErrorMessages);
            }

            if (CalculMEL == EnumCalculMEL.MethodeD && MethodeFicheD == EnumMethodeFicheD.NiveauPersonnalise)
            {
                Data nivBaseFiche = DataHelper.CheckDataFormat(NiveauBaseFiche, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(nivBaseFiche))
                {
                    NiveauBaseFiche.CopyFrom(nivBaseFiche);
                    // The custom level must lie on the wall at this phase's index; otherwise an
                    // off-screen error is added.
                    if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(nivBaseFiche, ParentPhase.IndexInOrderedPhaseList, false, false))
                    {
                        AddError(NiveauBaseFiche, "CommonErrors.HorsEcran");
                    }
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Builds the printed summary with localisation keys made from the runtime type name, such
        /// as KreaPrintSynthPhas.ActionCoefficientMEL.SurExcavation. Method, base level, side,
        /// angle correction and the SSIM flag follow in that order.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> baseOneLinePerOption = new List<string>();
            baseOneLinePerOption.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString())]);

            baseOneLinePerOption.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.SurExcavation", GetType().Name.ToString())]);
            baseOneLinePerOption.Add(string.Format("\t{0} {1}\t{2} {3}",
                Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.SurExcavationGauche", GetType().Name.ToString())],
                SurExcavationGauche.DisplayUnitAndValue,
                Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.SurExcavationDroite", GetType().Name.ToString())],
                SurExcavationDroite.DisplayUnitAndValue));

            if (MethodeAutomatique)
                baseOneLinePerOption.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.MethodeAutomatique", GetType().Name.ToString())]);
            else
            {
                baseOneLinePerOption.Add(string.Format(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Methode", GetType().Name.ToString())],
                    CalculMEL.LocalizedString()));
                if (CalculMEL == EnumCalculMEL.MethodeD)
                {
                    baseOneLinePerOption.Add(string.Format(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.BaseFiche", GetType().Name.ToString())], MethodeFicheD.LocalizedString()));
                    if (MethodeFicheD == EnumMethodeFicheD.NiveauPersonnalise)
                        baseOneLinePerOption.Add(string.Format("\t{0} {1}",
                            Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauBaseFiche", GetType().Name.ToString())],
                            NiveauBaseFiche.DisplayUnitAndValue));
                }
            }

            if (SelectionAutoCoteButee)
                baseOneLinePerOption.Add(string.Format("{0}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.SelectionAutoCoteButee", GetType().Name.ToString())]));
            else
                baseOneLinePerOption.Add(string.Format("{0}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.SelectionCoteButee." + CoteButee, GetType().Name.ToString())]));

            if (AutoCorrectionAngleContreButee)
                baseOneLinePerOption.Add(string.Format("{0}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CorrectionAuto", GetType().Name.ToString())]));
            else
                baseOneLinePerOption.Add(string.Format("{0}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CorrectionManuelle", GetType().Name.ToString())]));

            // The boolean prints as True or False and is looked up under KreaPrintDataGen.
            baseOneLinePerOption.Add(string.Format("{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ShowSSIMResults", GetType().Name.ToString())],
                Project.Localizer[$"KreaPrintDataGen.{this.ShowSSIMResults.ToString()}"]));

            return baseOneLinePerOption;
        }

        /// <summary>
        /// Prints one tab-indented line per row, with the row's fields joined by tabs, and only
        /// when the angle correction is manual. A line break closes the last line.
        /// </summary>
        public List<string> GetStringSubToPrint(bool inline)
        {
            List<string> resultList = new List<string>();
            if (!AutoCorrectionAngleContreButee)
            {
                foreach (CoefficientMELSoilData coefMEL in _coefficientsMelSoilData)
                {
                    string ligne = string.Empty;
                    ligne = coefMEL.GetStringToPrint(inline).Aggregate((s0, s1) => s0 + '\t' + s1);

                    resultList.Add(string.Format("\t{0}", ligne));
                }

                if (resultList.Count > 0)
                    resultList[resultList.Count - 1] = resultList[resultList.Count - 1] + "\r\n";
            }
            else
            {
                resultList.Add("\r\n");
            }

            return resultList;
        }

        /// <summary>
        /// Applies one imported line to a row. Parameter 1 must match this phase's index, parameter
        /// 2 is the 1-based row number, and parameters 3, 5 and 7 give the obliquity, the
        /// horizontal passive coefficient and the cohesion coefficient.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // si la liste des coefficients est vide, on la crée d'abord car elle dépend des sols
            if (_coefficientsMelSoilData.Count == 0)
            {
                GlobalInit();
            }

            if (oLine.ParametreValueConverted(1, EnumDataType.Entier) == ParentPhase.IndexInOrderedPhaseList)
            {

                // The count of backfill actions at this phase drives an index rotation. The last
                // nbRemb imported rows move to the front of the list, and the others move down by
                // nbRemb.
                int nbRemb = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.Remblaiement, ParentPhase, false).Count();


                int coeffIndex = Convert.ToInt32(oLine.ParametreValueConverted(2, EnumDataType.Entier)) - 1;
                if (coeffIndex < _coefficientsMelSoilData.Count)
                {
                    if (nbRemb > 0)
                    {
                        // Example with 5 rows and 2 backfills: imported indices 0, 1 and 2 map to
                        // 2, 3 and 4, while 3 and 4 map to 0 and 1.
                        if (coeffIndex < _coefficientsMelSoilData.Count - nbRemb)
                        {
                            coeffIndex = nbRemb + coeffIndex;
                        }
                        else
                        {
                            coeffIndex = coeffIndex - (_coefficientsMelSoilData.Count - nbRemb);
                        }
                    }

                    _coefficientsMelSoilData[coeffIndex].ObliquiteContrainteButee.Value =
                        oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
                    _coefficientsMelSoilData[coeffIndex].CoefficientPousseePassiveHorizontale.Value = oLine.ParametreValueConverted(5, EnumDataType.SansUnite);
                    _coefficientsMelSoilData[coeffIndex].CoefficientButeeAppliqueCohesion.Value = oLine.ParametreValueConverted(7, EnumDataType.SansUnite);
                }
            }
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Met à jour l'attribut [IsUpdatedFromProjectSoils] des sols liés aux coefficients du tableau
        /// </summary>
        /// <param name="isUpdated"></param>
        private void SetUpdatedFromProjectSoils(bool isUpdated)
        {
            // Used only by Update to reset the marks before soils are matched.
            foreach (var coefMel in CoefficientsMELSoilData)
            {
                coefMel.IsUpdatedFromProjectSoils = isUpdated;
            }
        }


        /// <summary>
        /// Supprime les coefficients des sols liés qui n'ont pas été modifiés
        /// </summary>
        private void RemoveNotUpdatedSoils()
        {
            // Iterates backwards so that removing a row does not shift the rows still to be
            // visited.
            for (int i = CoefficientsMELSoilData.Count - 1; i >= 0; i--)
            {
                if (!CoefficientsMELSoilData[i].IsUpdatedFromProjectSoils)
                {
                    CoefficientsMELSoilData.Remove(CoefficientsMELSoilData[i]);
                }
            }
        }
    }
}
