/*
 * Models a 3D slab step within a phase: it holds the slab's level, material data, edge condition
 * and openings, exposes them to 3D plate code as plain numbers through IPlateAction, checks and
 * commits user input, and builds localized summary lines. The phase constructor sets defaults and
 * InitDataMembers creates every Data member. CheckIntegrity has to run before the values are
 * relied on. It clears ErrorMessages, copies formatted input into the properties, checks the level
 * against the screens and the braces, and applies the thermal defaults. For deactivate or modify
 * steps it takes most values from ActionOriginelle and calls CheckActionModifiee to confirm the
 * target is still selectable, and GetStringToPrint then prints a different set of fields for each
 * activation type.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action de dalle pour les projets 3D
    /// </summary>
    public class ActionDalle3D : ActionDesactivable, KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction
    {
        #region IPlateAction members

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.Z
        {
            get
            {
                // The parameterless constructor leaves every Data property null, so each numeric
                // getter in this region falls back to 0 rather than throwing when read before
                // InitDataMembers has run.
                return NiveauBaseDalle?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.ModuleYoung
        {
            get
            {
                return ModuleYoung?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.CoefficientPoisson
        {
            get
            {
                return CoefficientPoisson?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.Epaisseur
        {
            get
            {
                return Epaisseur?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.Temperature
        {
            get
            {
                return Temperature?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        double KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.PoidsSurfacique
        {
            get
            {
                return PoidsSurfacique?.Value ?? 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        EnumActiverDesactiver KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.TypeActivation
        {
            get { return TypeActivation; }
        }

        [System.Xml.Serialization.XmlIgnore]
        EnumConditionBord KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.ConditionBord
        {
            get { return ConditionBord; }
        }

        [System.Xml.Serialization.XmlIgnore]
        int KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.SolBase
        {
            // Always reports 0, whatever the slab's other settings.
            get { return 0; }
        }

        [System.Xml.Serialization.XmlIgnore]
        KReaBusinessLibraryV6.ConvertibleData.Data KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.CoefficientDilatationThermique
        {
            // Unlike the numeric members above, this hands out the Data object itself, so a null
            // is passed through unchanged.
            get { return CoefficientDilatationThermique; }
        }

        [System.Xml.Serialization.XmlIgnore]
        bool KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.ContientTremis
        {
            get { return ContientTremis; }
        }

        [System.Xml.Serialization.XmlIgnore]
        List<Actions3D.Tremie> KReaBusinessLibraryV6.Actions.Actions3D.IPlateAction.Tremies
        {
            get { return Tremies; }
        }

        /// <summary>
        /// Représentation textuelle de la propriété TravailTraction
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string TravailTractionDisplay
        {
            get
            {
                // The ?? binds tighter than ?:, so "oui" or "non" is used only when the localizer
                // returns null for the key chosen by TravailTraction.
                return TravailTraction ? Project.Localizer["KreaPrintDataGen.True", LocalizedGroup.Controls] ?? "oui" : Project.Localizer["KreaPrintDataGen.False", LocalizedGroup.Controls] ?? "non";
            }
        }
        #endregion IPlateAction members

        /// <summary>
        /// Liste des trémies de la dalle.
        /// </summary>
        public List<Actions3D.Tremie> Tremies { get; set; } = new List<Actions3D.Tremie>();

        /// <summary>
        /// Niveau de base de la dalle
        /// </summary>
        public Data NiveauBaseDalle { get; set; } = null!;

        /// <summary>
        /// Température de la dalle
        /// </summary>
        public Data Temperature { get; set; } = null!;

        /// <summary>
        /// Module d'Young de la dalle
        /// </summary>
        public Data ModuleYoung { get; set; } = null!;

        /// <summary>
        /// Coefficient de poisson de la dalle
        /// </summary>
        public Data CoefficientPoisson { get; set; } = null!;

        /// <summary>
        /// Coefficient de dilatation thermique transversale 
        /// </summary>
        public Data CoefficientDilatationThermique { get; set; } = null!;

        /// <summary>
        /// Epaisseur de la dalle
        /// </summary>
        public Data Epaisseur { get; set; } = null!;

        /// <summary>
        /// Poids surfacique de la dalle
        /// </summary>
        public Data PoidsSurfacique { get; set; } = null!;

        /// <summary>
        /// Condition de bord
        /// </summary>
        public EnumConditionBord ConditionBord { get; set; }

        /// <summary>
        /// Est-ce que la dalle travaille en traction
        /// </summary>
        public bool TravailTraction { get; set; }

        /// <summary>
        /// Est-ce que la dalle contient des trémies
        /// </summary>
        public bool ContientTremis { get; set; }

        /// <summary>
        /// Constructeur d'une instance de <see cref="ActionDalle3D"/>
        /// </summary>
        public ActionDalle3D()
        {

        }

        /// <summary>
        /// Constructeur d'une instance de <see cref="ActionDalle3D"/>
        /// </summary>
        public ActionDalle3D(Phase parentPhase)
        {
            // Defaults for a newly created slab: clamped edges and tensile work enabled; the Data
            // members are created last.
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Dalle3D;
            ConditionBord = EnumConditionBord.Encastre;
            TravailTraction = true;
            InitDataMembers();
        }

        private void InitDataMembers()
        {
            // Each helper call receives the current value, a symbol and a data type, and its
            // result replaces the property.
            NiveauBaseDalle = DataHelper.GetInitializedData(NiveauBaseDalle, "zaa", EnumDataType.DistanceCote);
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite);
            CoefficientPoisson = DataHelper.GetInitializedData(CoefficientPoisson, "ν", EnumDataType.SansUnite);

            // Poisson's ratio is the only member given a numeric default here, and only when the
            // helper returns data that is null or void.
            if (DataHelper.IsNullOrVoid(CoefficientPoisson))
            {
                CoefficientPoisson.Value = 0.2;
            }

            CoefficientDilatationThermique = DataHelper.GetInitializedData(CoefficientDilatationThermique, "α", EnumDataType.ParVariationTemperature);
            Epaisseur = DataHelper.GetInitializedData(Epaisseur, "e", EnumDataType.DistanceCote);
            PoidsSurfacique = DataHelper.GetInitializedData(PoidsSurfacique, "w", EnumDataType.PoidsSurfacique, true);
        }

        /// <summary>
        /// Transposition dans le Nz actif des données qui ne doivent pas l'être dans <see cref="CheckIntegrity"/>
        /// </summary>
        /// <param name="refValue">valeur de référence</param>
        public override void Transpose(double refValue)
        {
            // Only the base level is transposed; thicknesses, moduli and temperatures are not
            // level values and are left as entered.
            NiveauBaseDalle.Transpose(refValue);
        }

        /// <summary>
        /// Vérifie l'intégrité de l'action en cours d'édition : contrôle du format des saisies...
        /// </summary>
        /// <returns><c>true</c> si la vérification des saisies s'est bien effectuée.</returns>
        public override bool CheckIntegrity()
        {
            // Errors from the previous run are dropped first, so HasError at the end reflects only
            // this call.
            ErrorMessages.Clear();

            // All seven inputs are format-checked before the activation type is looked at, so
            // format errors are collected for deactivate and modify steps too; each result is null
            // or void when the input could not be used.
            Data? niveauBase = DataHelper.CheckDataFormat(NiveauBaseDalle, ErrorMessages);
            Data? temperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
            Data? moduleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
            Data? coefficientPoisson = DataHelper.CheckDataFormat(CoefficientPoisson, ErrorMessages);
            Data? coefficientDilatationThermique = DataHelper.CheckDataFormat(CoefficientDilatationThermique, ErrorMessages);
            Data? epaisseur = DataHelper.CheckDataFormat(Epaisseur, ErrorMessages);
            Data? poidsSurfacique = DataHelper.CheckDataFormat(PoidsSurfacique, ErrorMessages);

            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                if (!DataHelper.IsNullOrVoid(niveauBase))
                {
                    // The level is committed before the checks below, which read
                    // NiveauBaseDalle.Value rather than the checked copy.
                    NiveauBaseDalle.CopyFrom(niveauBase);

                    if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(niveauBase, ParentPhase.IndexInOrderedPhaseList, true, true))
                    {
                        AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                    }
                    // In a double-screen project the level must also lie on the second screen;
                    // when it lies on neither screen, HorsEcran is added twice.
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == DonneesInitiales.EnumTypeProjet.DoubleEcran &&
                        !ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(niveauBase, ParentPhase.IndexInOrderedPhaseList, true, true))
                    {
                        AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                    }

                    // A slab base at the same height as a 3D brace footing is rejected.
                    List<Actions3D.ActionBracon3D>? listBracon3D = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.Bracon, ParentPhase, true).OfType<Actions3D.ActionBracon3D>().ToList();
                    if (listBracon3D != null && listBracon3D.Count > 0)
                    {
                        foreach (Actions3D.ActionBracon3D bracon3D in listBracon3D)
                        {
                            // The comparison uses the geometric tolerance; for example, with a
                            // precision of 0.01, a footing at -3.005 and a base at -3.0 differ by
                            // 0.005 and trigger the error.
                            if (Math.Abs(bracon3D.SemelleZ.Value - NiveauBaseDalle.Value) <= Project.ActiveProject.ProjectOptions.PrecisionGeometrie.Value)
                            {
                                AddError(NiveauBaseDalle, "DallePanel3D.BaseInvalide");
                                break; // Une erreur suffit
                            }
                        }
                    }
                }

                if (ContientTremis)
                {
                    // Openings are renumbered 1, 2, 3… in list order before each one checks
                    // itself, so removing one renumbers those after it; nothing is renumbered or
                    // checked when ContientTremis is false, even if the list is not empty.
                    for (int i = 0; i < Tremies.Count; i++)
                    {
                        Actions3D.Tremie tremie = Tremies[i];
                        tremie.Index!.Value = i + 1;
                        tremie.CheckIntegrity();
                    }
                }

                if (!DataHelper.IsNullOrVoid(temperature))
                {
                    Temperature.CopyFrom(temperature);
                }
                if (!DataHelper.IsNullOrVoid(moduleYoung))
                {
                    ModuleYoung.CopyFrom(moduleYoung);
                }
                if (!DataHelper.IsNullOrVoid(coefficientPoisson))
                {
                    CoefficientPoisson.CopyFrom(coefficientPoisson);
                }
                if (!DataHelper.IsNullOrVoid(coefficientDilatationThermique))
                {
                    CoefficientDilatationThermique.CopyFrom(coefficientDilatationThermique);
                }
                if (!DataHelper.IsNullOrVoid(poidsSurfacique))
                {
                    PoidsSurfacique.CopyFrom(poidsSurfacique);
                }
                // Thickness is committed first and then tested, so a zero or negative value is
                // stored and also reported as an error.
                if (!DataHelper.IsNullOrVoid(epaisseur))
                {
                    Epaisseur.CopyFrom(epaisseur);

                    if (epaisseur.Value <= 0)
                    {
                        AddError(Epaisseur, "AppuiSurfaciquePanel.KsInfZero");
                    }
                }
            }
            else
            {
                // A deactivate or modify step with no target or no original skips this copy and
                // goes straight to CheckActionModifiee, which reports the missing selection.
                if (ActionCible != null && ActionOriginelle != null) // cible définie et originelle pas null
                {
                    // The original is cast directly, so it must be an ActionDalle3D.
                    ActionDalle3D? actionInitiale = (ActionDalle3D)ActionOriginelle;

                    CoteApplication = ActionOriginelle.CoteApplication;

                    // Geometry, edge condition, tension flag, Poisson's ratio, expansion
                    // coefficient and thickness always come from the original; only temperature,
                    // Young's modulus and surface weight keep the user's input when it is usable.
                    NiveauBaseDalle.CopyFrom(actionInitiale.NiveauBaseDalle);
                    ConditionBord = actionInitiale.ConditionBord;
                    TravailTraction = actionInitiale.TravailTraction;
                    ContientTremis = actionInitiale.ContientTremis;
                    // The openings are rebuilt as new Tremie objects from the original's index,
                    // position and lengths, so later edits to this list do not reach the
                    // original's openings.
                    Tremies.Clear();
                    foreach (Actions3D.Tremie tremieInitiale in actionInitiale.Tremies)
                    {
                        Actions3D.Tremie tremie = new Actions3D.Tremie();
                        tremie.Index!.CopyFrom(tremieInitiale.Index!);
                        tremie.X!.CopyFrom(tremieInitiale.X!);
                        tremie.Y!.CopyFrom(tremieInitiale.Y!);
                        tremie.LengthX!.CopyFrom(tremieInitiale.LengthX!);
                        tremie.LengthY!.CopyFrom(tremieInitiale.LengthY!);
                        Tremies.Add(tremie);
                    }

                    CoefficientPoisson.CopyFrom(actionInitiale.CoefficientPoisson);
                    if (!DataHelper.IsNullOrVoid(temperature))
                    {
                        Temperature.CopyFrom(temperature);
                    }
                    else
                    {
                        Temperature.CopyFrom(actionInitiale.Temperature);
                    }

                    if (!DataHelper.IsNullOrVoid(moduleYoung))
                    {
                        ModuleYoung.CopyFrom(moduleYoung);
                    }
                    else
                    {
                        ModuleYoung.CopyFrom(actionInitiale.ModuleYoung);
                    }

                    if (!DataHelper.IsNullOrVoid(poidsSurfacique))
                    {
                        PoidsSurfacique.CopyFrom(poidsSurfacique);
                    }
                    else
                    {
                        PoidsSurfacique.CopyFrom(actionInitiale.PoidsSurfacique);
                    }

                    CoefficientDilatationThermique.CopyFrom(actionInitiale.CoefficientDilatationThermique);
                    Epaisseur.CopyFrom(actionInitiale.Epaisseur);
                }

                CheckActionModifiee();
            }

            // Unless thermal effects are on in an Ecran3D project, temperature becomes 20 and the
            // expansion coefficient 1e-5, overwriting anything copied above in either branch; with
            // no active project or no options, the condition is false and the override applies.
            if (!(Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == DonneesInitiales.EnumTypeProjet.Ecran3D))
            {
                Temperature.Value = 20;
                CoefficientDilatationThermique.Value = 1e-5;
            }

            return !HasError;
        }

        /// <summary>
        /// Détection par l'utilisateur d'une action cible non sélectionnée ou n'étant plus dans la liste de ses choix possibles
        /// </summary>
        public virtual void CheckActionModifiee()
        {
            // Candidate targets are the active actions of the same type at the parent phase.
            List<KReaAction> actionsSource = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);

            // A target whose Identifiant is no longer among the candidates is cleared, so the
            // check below then reports it as unselected.
            if (ActionCible != null && !SearchActionInListDesactivableByGuid(actionsSource, ActionCible.Identifiant))
            {
                ActionCible = null;
            }

            if (ActionCible == null)
            {
                // The error is attached to no particular data member.
                AddError(null, "AncrageLiaisonPanel.AucuneSelection");
            }
        }

        /// <summary>
        /// Title / description du record de l'action pour les affichages html
        /// </summary>
        /// <param name="forElu">Indique si le paramètre est à destination d'un écran phone ou non</param>
        /// <returns>Title / Description du record sout forme de liste de strings (1 par ligne)</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            Localization.ILocalizer localizer = Project.Localizer;

            List<string> printDatas = [];
            string modeConnectionString;

            // The activation type decides the fields: Activer prints the full slab, Desactiver
            // only its header, and Modifier only the values a modify step can take from user
            // input.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // Header lines have no fallback text, unlike the detail lines below.
                    printDatas.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls]} n°{NumeroAction}");

                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauBaseDalle", LocalizedGroup.Controls] ?? "Zm") + " = " + NiveauBaseDalle.DisplayValueAndUnit);
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientPoisson", LocalizedGroup.Controls] ?? "ν") + " = " + CoefficientPoisson.DisplayValueAndUnit);
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Epaisseur", LocalizedGroup.Controls] ?? "h") + " = " + Epaisseur.DisplayValueAndUnit);
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.PoidsSurfacique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsSurfacique.DisplayValueAndUnit);
                    // The edge condition label is looked up per enum value and falls back to the
                    // enum name.
                    modeConnectionString = localizer[$"KreaPrintSynthPhas.{GetType().Name}.ConditionBord.{ConditionBord}", LocalizedGroup.Controls] ?? ConditionBord.ToString();
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.ConditionBord", LocalizedGroup.Controls] ?? "Type de liaison") + " = " + modeConnectionString);

                    if (TravailTraction)
                    {
                        printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.TravailTraction", LocalizedGroup.Controls] ?? "Travail en traction"));
                    }

                    // The opening count is printed only when the flag is set and the list has at
                    // least one entry.
                    if (ContientTremis && Tremies != null && Tremies.Count > 0)
                    {
                        printDatas.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Tremies", LocalizedGroup.Controls] ?? "Trémies"} : {Tremies.Count}");
                    }

                    // Same condition as the thermal override in CheckIntegrity: outside it, the
                    // forced defaults are not printed.
                    if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == DonneesInitiales.EnumTypeProjet.Ecran3D)
                    {
                        printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                        printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientDilatationThermique", LocalizedGroup.Controls] ?? "α") + " = " + CoefficientDilatationThermique.DisplayValueAndUnit);
                    }

                    break;
                case EnumActiverDesactiver.Desactiver:
                    printDatas.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls]} n°{NumeroAction}");

                    break;
                case EnumActiverDesactiver.Modifier:
                    printDatas.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls]} n°{NumeroAction}");

                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                    printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.PoidsSurfacique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsSurfacique.DisplayValueAndUnit);

                    // Only temperature is printed here, since the expansion coefficient of a
                    // modify step is always taken from the original.
                    if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == DonneesInitiales.EnumTypeProjet.Ecran3D)
                    {
                        printDatas.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                    }
                    break;
            }

            return printDatas;
        }

        /// <summary>
        /// Renvoi le nom de l'action, localisé dans la langue courante.
        /// </summary>
        /// <returns>Nom de l'action, localisé dans la langue courante.</returns>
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
    }
}
