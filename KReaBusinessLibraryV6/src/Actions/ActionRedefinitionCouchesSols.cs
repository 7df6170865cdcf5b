/*
 * Describes one phase action that replaces the parameters of an existing soil layer on one or both
 * sides of the wall. The target layer is stored as a Guid and resolved lazily against the phase's
 * active soils. The replacement is a separate Soil, which is loaded from a COUCHE data line and
 * then an optional COEFF line. Every read of SolApresModifications re-syncs its colour, top level
 * and number from the target. CheckIntegrity drops a target that is no longer active and forces
 * several of the original layer's parameters onto the replacement. It then validates the
 * replacement and adds that soil's errors to this action. The level helpers locate the layer's top
 * and base in the soil geometry of the phase.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionRedefinitionCouchesSols : KReaAction, ISoilAction
    {
        /// <summary>
        /// The edited copy of the layer that is shown, printed and validated. Its identity-like
        /// fields are overwritten from the target on every read of SolApresModifications.
        /// </summary>
        private Soil _solApresModif;
        /// <summary>
        /// The only persistent link to the target layer. Guid.Empty means no target, and then
        /// SolAModifier returns null.
        /// </summary>
        private Guid _guidSolAModifier = Guid.Empty;
        /// <summary>
        /// A cache of the last soil resolved for the Guid. CheckIntegrity also reads it directly to
        /// restore the name and colour.
        /// </summary>
        private Soil _solAModifie;

        [XmlIgnore]
        public SoilDesignValues DesignValues { get; set; }

        /// <summary>
        /// Returns null when no Guid is set or there is no parent phase. Otherwise it returns the
        /// cached soil if its identifier matches. If not, it scans the active soils for
        /// CoteApplication at this phase, including initial soils, and caches the first soil whose
        /// identifier matches.
        /// </summary>
        public Soil SolAModifier
        {
            get
            {
                if (_guidSolAModifier != Guid.Empty && ParentPhase != null)
                {
                    if (_solAModifie != null && _solAModifie.Identifiant == _guidSolAModifier)
                    {
                        return _solAModifie;
                    }
                    List<Soil> listeSolsActifs = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSolsActifs(CoteApplication, ParentPhase, inclureSolsInitiaux: true);
                    foreach (Soil item in listeSolsActifs)
                    {
                        if (item.Identifiant == _guidSolAModifier)
                        {
                            _solAModifie = item;
                            break;
                        }
                    }
                    return _solAModifie;
                }
                return null;
            }
            // Stores only the identifier. The cache is not cleared, but the getter ignores a
            // cached soil whose identifier differs. Assigning null resets the target to none.
            set
            {
                _guidSolAModifier = value?.Identifiant ?? Guid.Empty;
            }
        }

        /// <summary>
        /// While a target exists, each read copies the target's colour, top level and number onto
        /// the edited soil and marks it modified. Those fields therefore cannot diverge from the
        /// layer being redefined, whatever was assigned.
        /// </summary>
        public Soil SolApresModifications
        {
            get
            {
                if (SolAModifier != null)
                {
                    _solApresModif.Couleur = SolAModifier.Couleur;
                    _solApresModif.NiveauToitCouche.Value = SolAModifier.NiveauToitCouche.Value;
                    _solApresModif.Numero = SolAModifier.Numero;
                    _solApresModif.IsModified = true;
                }
                return _solApresModif;
            }
            set
            {
                _solApresModif = value;
            }
        }

        public ActionRedefinitionCouchesSols()
        {
        }

        public ActionRedefinitionCouchesSols(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.RedefinitionCouchesSols;
            CoteApplication = EnumCoteParoi.Gauche;
            SolAModifier = null;
            SolApresModifications = null;
        }

        /// <summary>
        /// Does nothing. The only level involved is the target's top level, which is re-read from
        /// SolAModifier.
        /// </summary>
        public override void Transpose(double refValue)
        {
        }

        /// <summary>
        /// The target is cleared when it is not among the active soils of its side at this phase;
        /// that list here also includes fills. A missing target yields a single required-field
        /// error with no associated Data. Validation of the edited soil runs only when there is a
        /// target.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            if (SolAModifier != null)
            {
                List<Soil> listeSolsActifs = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSolsActifs(CoteApplication, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true);
                if (!Soil.IsSolInListSols(SolAModifier, listeSolsActifs))
                {
                    SolAModifier = null;
                }
            }
            if (SolAModifier == null)
            {
                AddError(null, "CommonErrors.ErreurChampObligatoire");
            }
            else if (SolApresModifications != null)
            {
                // The fixed parameters are copied in before the soil validates itself, so its
                // check sees the target's unit weights and coefficients. Afterwards the name and
                // colour are forced back to the target's values.
                SetInmutableValues();
                SolApresModifications.CheckIntegrity(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                _solApresModif.Nom = _solAModifie.Nom;
                _solApresModif.Couleur = _solAModifie.Couleur;
                ErrorMessages.AddRange(_solApresModif.ErrorMessages);
            }
            return !HasError;
        }

        /// <summary>
        /// Unit weights and the at-rest coefficient are always taken from the target layer.
        /// Recompression, decompression and the cohesion increment are taken from the target only
        /// when ParamAvances is off. With it on, the edited values are kept.
        /// </summary>
        private void SetInmutableValues()
        {
            if (SolAModifier != null)
            {
                _solApresModif.PoidsVolumiqueDejauge.Value = SolAModifier.PoidsVolumiqueDejauge.Value;
                _solApresModif.PoidsVolumiqueHumide.Value = SolAModifier.PoidsVolumiqueHumide.Value;
                _solApresModif.CoefficientPousseeTerreRepos.Value = SolAModifier.CoefficientPousseeTerreRepos.Value;
                if (!_solApresModif.ParamAvances)
                {
                    _solApresModif.CoefficientRecompression.Value = SolAModifier.CoefficientRecompression.Value;
                    _solApresModif.CoefficientDecompression.Value = SolAModifier.CoefficientDecompression.Value;
                    _solApresModif.IncrementCohesion.Value = SolAModifier.IncrementCohesion.Value;
                }
            }
        }

        /// <summary>
        /// Returns a copy of the target's top level as it appears in the soil geometry of the given
        /// side at this phase. If the layer is not found there, or there is no phase, it falls back
        /// to the target's own level. A target must be set.
        /// </summary>
        public Data GetNiveauSolModifie(EnumCoteParoi coteApplication)
        {
            if (ParentPhase != null)
            {
                List<Soil> geometrieSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetGeometrieSol(coteApplication, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true);
                foreach (Soil item in geometrieSol)
                {
                    if (item.Identifiant == SolAModifier.Identifiant)
                    {
                        return new Data(item.NiveauToitCouche);
                    }
                }
            }
            return new Data(SolAModifier.NiveauToitCouche);
        }

        /// <summary>
        /// The base of the layer is taken as the top level of the next entry in the geometry list.
        /// The loop stops before the last entry, so the last layer, or one not found, falls back to
        /// the wall bottom at this phase. For example, with layers A, B and C at tops 0, -5 and
        /// -12, a target of B gives -12, and a target of C gives the wall bottom.
        /// </summary>
        public Data GetNiveauBaseSolModifie(EnumCoteParoi coteApplication)
        {
            if (ParentPhase != null)
            {
                List<Soil> geometrieSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetGeometrieSol(coteApplication, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true);
                for (int i = 0; i < geometrieSol.Count - 1; i++)
                {
                    if (geometrieSol[i].Identifiant == SolAModifier.Identifiant)
                    {
                        return new Data(geometrieSol[i + 1].NiveauToitCouche);
                    }
                }
            }
            return new Data((ParentPhase != null) ? ProjectHelper.GetWallBottomAtPhase(ParentPhase) : null);
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> list = new List<string>();
            list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} {SolApresModifications.Nom}");
            list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]}\n");
            // The behaviour line is printed only when the project has ELU checks enabled.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
            {
                list.Add($"\t{SolApresModifications.Behavior.LocalizedString()}");
            }
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.AngleFrottement", LocalizedGroup.Controls]} {SolApresModifications.AngleFrottement.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.Cohesion", LocalizedGroup.Controls]} {SolApresModifications.Cohesion.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.ObliquiteContraintePoussee", LocalizedGroup.Controls]} {SolApresModifications.ObliquiteContraintePoussee.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.ObliquiteContrainteButee", LocalizedGroup.Controls]} {SolApresModifications.ObliquiteContrainteButee.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientPousseeTerreRepos", LocalizedGroup.Controls]} {SolApresModifications.CoefficientPousseeTerreRepos.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientPousseeActiveHorizontale", LocalizedGroup.Controls]} {SolApresModifications.CoefficientPousseeActiveHorizontale.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientPousseeMinimale", LocalizedGroup.Controls]} {SolApresModifications.CoefficientPousseeMinimale.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientPousseePassiveHorizontale", LocalizedGroup.Controls]} {SolApresModifications.CoefficientPousseePassiveHorizontale.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientDecompression", LocalizedGroup.Controls]} {SolApresModifications.CoefficientDecompression.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientRecompression", LocalizedGroup.Controls]} {SolApresModifications.CoefficientRecompression.DisplayUnitAndValue}\n");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientPousseeAppliqueCohesion", LocalizedGroup.Controls]} {SolApresModifications.CoefficientPousseeAppliqueCohesion.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientButeeAppliqueCohesion", LocalizedGroup.Controls]} {SolApresModifications.CoefficientButeeAppliqueCohesion.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.PressionLimite", LocalizedGroup.Controls]} {SolApresModifications.PressionLimite.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.CoefficientReactionHorizontal", LocalizedGroup.Controls]} {SolApresModifications.CoefficientReactionHorizontal.DisplayUnitAndValue}");
            list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.Soil.IncrementCoefficientReactionHorizontalProf", LocalizedGroup.Controls]} {SolApresModifications.IncrementCoefficientReactionHorizontalProf.DisplayUnitAndValue}");
            return list;
        }

        /// <summary>
        /// Returns an empty list when no design values are attached.
        /// </summary>
        public List<string> GetStringSubToPrint(bool inline)
        {
            if (DesignValues == null)
            {
                return new List<string>();
            }
            return DesignValues.GetStringToPrint(inline);
        }

        /// <summary>
        /// A COUCHE line defines the layer and creates a new edited soil. A COEFF line then fills
        /// in coefficients of that soil, so a COEFF line without a preceding COUCHE line has no
        /// soil to write to.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            switch (oLine.MotCle)
            {
                case "COUCHE":
                    {
                        // An optional side keyword shifts every later parameter by one. For
                        // example, "COUCHE EXTERIEUR" selects the right side and puts the level at
                        // parameter 2, the friction angle at 3 and the cohesion at 4. Without a
                        // keyword the level is parameter 1 and both sides apply.
                        int indexNiveau = 1;
                        if (oLine.Parametres(1) == "INTERIEUR")
                        {
                            CoteApplication = EnumCoteParoi.Gauche;
                            indexNiveau++;
                        }
                        else if (oLine.Parametres(1) == "EXTERIEUR")
                        {
                            CoteApplication = EnumCoteParoi.Droite;
                            indexNiveau++;
                        }
                        else
                        {
                            CoteApplication = EnumCoteParoi.GaucheEtDroite;
                        }
                        double niveauToit = oLine.ParametreValueConverted(indexNiveau, EnumDataType.DistanceCote);
                        SolApresModifications = new Soil();
                        List<Soil> geometrieSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetGeometrieSol(CoteApplication, ParentPhase, inclureSolsInitiaux: true, inclureRemblais: true);
                        // The target is the first geometry layer whose top level equals the parsed
                        // level exactly, compared as doubles. On a match the edited soil copies
                        // all of its properties and its identifier. With no match the edited soil
                        // keeps only the values from this line.
                        foreach (Soil item in geometrieSol)
                        {
                            if (item.NiveauToitCouche.Value == niveauToit)
                            {
                                SolAModifier = item;
                                SolApresModifications.CopyFrom(SolAModifier);
                                SolApresModifications.Identifiant = SolAModifier.Identifiant;
                                break;
                            }
                        }
                        SolApresModifications.IsModified = true;
                        SolApresModifications.NiveauToitCouche.Value = niveauToit;
                        SolApresModifications.AngleFrottement.Value = oLine.ParametreValueConverted(indexNiveau + 1, EnumDataType.Angle);
                        SolApresModifications.Cohesion.Value = oLine.ParametreValueConverted(indexNiveau + 2, EnumDataType.Cohesion);
                        SolApresModifications.CoefficientReactionHorizontal.Value = oLine.ParametreValueConverted(indexNiveau + 3, EnumDataType.CoefficientReaction);
                        SolApresModifications.IncrementCoefficientReactionHorizontalProf.Value = oLine.ParametreValueConverted(indexNiveau + 4, EnumDataType.IncrementCoefficientReaction);
                        // The positions are swapped on purpose: indexNiveau+5 holds the active
                        // obliquity and indexNiveau+6 the passive one.
                        SolApresModifications.ObliquiteContrainteButee.Value = oLine.ParametreValueConverted(indexNiveau + 6, EnumDataType.SansUnite);
                        SolApresModifications.ObliquiteContraintePoussee.Value = oLine.ParametreValueConverted(indexNiveau + 5, EnumDataType.SansUnite);
                        break;
                    }
                // Parameters 1 to 7 set, in order, the horizontal active and passive coefficients,
                // the coefficients applied to cohesion for active pressure and passive resistance,
                // the at-rest coefficient, then decompression and recompression.
                case "COEFF":
                    SolApresModifications.CoefficientPousseeActiveHorizontale.Value = oLine.ParametreValueConverted(1, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientPousseePassiveHorizontale.Value = oLine.ParametreValueConverted(2, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientPousseeAppliqueCohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientButeeAppliqueCohesion.Value = oLine.ParametreValueConverted(4, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientPousseeTerreRepos.Value = oLine.ParametreValueConverted(5, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientDecompression.Value = oLine.ParametreValueConverted(6, EnumDataType.SansUnite);
                    SolApresModifications.CoefficientRecompression.Value = oLine.ParametreValueConverted(7, EnumDataType.SansUnite);
                    break;
            }
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
