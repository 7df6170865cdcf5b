/*
 * Represents a phase action that modifies a 3D screen between a lower and an upper level, and
 * carries a temperature, a surface weight and a stiffness multiplier. The constructor that takes a
 * phase picks the wall side, and InitValues then fills the five Data values. CheckIntegrity checks
 * the levels against the wall top of the 3D structure and the wall bottom at the parent phase, and
 * writes accepted values back. GetStringToPrint renders the summary lines and Transpose shifts the
 * two levels. CheckIntegrity walks up from ParentPhase to the project, so that chain must be set
 * first.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Each serialized property has an integer MessagePack key, and changing 403 to 408 would stop
    /// existing serialized data from reading back into these properties.
    /// </summary>
    [MessagePackObject]
    public class ActionModificationEcran3D : KReaAction, IChoiceScreen
    {
        [Key(403)] public Data NiveauSuperieur { get; set; }
        [Key(404)] public Data NiveauInferieur { get; set; }
        [Key(405)] public Data Temperature { get; set; }
        [Key(406)] public Data PoidsSurfacique { get; set; }
        [Key(407)] public Data FacteurMultiplicateurRaideur { get; set; }

        /// <summary>
        /// Screen number serialized under key 408; no method of this class reads it.
        /// </summary>
        [Key(408)] public int NumeroEcran { get; set; }

        /// <summary>
        /// This parameterless constructor sets the type and the values but not ParentPhase, so a
        /// phase must be assigned before CheckIntegrity runs.
        /// </summary>
        public ActionModificationEcran3D()
        {
            TypeAction = EnumActions.ActionModificationEcran3D;
            InitValues();
        }

        public ActionModificationEcran3D(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.ActionModificationEcran3D;
            // If the phase already holds a left-side action of this type, the new one goes on the
            // right; otherwise it goes on the left. For example, the first one added to a phase is
            // Gauche and the second is Droite.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.ActionModificationEcran3D, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }

            InitValues();
        }

        /// <summary>
        /// Passes each current property to GetInitializedData with its symbol (z1, z2, T, w, k);
        /// the last three also get a data type. Both constructors call this after TypeAction is
        /// set.
        /// </summary>
        public void InitValues()
        {
            NiveauInferieur = DataHelper.GetInitializedData(NiveauInferieur, "z1");
            NiveauSuperieur = DataHelper.GetInitializedData(NiveauSuperieur, "z2");
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            PoidsSurfacique = DataHelper.GetInitializedData(PoidsSurfacique, "w", EnumDataType.Pression);
            FacteurMultiplicateurRaideur = DataHelper.GetInitializedData(FacteurMultiplicateurRaideur, "k", EnumDataType.SansUniteNonFormate);
        }

        public override bool CheckIntegrity()
        {
            // Cleared first so that the errors listed afterwards come only from this run.
            ErrorMessages.Clear();

            // CheckDataFormat returns a local checked copy. The property is overwritten through
            // CopyFrom only once every level check passes, so a rejected entry keeps its stored
            // value.
            Data oLocalNiveauInf = DataHelper.CheckDataFormat(NiveauInferieur, ErrorMessages);
            Data oLocalNiveauSup = DataHelper.CheckDataFormat(NiveauSuperieur, ErrorMessages);

            // The wall top comes from the project's 3D structure, while the wall bottom depends on
            // the phase, so the accepted band for a level can differ from one phase to the next.
            var localCoteTete = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete;
            var coteAtPhase = ProjectHelper.GetWallBottomAtPhase(ParentPhase);

            // With no wall top, the error is AucunSolDefini. ZaHorsEcran is raised for a level
            // above the top, a level below the wall bottom at this phase, or any level when that
            // bottom is missing. A level equal to the top or the bottom is accepted: in elevations
            // with top 0 and bottom -10, -10 passes while -12 and 1 fail.
            // TypeProjetCotesProfondeurs is passed so that above and below follow the project's
            // level convention.
            if (!DataHelper.IsNullOrVoid(oLocalNiveauInf))
            {
                if (!DataHelper.IsNullOrVoid(localCoteTete))
                {
                    if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(oLocalNiveauInf, localCoteTete,
                            ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions
                                .TypeProjetCotesProfondeurs))
                        AddError(NiveauInferieur, "LiernePanel.ZaHorsEcran");
                    else
                    {
                        //La cote de l'action ne doit pas être en dessous de la cote du bas du mur
                        if (DataHelper.IsNullOrVoid(coteAtPhase) || SoilHelper.Point1EstEnDessousDePoint2(oLocalNiveauInf, coteAtPhase,
                                ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions
                                    .TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauInferieur, "LiernePanel.ZaHorsEcran");    
                        }
                        else
                        {
                            NiveauInferieur.CopyFrom(oLocalNiveauInf);
                        }
                    }
                }
                else
                    AddError(NiveauInferieur, "ExcavationEauPanel.AucunSolDefini");
            }

            // The upper level goes through the same checks, run on its own value.
            if (!DataHelper.IsNullOrVoid(oLocalNiveauSup))
            {
                if (!DataHelper.IsNullOrVoid(localCoteTete))
                {
                    if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(oLocalNiveauSup, localCoteTete,
                            ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions
                                .TypeProjetCotesProfondeurs))
                        AddError(NiveauSuperieur, "LiernePanel.ZaHorsEcran");
                    else
                    {
                        
                        //La cote de l'action ne doit pas être en dessous de la cote du bas du mur
                        if (DataHelper.IsNullOrVoid(coteAtPhase) || SoilHelper.Point1EstEnDessousDePoint2(oLocalNiveauSup, coteAtPhase,
                                ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions
                                    .TypeProjetCotesProfondeurs))
                        {
                            AddError(NiveauSuperieur, "LiernePanel.ZaHorsEcran");    
                        }
                        else
                        {
                            NiveauSuperieur.CopyFrom(oLocalNiveauSup);
                        }
                    }
                }
                else
                    AddError(NiveauSuperieur, "ExcavationEauPanel.AucunSolDefini");
            }
            // Temperature, surface weight and stiffness factor get only the format check. Each is
            // copied back when that check returns a value, and an empty result leaves the property
            // unchanged.
            var oTemperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(oTemperature))
                Temperature.CopyFrom(oTemperature);

            var oPoidsSurfacique = DataHelper.CheckDataFormat(PoidsSurfacique, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(oPoidsSurfacique))
                PoidsSurfacique.CopyFrom(oPoidsSurfacique);

            var oFacteurMultiplicateurRaideur = DataHelper.CheckDataFormat(FacteurMultiplicateurRaideur, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(oFacteurMultiplicateurRaideur))
                FacteurMultiplicateurRaideur.CopyFrom(oFacteurMultiplicateurRaideur);
            // This runs after the copy above. Unless the active project has UseThermalEffects3D on
            // and is of type Ecran3D, any entered temperature becomes 20.0. A null active project
            // or null options count as off.
            if (!((Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D ?? false) &&
                  Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D))
                Temperature.Value = 20.0;
            return !HasError;
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Les actions 3D ne sont pas créées depuis une ligne de données : rien à lire.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <summary>
        /// Heading with the localized type name and NumeroAction, then the localized side. After
        /// that comes one tab-indented line per non-empty value, in the order upper level, lower
        /// level, surface weight, stiffness factor. Temperature is never printed.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strings = new List<string>();

            strings.Add(
                $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}"]} n°{NumeroAction}");
            strings.Add(
                $"\t{Project.Localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}"]}");

            if (!DataHelper.IsNullOrVoid(NiveauSuperieur))
                strings.Add(
                    $"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.NiveauSuperieur"]}: {NiveauSuperieur.DisplayValueAndUnit}");
            if (!DataHelper.IsNullOrVoid(NiveauInferieur))
                strings.Add(
                    $"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.NiveauInferieur"]}: {NiveauInferieur.DisplayValueAndUnit}");
            if (!DataHelper.IsNullOrVoid(PoidsSurfacique))
                strings.Add(
                    $"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.PoidsSurfacique"]}: {PoidsSurfacique.DisplayValueAndUnit}");
            if (!DataHelper.IsNullOrVoid(FacteurMultiplicateurRaideur))
                strings.Add(
                    $"\t{Project.Localizer["KreaPrintSynthPhas.ActionModificationEcran3D.FacteurMultiplicateurRaideur"]}: {FacteurMultiplicateurRaideur.DisplayValueAndUnit}");

            return strings;
        }

        /// <summary>
        /// Only the two levels are passed to Transpose with refValue; temperature, surface weight
        /// and stiffness factor are left as they are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauInferieur.Transpose(refValue);
            NiveauSuperieur.Transpose(refValue);
        }
    }
}
