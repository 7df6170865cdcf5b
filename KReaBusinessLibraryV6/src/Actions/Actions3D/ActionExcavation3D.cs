/*
 * Defines a 3D excavation on one wall side, limited to a list of screen numbers where an empty
 * list means every screen. The phase constructor chooses Droite when the phase already has an
 * Excavation3D on Gauche, and Gauche otherwise. CheckIntegrity checks the excavation level zh
 * against the previous phase's soil top and the wall bottom. It then scans the phase's actions and
 * flags both this action and the first same-side backfill or excavation whose screens overlap. The
 * file also prints the action, reads it from a data line and transposes its level.
 */
namespace KReaBusinessLibraryV6.Actions.Actions3D;
[MessagePackObject]
[Serializable]
public class ActionExcavation3D : ActionExcavationEau, IChoiceMultipleScreen

{
    /// <summary>
    /// Stored under MessagePack key 20.
    /// </summary>
    [Key(20)]
    public List<int> NumerosEcrans { get; set; } = new List<int>();
    public ActionExcavation3D()
        : base()
    {
    }

    /// <summary>
    /// An empty list stands for all screens, so it overlaps every other excavation on the same
    /// side.
    /// </summary>
    public bool EstTousLesEcrans => this.NumerosEcrans.Count == 0;
    #region init
    /// <summary>
    /// Constructeur avec paramètres à partir d'une phase
    /// </summary>
    /// <param name="parentPhase">Phase porteuse de l'action d'excavation</param>
    public ActionExcavation3D(Phase parentPhase) : base()
    {
        ParentPhase = parentPhase;

        TypeAction = EnumActions.Excavation3D;
        // Information par défaut suivant s'il existe déjà une action à gauche
        if (ActionHelper.ExisteAction(parentPhase, EnumActions.Excavation3D, EnumCoteParoi.Gauche))
        {
            CoteApplication = EnumCoteParoi.Droite;
        }
        else
        {
            CoteApplication = EnumCoteParoi.Gauche;
        }

        // A new "zh" level of type DistanceCote replaces whatever the base constructor set, before
        // InitValues runs.
        NiveauExcavation = new Data("zh", EnumDataType.DistanceCote);

        InitValues();
    }
    #endregion

    #region methods

    public override bool CheckIntegrity()
    {
        ErrorMessages.Clear();

        var zh = DataHelper.CheckDataFormat(this.NiveauExcavation, this.ErrorMessages);
        // The soil top is looked up for the first listed screen only, or screen 0 when the list is
        // empty.
        var numeroEcran = this.NumerosEcrans.Count > 0 ? this.NumerosEcrans[0] : 0;
        // Vérification que la valeur n'est pas supérieure au niveau du sol
        if (!DataHelper.IsNullOrVoid(zh))
        {
            // Mise à jour
            this.NiveauExcavation.CopyFrom(zh);

            // Récupération du niveau de sol
            Data levelTop = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(this.CoteApplication, this.ParentPhase.PreviousPhase, inclureSolsInitiaux: true, true, false, numeroEcran);
            if (!DataHelper.IsNullOrVoid(levelTop))
            {
                // zh must be at or below the soil top. The comparison follows the project's
                // elevation or depth convention.
                if (!SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(zh, levelTop,
                        this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    this.AddError(NiveauExcavation, "ExcavationEauPanel.ZhSupNiveauSol");
            }
            else
            {
                this.AddError(NiveauExcavation, "ExcavationEauPanel.AucunSolDefini");
            }
        }
        // Missing wall bottom, or zh below it, gives the same error.
        var wallBottum = ProjectHelper.GetWallBottomAtPhase(ParentPhase);
        if (DataHelper.IsNullOrVoid(wallBottum) || SoilHelper.Point1EstEnDessousDePoint2(zh, wallBottum, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
        {
            AddError(NiveauExcavation, "ExcavationEauPanel.ZhInfEcran");
        }
        // Vérification de l'existence d'un remblai sur la meme côté
        foreach (var oAction in this.ParentPhase.Actions)
        {
            if (oAction is ActionRemblaiement3D action && CoteApplication == action.CoteApplication)
            {
                // A backfill whose NumeroEcran equals TousLesEcrans conflicts with any excavation
                // on its side.
                bool nonCoteContenuAction = action.NumeroEcran == TousLesEcrans;
                // Example: this action on screens {2, 3} and a same-side backfill on screen 3 give
                // an error on both actions.
                if (this.EstTousLesEcrans || nonCoteContenuAction || this.NumerosEcrans.Contains(action.NumeroEcran))
                {
                    this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    action.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    // The loop stops at the first conflict, so only one other action is flagged
                    // per check.
                    break;
                }
            }
            if (oAction is ActionExcavation3D exc && oAction != this && CoteApplication == exc.CoteApplication)
            {
                // Example: excavations on {1, 2} and {2, 5} share screen 2 and conflict. Different
                // sides never conflict.
                if (this.EstTousLesEcrans || exc.EstTousLesEcrans || this.NumerosEcrans.Intersect(exc.NumerosEcrans).Any())
                {
                    this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    exc.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    break;
                }
            }
        }

        return !HasError;
    }
    #endregion

    #region string
    public override string GetLocalizedActionName()
    {
        return this.TypeAction.LocalizedString();
    }
    /// <summary>
    /// Retourne les informations de l'action dans une liste de string
    /// </summary>
    /// <returns></returns>
    public override List<string> GetStringToPrint(bool forElu)
    {
        // Two lines: the localized name with its side, then the excavation level.
        return new List<string>
            {
                String.Format("{0} {1}",
                Project.Localizer[String.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()),
                    LocalizedGroup.Controls],
                Project.Localizer[
                    String.Format("KreaPrintSynthPhas.ActionExcavationEau." + this.CoteApplication.ToString()),
                    LocalizedGroup.Controls]),

                String.Format("\t{0} {1}",
                    Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.NiveauExcavation", GetType().Name.ToString()), LocalizedGroup.Controls],
                    this.NiveauExcavation.DisplayUnitAndValue),
            };
    }
    #endregion

    #region Transpositions
    public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
    {
        // Coté d'application
        if (oLine.Parametres(1) == "INTERIEUR")
            this.CoteApplication = EnumCoteParoi.Gauche;
        else
            this.CoteApplication = EnumCoteParoi.Droite;

        // Niveau d'excavation
        this.NiveauExcavation.Value =
            oLine.ParametreValueConverted(2,
                EnumDataType.DistanceCote);
    }
    public override void Transpose(double refValue)
    {
        // Only the excavation level moves. The side and screen list are unchanged.
        NiveauExcavation.Transpose(refValue);
        return;
    }
    #endregion
}
