/*
 * Models a 3D tie link between two screen points, with axial stiffness, an optional prestress, an
 * optional allowable tensile force, a temperature and a thermal expansion coefficient.
 * CheckIntegrity is the main entry point. It rebuilds the Data members and clears old errors. For
 * Modifier and Desactiver it then checks the target action, and for Modifier it copies the nodes
 * and fills blank values from that target. For Activer and Modifier it checks geometry and
 * mechanics, and it resets thermal values when 3D thermal effects are off. GetInitialAction builds
 * a fake activation copy with zero stiffness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public sealed class ActionTirantLiaison3D : ActionDesactivable, IDoubleCoordinateAction
    {
        /// <summary>
        /// CheckGeomData overwrites Noeud2's level with Noeud1's parsed level, so both ends of the
        /// link always share one level.
        /// </summary>
        public ScreenPointCoordinates Noeud1 { get; set; } = new ScreenPointCoordinates();
        public ScreenPointCoordinates Noeud2 { get; set; } = new ScreenPointCoordinates();
        /// <summary>
        /// These Data members stay null after the parameterless constructor until InitDataMembers
        /// runs, which CheckIntegrity and GetInitialAction both do first.
        /// </summary>
        public Data RigiditeAxiale { get; set; }
        /// <summary>
        /// When false, Precontrainte is not validated or printed, and in Modifier mode it is
        /// replaced by the target action's value.
        /// </summary>
        public bool ModifierPrecontrainte { get; set; }
        public Data Precontrainte { get; set; }
        /// <summary>
        /// Controls EffortAdmissibleTraction the same way ModifierPrecontrainte controls
        /// Precontrainte.
        /// </summary>
        public bool ModifierComportementElasto { get; set; }
        public Data EffortAdmissibleTraction { get; set; }
        public Data Temperature { get; set; }
        public Data CoefficientDilatationThermiqueLineique { get; set; }

        /// <summary>
        /// Leaves TypeAction, TypeActivation and every Data member unset; GetInitialAction fills
        /// these in itself after calling it.
        /// </summary>
        public ActionTirantLiaison3D()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionTirantLiaison3D(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            // A new action starts as an Activer of type ActionTirantLiaison3D with initialized
            // Data members.
            InitInfos();
        }

        public override bool CheckIntegrity()
        {
            // Called first because every later step dereferences the Data members with CopyFrom or
            // Value assignments.
            InitDataMembers();
            // Cleared so that messages from an earlier call do not carry into this check's result.
            ErrorMessages.Clear();




            // Both Modifier and Desactiver act on an existing link. ValidateTargetAction clears
            // ActionCible and adds an error when that link is not active at this phase.
            if (new[] { EnumActiverDesactiver.Modifier, EnumActiverDesactiver.Desactiver }.Contains(TypeActivation))
            {
                ValidateTargetAction();
            }
            

            // A modification always keeps the target's nodes. A value is inherited only when it is
            // both void and has an empty input string; for example, leaving ES blank makes it take
            // the target's stiffness.
            if (TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (ActionCible is ActionTirantLiaison3D actionTirantLiaison3D)
                {
                    Noeud1.CopyFrom(actionTirantLiaison3D.Noeud1);
                    Noeud2.CopyFrom(actionTirantLiaison3D.Noeud2);

                    if (DataHelper.IsNullOrVoid(RigiditeAxiale) && string.IsNullOrEmpty(RigiditeAxiale?.InputString))
                    {
                        RigiditeAxiale.CopyFrom(actionTirantLiaison3D.RigiditeAxiale);
                    }
                    // The prestress is also inherited when ModifierPrecontrainte is false, so any
                    // value typed while the option is off is discarded.
                    if (!ModifierPrecontrainte || (DataHelper.IsNullOrVoid(Precontrainte) && string.IsNullOrEmpty(Precontrainte?.InputString)))
                    {
                        Precontrainte.CopyFrom(actionTirantLiaison3D.Precontrainte);
                    }
                    if (!ModifierComportementElasto || (DataHelper.IsNullOrVoid(EffortAdmissibleTraction) && string.IsNullOrEmpty(EffortAdmissibleTraction?.InputString)))
                    {
                        EffortAdmissibleTraction.CopyFrom(actionTirantLiaison3D.EffortAdmissibleTraction);
                    }

                    // Copied unconditionally, so a Modifier action can never change the expansion
                    // coefficient.
                    CoefficientDilatationThermiqueLineique.CopyFrom(actionTirantLiaison3D.CoefficientDilatationThermiqueLineique);

                    if (DataHelper.IsNullOrVoid(Temperature) && string.IsNullOrEmpty(Temperature?.InputString))
                    {
                        Temperature.CopyFrom(actionTirantLiaison3D.Temperature);
                    }
                }
            }
            
            // Desactiver skips these checks because it only needs a valid target.
            if (new[] { EnumActiverDesactiver.Activer, EnumActiverDesactiver.Modifier }.Contains(TypeActivation))
            {
                CheckGeomData();
                CheckMechData();
            }
            // Applies unless the active project is an Ecran3D with 3D thermal effects enabled,
            // which includes the case where there is no active project. It runs after
            // CheckMechData, so it overwrites any parsed input with T = 20.0 and α = 1e-05 for
            // Activer and Desactiver, but never for Modifier.
            if (!(Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D) && TypeActivation != EnumActiverDesactiver.Modifier)
            {
                Temperature.Value = 20.0;
                CoefficientDilatationThermiqueLineique.Value = 1e-05;
            }
            return !HasError;
        }

        /// <summary>
        /// Node checks and the level parse add their errors to ErrorMessages. The level is then
        /// compared with the wall top (Structure3D.CoteTete) and the wall bottom at this phase.
        /// </summary>
        private void CheckGeomData()
        {
            Noeud1.CheckIntegrity(ErrorMessages, ParentPhase, "");
            Noeud2.CheckIntegrity(ErrorMessages, ParentPhase, "");
            Data data = DataHelper.CheckDataFormat(Noeud1.LevelPoint, ErrorMessages, "");
            Data wallTopAtPhaseForAction = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete;
            Data wallBottomAtPhase = ProjectHelper.GetWallBottomAtPhase(ParentPhase, null);
            // Example: with a top of 0.0 and a bottom of -12.0, a level of -5.0 passes, while
            // -15.0 adds ZHorsEcran. A void parsed level skips the check.
            if (!DataHelper.IsNullOrVoid(data) && !IsBetween(data, wallTopAtPhaseForAction, wallBottomAtPhase))
            {
                AddError(Noeud1.LevelPoint, "TirantLiaisonPanel.ZHorsEcran");
            }
            // The parsed value is written back into both nodes, so Noeud2's own level input is
            // never used.
            if (!DataHelper.IsNullOrVoid(data))
            {
                Noeud1.LevelPoint.CopyFrom(data);
                Noeud2.LevelPoint.CopyFrom(data);
            }
        }

        /// <summary>
        /// Each field is parsed by CheckDataFormat, which records format errors. The parsed result
        /// replaces the field only when it is not void, so an invalid entry keeps its original
        /// Data.
        /// </summary>
        private void CheckMechData()
        {
            Data data = DataHelper.CheckDataFormat(RigiditeAxiale, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(data))
            {
                RigiditeAxiale.CopyFrom(data);
            }
            Data data2 = DataHelper.CheckDataFormat(Temperature, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(data2))
            {
                Temperature.CopyFrom(data2);
            }
            Data data3 = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(data3))
            {
                CoefficientDilatationThermiqueLineique.CopyFrom(data3);
            }
            // Prestress and allowable force are parsed only when their option is on, matching what
            // GetStringToPrint shows.
            if (ModifierPrecontrainte)
            {
                Data data4 = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(data4))
                {
                    Precontrainte.CopyFrom(data4);
                }
            }
            if (ModifierComportementElasto)
            {
                Data data5 = DataHelper.CheckDataFormat(EffortAdmissibleTraction, ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(data5))
                {
                    EffortAdmissibleTraction.CopyFrom(data5);
                }
            }
        }

        private void ValidateTargetAction()
        {
            // Lists the ActionTirantLiaison3D actions active at this phase, then matches the
            // target against them by Identifiant.
            var existingAction = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionTirantLiaison3D, ParentPhase, true, this).OfType<KReaAction>().ToList();

            if (ActionCible == null || !SearchActionInListDesactivableByGuid(existingAction, ActionCible.Identifiant))
            {
                ActionCible = null;
                AddError(null, "TirantLiaisonPanel.AucuneSelection");
            }
        }

        /// <summary>
        /// Inclusive check, sup &gt;= val &gt;= inf. Any void argument returns true, so a missing
        /// wall bound never produces an out-of-range error.
        /// </summary>
        private static bool IsBetween(Data val, Data sup, Data inf)
        {
            if (DataHelper.IsNullOrVoid(val) || DataHelper.IsNullOrVoid(sup) || DataHelper.IsNullOrVoid(inf))
            {
                return true;
            }
            return sup.Value >= val.Value && val.Value >= inf.Value;
        }

        private void InitInfos()
        {
            // Sets the defaults for a newly created link.
            TypeAction = EnumActions.ActionTirantLiaison3D;
            TypeActivation = EnumActiverDesactiver.Activer;
            InitDataMembers();
        }

        private void InitDataMembers()
        {
            // Each member keeps its existing Data if present and gets its display symbol and data
            // type (temperature, per-degree, or force).
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
            RigiditeAxiale = DataHelper.GetInitializedData(RigiditeAxiale, "ES", EnumDataType.Effort);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            EffortAdmissibleTraction = DataHelper.GetInitializedData(EffortAdmissibleTraction, "Fadm,tr", EnumDataType.Effort);
        }

        /// <summary>
        /// Activer and Modifier print the same lines and differ only in the localized heading;
        /// Desactiver prints the heading alone. Temperature and coefficient are not printed.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            ILocalizer localizer = Project.Localizer;
            List<string> list = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    list.Add(string.Format("{0} n°{1}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Activer", LocalizedGroup.Controls], NumeroAction));
                    list.Add("\tES = " + RigiditeAxiale.DisplayValueAndUnit);
                    if (ModifierPrecontrainte)
                    {
                        list.Add("\tP = " + Precontrainte.DisplayValueAndUnit);
                    }
                    if (ModifierComportementElasto)
                    {
                        list.Add("\tFadm,tr = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    list.Add(string.Format("{0} n°{1}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Desactiver", LocalizedGroup.Controls], NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    list.Add(string.Format("{0} n°{1}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Modifier", LocalizedGroup.Controls], NumeroAction));
                    list.Add("\tES = " + RigiditeAxiale.DisplayValueAndUnit);
                    if (ModifierPrecontrainte)
                    {
                        list.Add("\tP = " + Precontrainte.DisplayValueAndUnit);
                    }
                    if (ModifierComportementElasto)
                    {
                        list.Add("\tFadm,tr = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                    }
                    break;
            }
            return list;
        }

        public override void Transpose(double refValue)
        {
            // Shifts the level of both nodes by refValue.
            Noeud1.LevelPoint.Transpose(refValue);
            Noeud2.LevelPoint.Transpose(refValue);
        }

        public override string GetLocalizedActionName()
        {
            // Uses the localized name of TypeAction.
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Les actions 3D ne sont pas créées depuis une ligne de données : rien à lire.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <inheritdoc />
        public override bool HasCurrentDoubleActivation { get => ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeAncrageTirantLiaison == EnumMethodeAncrage.EnDeuxTemps && ModifierPrecontrainte; }

        /// <inheritdoc />
        public override KReaAction GetInitialAction()
        {
            // The copy shares this action's Identifiant, phase, nodes and options, and is marked
            // as an Activer with IsFakeActivation set.
            ActionTirantLiaison3D initial = new ActionTirantLiaison3D();
            initial.InitDataMembers();
            initial.Identifiant = Identifiant;
            initial.ParentPhase = ParentPhase;
            initial.Noeud1.CopyFrom(Noeud1);
            initial.Noeud2.CopyFrom(Noeud2);
            initial.TypeActivation = EnumActiverDesactiver.Activer;
            initial.Identifiant = Identifiant;
            initial.CoteApplication = CoteApplication;
            initial.TypeAction = EnumActions.ActionTirantLiaison3D;
            initial.ModifierPrecontrainte = ModifierPrecontrainte;
            initial.Precontrainte.CopyFrom(Precontrainte);
            initial.ModifierComportementElasto = ModifierComportementElasto;
            initial.EffortAdmissibleTraction.CopyFrom(EffortAdmissibleTraction);
            initial.Temperature.CopyFrom(Temperature);
            initial.CoefficientDilatationThermiqueLineique.CopyFrom(CoefficientDilatationThermiqueLineique);
            // Stiffness is the only value not carried over: it is forced to 0.0 instead of copying
            // RigiditeAxiale.
            initial.RigiditeAxiale.Value = 0.0;
            initial.IsFakeActivation = true;
            return initial;
        }
    }


}
