/*
 * Models a 3D grouted anchor placed at a single node on a numbered screen, built on top of
 * ActionTirant. NiveauApplication reads and writes the node's level. CheckIntegrity first runs the
 * base check. For Activer it then requires a selected screen, parses the vertical-plane
 * inclination β, checks the node, and rejects an anchor at the same coordinates as another active
 * one; for other activation types it takes the node from the target action.
 * HasCurrentDoubleActivation is always true. GetInitialAction returns a fake activation copy whose
 * stiffness is zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ActionTirantScelle3D : ActionTirant, ITirantAncrage3D, ISingleCoordinateAction
    {
        /// <summary>
        /// Holds the screen number and the level and X/Y coordinates printed for the anchor.
        /// </summary>
        public ScreenPointCoordinates Noeud { get; set; } = new ScreenPointCoordinates();
        /// <summary>
        /// A value of -1 means no screen is selected; CheckIntegrity reports that as
        /// EcranNonSelectionne.
        /// </summary>
        public int NumeroEcran => Noeud.NumeroEcran;
        public Data InclinaisonTirantPlanVertical { get; set; }
        /// <summary>
        /// Redirects the base class's application level to the node. Assigning it replaces the
        /// node's LevelPoint object.
        /// </summary>
        public override Data NiveauApplication
        {
            get
            {
                return Noeud.LevelPoint;
            }
            set
            {
                Noeud.LevelPoint = value;
            }
        }

        /// <inheritdoc />
        public override bool HasCurrentDoubleActivation { get => true; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ActionTirantScelle3D()
        {
            // Only TypeAction is set here; the Data members stay as they are until InitDataMembers
            // runs.
            TypeAction = EnumActions.ActionTirantScelle3D;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionTirantScelle3D(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.ActionTirantScelle3D;
        }

        /// <summary>
        /// Attribut représentant l'assistant tirant 3D s'appliquant à cette action
        /// </summary>
        public AssistantTirant3d AssistantTirant3d { get; set; }

        /// <summary>
        /// Each label comes from the localizer and falls back to a symbol such as "K" or "β" when
        /// the lookup returns null. Activer and Modifier headings also include the localized side
        /// taken from CoteApplication.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            ILocalizer localizer = Project.Localizer;
            List<string> list = new List<string>();
            bool effectuerVerificationsEIU = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU;
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    list.Add(string.Format("{0} {1} n°{2}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Activer", LocalizedGroup.Controls], localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    list.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z") + " = " + Noeud.LevelPoint.DisplayValueAndUnit);
                    list.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalX", LocalizedGroup.Controls] ?? "X") + " = " + Noeud.GlobalX.DisplayValueAndUnit);
                    list.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalY", LocalizedGroup.Controls] ?? "Y") + " = " + Noeud.GlobalY.DisplayValueAndUnit);
                    list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Raideur", LocalizedGroup.Controls] ?? "K") + " = " + Raideur.DisplayValueAndUnit);
                    list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Angle", LocalizedGroup.Controls] ?? "α") + " = " + Angle.DisplayValueAndUnit);
                    list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InclinaisonTirantPlanVertical", LocalizedGroup.Controls] ?? "β") + " = " + InclinaisonTirantPlanVertical.DisplayValueAndUnit);
                    // Useful and grouted lengths are printed only when the project enables ELU
                    // verifications.
                    if (effectuerVerificationsEIU)
                    {
                        list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".LongueurUtile", LocalizedGroup.Controls] ?? "Lu") + " = " + LongueurUtile.DisplayValueAndUnit);
                        list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".LongueurScellement", LocalizedGroup.Controls] ?? "Ls") + " = " + LongueurScellement.DisplayValueAndUnit);
                    }
                    if (OptionElastoplastique)
                    {
                        list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".EffortMaximal", LocalizedGroup.Controls] ?? "Fmax") + " = " + EffortMaximal.DisplayValueAndUnit);
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    list.Add(string.Format("{0} n°{1}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Desactiver", LocalizedGroup.Controls], NumeroAction));
                    break;
                // A modification prints the stiffness, the prestress only when ChangePrecontrainte
                // is set, and Fmax when elastoplastic. Position and angles are omitted.
                case EnumActiverDesactiver.Modifier:
                    list.Add(string.Format("{0} {1} n°{2}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Modifier", LocalizedGroup.Controls], localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication), LocalizedGroup.Controls], NumeroAction));
                    list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Raideur", LocalizedGroup.Controls] ?? "K") + " = " + Raideur.DisplayValueAndUnit);
                    if (ChangePrecontrainte)
                    {
                        list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    }
                    if (OptionElastoplastique)
                    {
                        list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".EffortMaximal", LocalizedGroup.Controls] ?? "Fmax") + " = " + EffortMaximal.DisplayValueAndUnit);
                    }
                    break;
            }
            return list;
        }

        /// <inheritdoc />
        protected override void InitDataMembers()
        {
            // Initializes every Data member this class prints or copies, including β.
            // EffortMinimal is initialized and copied but never printed.
            Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Effort, true);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle);
            LongueurUtile = DataHelper.GetInitializedData(LongueurUtile, "Lu", EnumDataType.DistanceCote);
            LongueurScellement = DataHelper.GetInitializedData(LongueurScellement, "Ls", EnumDataType.DistanceCote);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort);
            InclinaisonTirantPlanVertical = DataHelper.GetInitializedData(InclinaisonTirantPlanVertical, "β", EnumDataType.Angle);
        }

        public override bool CheckIntegrity()
        {
            // Its return value is ignored; the result comes from HasError at the end, after the
            // 3D-specific checks below add their own errors.
            base.CheckIntegrity();
            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                if (Noeud.NumeroEcran == -1)
                {
                    AddError(null, "CommonErrors.EcranNonSelectionne");
                }
                // Format errors go to ErrorMessages; the parsed angle replaces β only when it is
                // not void.
                Data data = DataHelper.CheckDataFormat(InclinaisonTirantPlanVertical, ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(data))
                {
                    InclinaisonTirantPlanVertical.CopyFrom(data);
                }
                Noeud.CheckIntegrity(ErrorMessages, ParentPhase, "");
                // Lists the other ActionTirantScelle3D actions active at this phase, compared by
                // coordinates below.
                List<ActionTirantScelle3D> list = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionTirantScelle3D, ParentPhase, true, this).Cast<ActionTirantScelle3D>().ToList();
                if (list != null && list.Count > 0)
                {
                    int i = 0;
                    bool estUnique = true;
                    // Stops at the first match. Example: with three active anchors where the
                    // second has the same coordinates, estUnique becomes false at i = 1, the loop
                    // exits, and exactly one AncrageDuplication error is added.
                    while (estUnique && i < list.Count)
                    {
                        ScreenPointCoordinates noeud = list[i].Noeud;
                        estUnique = !Noeud.AreSameCoordinates(noeud);
                        i++;
                    }
                    if (!estUnique)
                    {
                        AddError(null, "CommonErrors.AncrageDuplication");
                    }
                }
            }
            else
            {
                // For Modifier and Desactiver, the node is copied from the target when that target
                // is a 3D grouted anchor; otherwise the node is left unchanged.
                if (ActionCible is ActionTirantScelle3D actionTirantScelle3D)
                {
                    Noeud.CopyFrom(actionTirantScelle3D.Noeud);
                }
            }
            return !HasError;
        }

        /// <summary>
        /// Builds a new action with fresh Data members and copies this one's identity, node, side,
        /// work mode, options and values into it.
        /// </summary>
        public override KReaAction GetInitialAction()
        {
            ActionTirantScelle3D obj = new ActionTirantScelle3D();
            obj.InitDataMembers();
            obj.ParentPhase = ParentPhase;
            obj.Identifiant = Identifiant;
            obj.Noeud.CopyFrom(Noeud);
            obj.CoteApplication = CoteApplication;
            obj.ModeTravail = ModeTravail;
            obj.OptionElastoplastique = OptionElastoplastique;
            obj.ChangePrecontrainte = ChangePrecontrainte;
            obj.InclinaisonTirantPlanVertical.CopyFrom(InclinaisonTirantPlanVertical);
            obj.Precontrainte.CopyFrom(Precontrainte);
            obj.Angle.CopyFrom(Angle);
            obj.LongueurUtile.CopyFrom(LongueurUtile);
            obj.LongueurScellement.CopyFrom(LongueurScellement);
            obj.EffortMinimal.CopyFrom(EffortMinimal);
            obj.EffortMaximal.CopyFrom(EffortMaximal);
            // Stiffness is not copied but forced to 0.0, and the copy is flagged as a fake
            // activation.
            obj.Raideur.Value = 0.0;
            obj.IsFakeActivation = true;
            return obj;
        }
    }
}
