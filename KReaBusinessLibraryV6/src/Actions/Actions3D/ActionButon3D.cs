/*
 * Validates, prints and copies a 3D strut action that joins two screen nodes within a phase, in
 * Activer, Modifier or Desactiver mode. CheckIntegrity is the entry point and clears ErrorMessages
 * first. It then runs the checks that TypeActivation selects: geometry for Activer, mechanical
 * values for Activer and Modifier, and target validation for Desactiver and Modifier. A Modifier
 * action then takes its nodes and any values it does not change from the targeted ActionButon3D.
 * GetStringToPrint formats the action for each mode, and GetInitialAction builds an Activer copy
 * flagged as a fake activation.
 */
namespace KReaBusinessLibraryV6.Actions.Actions3D;

[MessagePackObject]
public sealed class ActionButon3D : ActionDesactivable, IDoubleCoordinateAction
{
    #region properties
    /// <summary>
    /// Created with symbol "T" and default 0 by InitDataMembers. For non-Modifier actions,
    /// CheckIntegrity overwrites it with 20 unless 3D thermal effects are on in an Ecran3D project.
    /// </summary>
    public Data Temperature { get; set; }

    public Data CoefficientDilatationThermiqueLineique { get; set; }

    /// <summary>
    /// Controls whether Precontrainte is validated and printed. In Modifier mode, when false, the
    /// value is taken from the target strut.
    /// </summary>
    public bool ModifierPrecontrainte { get; set; }

    public Data Precontrainte { get; set; }

    /// <summary>
    /// Only decides whether EffortAdmissibleTraction is printed, and only when
    /// ModifierComportementElasto is true.
    /// </summary>
    public bool TravailEnTraction { get; set; }

    /// <summary>
    /// Controls EffortAdmissibleCompression, EffortAdmissibleTraction and TravailEnTraction
    /// together. They are validated when true and copied from the target in Modifier mode when
    /// false.
    /// </summary>
    public bool ModifierComportementElasto { get; set; }

    public Data EffortAdmissibleCompression { get; set; }

    public Data EffortAdmissibleTraction { get; set; }

    public Data RigiditeAxiale { get; set; }

    /// <summary>
    /// Both nodes start non-null. CheckGeomData later gives Noeud2 the level of Noeud1.
    /// </summary>
    public ScreenPointCoordinates Noeud1 { get; set; } = new ScreenPointCoordinates();

    public ScreenPointCoordinates Noeud2 { get; set; } = new ScreenPointCoordinates();
    #endregion

    #region init
    /// <summary>
    /// Constructeur par défaut (utilisé pour la sérialisation)
    /// </summary>
    public ActionButon3D() : base()
    {

    }

    /// <summary>
    /// Constructeur avec paramètres à partir d'une phase
    /// </summary>
    /// <param name="parentPhase">Phase porteuse de l'action de butonnage</param>
    public ActionButon3D(Phase parentPhase)
    {
        ParentPhase = parentPhase;
        // Sets the Activer default and creates every Data member. The parameterless constructor
        // skips this step, which is why GetInitialAction calls InitDataMembers itself.
        InitInfos();
    }
    #endregion

    #region methods
    public override bool CheckIntegrity()
    {
        // Cleared first, so each call reports only the errors of the current state.
        ErrorMessages.Clear();

        if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
        {
            // In Modifier mode geometry is not checked here. It is checked further down, after the
            // nodes have been copied from the target.
            if (TypeActivation == EnumActiverDesactiver.Activer)
                CheckGeomData();

            CheckMechData();
        }

        if (TypeActivation == EnumActiverDesactiver.Desactiver || TypeActivation == EnumActiverDesactiver.Modifier)
        {
            // May set ActionCible to null, in which case the Modifier copy block below does not
            // run.
            ValidateTargetAction();
        }

        if (TypeActivation == EnumActiverDesactiver.Modifier && ActionCible is ActionButon3D buton && buton is not null)
        {
            Noeud1.CopyFrom(buton.Noeud1);
            Noeud2.CopyFrom(buton.Noeud2);
            CheckGeomData();
            // When prestress is not being modified, the target's value is kept, so the
            // modification cannot reset it.
            if (!ModifierPrecontrainte) Precontrainte.CopyFrom(buton.Precontrainte);
            if (!ModifierComportementElasto)
            {
                EffortAdmissibleCompression.CopyFrom(buton.EffortAdmissibleCompression);
                EffortAdmissibleTraction.CopyFrom(buton.EffortAdmissibleTraction);
                TravailEnTraction = buton.TravailEnTraction;
            }
            // The expansion coefficient is always inherited in Modifier mode, which is why
            // CheckMechData skips its format check there.
            CoefficientDilatationThermiqueLineique.CopyFrom(buton.CoefficientDilatationThermiqueLineique);
            // Temperature is inherited only when it was left empty, so a temperature entered on
            // the Modifier action wins.
            if (DataHelper.IsNullOrVoid(Temperature)) Temperature.CopyFrom(buton.Temperature);

        }

        // The fixed values apply when ActiveProject or its options are missing, when thermal
        // effects are off, or when the project is not Ecran3D. Example: UseThermalEffects3D true
        // with another TypeProjet gives T = 20 and α = 0.00001. Modifier actions are never forced.
        if (!((Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D ?? false) && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
            && TypeActivation != EnumActiverDesactiver.Modifier)
        {
            Temperature.Value = 20;
            CoefficientDilatationThermiqueLineique.Value = 0.00001;
        }

        // The return value is the negation of HasError once every branch above has added its
        // errors.
        return !HasError;
    }

    /// <summary>
    /// Valide les informations géométriques de l'action
    /// </summary>
    private void CheckGeomData()
    {
        // The level set on Noeud1 is copied onto Noeud2 before Noeud2 is checked, so any level
        // entered for Noeud2 is overwritten and both ends sit at one level.
        Noeud1.CheckIntegrity(ErrorMessages, ParentPhase);
        Noeud2.LevelPoint.CopyFrom(Noeud1.LevelPoint);
        Noeud2.CheckIntegrity(ErrorMessages, ParentPhase);

        if (TypeActivation == EnumActiverDesactiver.Activer)
        {
            // Struts of this phase before this action and "Modifier" actions also count for
            // duplicates; the search stops at this action so it does not match itself.
            var autresButons = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionButon3D, ParentPhase, phaseIncluse: true, atCurrentAction: this).Cast<ActionButon3D>().ToList();
            // Only active struts found up to this action are compared, and only in Activer mode.
            if (autresButons != null && autresButons.Count > 0)
            {
                bool estUnique = true;
                // The loop stops at the first match, so at most one duplication error is added.
                for (int i = 0; estUnique && i < autresButons.Count; i++)
                {
                    var autreNoeud1 = autresButons[i].Noeud1;
                    var autreNoeud2 = autresButons[i].Noeud2;
                    bool memeSens = autreNoeud1.AreSameCoordinates(Noeud1) && autreNoeud2.AreSameCoordinates(Noeud2);
                    // A strut with its ends swapped also counts as a duplicate. Example: an
                    // existing strut from A to B and a new one from B to A make sensInverse true.
                    bool sensInverse = autreNoeud1.AreSameCoordinates(Noeud2) && autreNoeud2.AreSameCoordinates(Noeud1);
                    estUnique = !memeSens && !sensInverse;
                }
                if (!estUnique)
                    AddError(null, "CommonErrors.AncrageDuplication");
            }
        }

        // Both ends on the same screen number is rejected in every mode that reaches this method.
        if (Noeud1.NumeroEcran == Noeud2.NumeroEcran)
            AddError(null, "CommonErrors.EcransIdentiques");
    }

    /// <summary>
    /// Valide les propriétés mécaniques de l'action
    /// </summary>
    private void CheckMechData()
    {
        // CheckDataFormat adds its errors to ErrorMessages. The checked value is written back only
        // when it is not void, so invalid input leaves the property unchanged.
        var val = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
        if (!DataHelper.IsNullOrVoid(val))
            Temperature.CopyFrom(val);
        // Skipped for Modifier, because CheckIntegrity then copies the coefficient from the target
        // anyway.
        if (TypeActivation != EnumActiverDesactiver.Modifier)
        {
            var valA = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(valA))
                CoefficientDilatationThermiqueLineique.CopyFrom(valA);
        }
        var val2 = DataHelper.CheckDataFormat(RigiditeAxiale, ErrorMessages);
        if (!DataHelper.IsNullOrVoid(val2))
            RigiditeAxiale.CopyFrom(val2);
        else if (TypeActivation == EnumActiverDesactiver.Modifier && ActionCible is ActionButon3D buton && buton is not null)
        {
            RigiditeAxiale.CopyFrom(buton.RigiditeAxiale);
        }
        // Prestress and the admissible forces are format-checked only when their modify flags are
        // set.
        if (ModifierPrecontrainte)
        {
            var val3 = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(val3))
                Precontrainte.CopyFrom(val3);
        }
        if (ModifierComportementElasto)
        {
            var val4 = DataHelper.CheckDataFormat(EffortAdmissibleCompression, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(val4))
                EffortAdmissibleCompression.CopyFrom(val4);
            var val5 = DataHelper.CheckDataFormat(EffortAdmissibleTraction, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(val5))
                EffortAdmissibleTraction.CopyFrom(val5);
        }
    }

    /// <summary>
    /// Valide la cible de l'action en cas de désactivation ou de modification
    /// </summary>
    private void ValidateTargetAction()
    {
        // The candidate targets are the ActionButon3D actions that are active in this phase, up to
        // this action.
        var actListeCible = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionButon3D, ParentPhase, phaseIncluse: true, atCurrentAction: this).OfType<KReaAction>().ToList();

        // The target must exist and its Identifiant must be found in that list. Otherwise the
        // target is cleared and a selection error is added.
        if (ActionCible == null || !KReaAction.SearchActionInListDesactivableByGuid(actListeCible, ActionCible.Identifiant))
        {
            ActionCible = null;
            AddError(null, "ButonSimplifiePanel.AucuneSelection");
        }
    }

    /// <summary>
    /// Initialise les valeurs de l'action
    /// </summary>
    private void InitInfos()
    {
        TypeAction = EnumActions.ActionButon3D;
        TypeActivation = EnumActiverDesactiver.Activer;
        // TypeAction and TypeActivation are set before the Data members are created.
        InitDataMembers();
    }

    private void InitDataMembers()
    {
        // Each call passes the current value, which is null on a new action, together with the
        // display symbol and data type. Only Temperature gets an explicit default of 0.
        CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
        Temperature = DataHelper.GetInitializedData(Temperature, "T", 0, EnumDataType.Temperature);
        Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
        EffortAdmissibleCompression = DataHelper.GetInitializedData(EffortAdmissibleCompression, "Fadm,cp", EnumDataType.Effort);
        EffortAdmissibleTraction = DataHelper.GetInitializedData(EffortAdmissibleTraction, "Fadm,tr", EnumDataType.Effort);
        RigiditeAxiale = DataHelper.GetInitializedData(RigiditeAxiale, "ES", EnumDataType.Effort);
    }

    /// <summary>
    /// Renvoie les infos de l'action en texte
    /// </summary>
    /// <returns>list(string) : listes des lignes avec les informations de l'action de butonnage</returns>
    public override List<string> GetStringToPrint(bool forElu)
    {
        var oLocalizer = Project.Localizer;

        var oListString = new List<string>();

        switch (TypeActivation)
        {
            case EnumActiverDesactiver.Activer:
                // The header lines have no fallback text. The other labels fall back through ?? to
                // a literal when the localizer returns null.
                oListString.Add(String.Format("{0} n°{1}", oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls], NumeroAction));
                // The level is printed once, taken from Noeud1, since CheckGeomData gives Noeud2
                // the same level.
                oListString.Add("\t\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z") + " = " + Noeud1.LevelPoint.DisplayValueAndUnit);
                oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1", LocalizedGroup.Controls] ?? "Nœud 1") + ":");
                oListString.Add("\t\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1.GlobalX", LocalizedGroup.Controls] ?? "xA") + " = " + Noeud1.GlobalX.DisplayUnitAndValue);
                oListString.Add("\t\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1.GlobalY", LocalizedGroup.Controls] ?? "yA") + " = " + Noeud1.GlobalY.DisplayUnitAndValue);
                oListString.Add(String.Format("\t\t{0} = {1}", oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.NumeroEcran", LocalizedGroup.Controls] ?? "Écran", Noeud1.NumeroEcran));
                oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2", LocalizedGroup.Controls] ?? "Nœud 2") + ":");
                oListString.Add("\t\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2.GlobalX", LocalizedGroup.Controls] ?? "xB") + " = " + Noeud2.GlobalX.DisplayValueAndUnit);
                oListString.Add("\t\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2.GlobalY", LocalizedGroup.Controls] ?? "yB") + " = " + Noeud2.GlobalY.DisplayValueAndUnit);
                oListString.Add(String.Format("\t\t{0} = {1}", oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.NumeroEcran", LocalizedGroup.Controls] ?? "Écran", Noeud2.NumeroEcran));
                oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.RigiditeAxiale", LocalizedGroup.Controls] ?? "ES") + " = " + RigiditeAxiale.DisplayValueAndUnit);
                if (ModifierPrecontrainte)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                }
                if (ModifierComportementElasto)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleCompression", LocalizedGroup.Controls] ?? "Fadm,cp") + " = " + EffortAdmissibleCompression.DisplayValueAndUnit);
                    if (TravailEnTraction)
                        oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleTraction", LocalizedGroup.Controls] ?? "Fadm,tr") + " = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                }
                // The thermal lines appear only when 3D thermal effects are on in an Ecran3D
                // project, which is the same condition CheckIntegrity uses before forcing
                // defaults.
                if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α") + " = " + CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
                }
                break;

            case EnumActiverDesactiver.Desactiver:
                oListString.Add(String.Format("{0} n°{1}", oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls], NumeroAction));
                break;

            case EnumActiverDesactiver.Modifier:
                oListString.Add(String.Format("{0} n°{1}", oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls], NumeroAction));
                // Modifier output has no geometry and no α, because both are inherited from the
                // target. T is still printed because it can be changed.
                oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.RigiditeAxiale", LocalizedGroup.Controls] ?? "ES") + " = " + RigiditeAxiale.DisplayValueAndUnit);
                if (ModifierPrecontrainte)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                }
                if (ModifierComportementElasto)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleCompression", LocalizedGroup.Controls] ?? "Fadm,cp") + " = " + EffortAdmissibleCompression.DisplayValueAndUnit);
                    if (TravailEnTraction)
                        oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleTraction", LocalizedGroup.Controls] ?? "Fadm,tr") + " = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                }
                if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
                {
                    oListString.Add("\t" + (oLocalizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                }
                break;

            // Other activation values produce an empty list.
            default:
                break;
        }

        return oListString;
    }
    #endregion

    #region Transpositions
    /// <summary>
    /// Transpose la fiche d'action en fonction de la référence de transposition
    /// </summary>
    /// <param name="refValue">Nouvelle valeur de référence</param>
    public override void Transpose(double refValue)
    {
        // Only the node levels move with the reference value. The plan coordinates and screen
        // numbers are unchanged.
        this.Noeud1.LevelPoint.Transpose(refValue);
        this.Noeud2.LevelPoint.Transpose(refValue);
        return;
    }
    #endregion
    public override string GetLocalizedActionName()
    {
        return TypeAction.LocalizedString();
    }

    /// <summary>
    /// Left empty, so a data line does not set any field of this action.
    /// </summary>
    public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
    {
    }

    #region duplication of selection
    public override bool HasCurrentDoubleActivation
    {
        get
        {
            // True only when the project anchoring method is EnDeuxTemps and a non-void prestress
            // is being modified. The chain from ParentPhase to ProjectOptions is followed without
            // null checks.
            return ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeAncrageButonSimplifie
                == EnumMethodeAncrage.EnDeuxTemps && ModifierPrecontrainte && !DataHelper.IsNullOrVoid(Precontrainte);
        }
    }
    public override KReaAction GetInitialAction()
    {
        // The parameterless constructor does not create the Data members, so InitDataMembers must
        // run before the CopyFrom calls below.
        var initialAction = new ActionButon3D();
        initialAction.InitDataMembers();
        initialAction.ParentPhase = ParentPhase;
        // The copy shares this action's Identifiant, so a search by Guid finds it as the same
        // strut.
        initialAction.Identifiant = Identifiant;
        initialAction.TypeActivation = EnumActiverDesactiver.Activer;
        initialAction.TypeAction = TypeAction;
        initialAction.Noeud1.CopyFrom(Noeud1);
        initialAction.Noeud2.CopyFrom(Noeud2);
        initialAction.ModifierPrecontrainte = ModifierPrecontrainte;
        initialAction.Precontrainte.CopyFrom(Precontrainte);
        initialAction.ModifierComportementElasto = ModifierComportementElasto;
        initialAction.EffortAdmissibleCompression.CopyFrom(EffortAdmissibleCompression);
        initialAction.EffortAdmissibleTraction.CopyFrom(EffortAdmissibleTraction);
        initialAction.TravailEnTraction = TravailEnTraction;
        // Stiffness is set to 0 instead of copied, and the flag below marks the copy as a fake
        // activation.
        initialAction.RigiditeAxiale.Value = 0.0;
        initialAction.CoefficientDilatationThermiqueLineique.CopyFrom(CoefficientDilatationThermiqueLineique);
        initialAction.Temperature.CopyFrom(Temperature);
        initialAction.IsFakeActivation = true;
        return initialAction;
    }
    #endregion duplication of selection
}
