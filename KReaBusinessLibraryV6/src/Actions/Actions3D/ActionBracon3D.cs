/*
 * Models a strut (bracon) in a 3D project: a beam described by material, section, inertia, weight
 * and ground-stiffness values, three footing lengths and an anchoring node on a wall. The phase
 * constructor and CheckIntegrity both call InitDataMembers first, because later steps call
 * CopyFrom or set Value on these members directly. For a creation, CheckIntegrity parses every
 * entered value, copies back each one that parsed, and checks that the footings do not lie on a
 * wall or on a slab or raft base level. For a modification, it copies most values from the
 * original action and keeps only new entries for Young's modulus, temperature and linear weight.
 * Modifications and deactivations must point at a strut that is still active, and thermal inputs
 * are reset to defaults when 3D thermal effects are off.
 */
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using System;
using MessagePack;
using System.Diagnostics.CodeAnalysis;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Action de type BRACON en 3D
    /// </summary>
    public class ActionBracon3D : ActionDesactivable, ISingleCoordinateAction
    {
        /// <summary>
        /// Température de la poutre
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data Temperature { get; set; }

        /// <summary>
        /// Module de Young du matériau de la poutre
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data ModuleYoung { get; set; }

        /// <summary>
        /// Coefficent de Poisson
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data CoefficientPoisson { get; set; }

        /// <summary>
        /// Coefficient de dilatation thermique linéique
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data CoefficientDilatationThermiqueLineique { get; set; }

        /// <summary>
        /// Section de la poutre
        /// </summary>
        public Data Section { get; set; }

        /// <summary>
        /// Inertie de torsion
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data InertieTorsion { get; set; }

        /// <summary>
        /// Inertie de flexion horizontale
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data InertieFlexionHorizontale { get; set; }

        /// <summary>
        /// Inertie de flexion verticale
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data InertieFlexionVerticale { get; set; }

        /// <summary>
        /// Poids linéique de la poutre
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data PoidsLineique { get; set; }

        /// <summary>
        /// Longueur de semelle en X. Elle est en général calculée
        /// par KRea mais peut être différente ce la longueur
        /// explicite de la dalle.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data SemelleX { get; set; }

        /// <summary>
        /// Longueur de semelle en Y. Elle est en général calculée
        /// par KRea mais peut être différente ce la longueur
        /// explicite de la dalle.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data SemelleY { get; set; }

        /// <summary>
        /// Longueur de semelle en Z. Elle est en général calculée
        /// par KRea mais peut être différente ce la longueur
        /// explicite de la dalle.
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data SemelleZ { get; set; }

        /// <summary>
        /// Coordonnée d'app
        /// </summary>
        public ScreenPointCoordinates Noeud { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Rigidité normale au sol
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data RigiditeNormale { get; set; }

        /// <summary>
        /// Rigidité tangentielle au sol
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data RigiditeTangentielle { get; set; }

        /// <summary>
        /// Rigidité en rotation au sol
        /// </summary>
        [SuppressMessage("Style", "IDE1006:Styles de nommage", Justification = "<En attente>")]
        public Data RigiditeRotationelle { get; set; }

        /// <summary>
        /// Définit la condition de bord par lequel doit transiter le bracon
        /// </summary>
        public EnumConditionBord ConditionBord { get; set; }

        /// <summary>
        /// if false --> travail en compression 
        /// if true --> travail en traction
        /// </summary>
        public bool TravailTraction { get; set; }

        public BeamData SelectedBeamData { get; set; }
        /// <summary>
        /// Constructeur de l'action
        /// </summary>
        public ActionBracon3D()
        {
        }

        /// <summary>
        /// Constructeur de l'action
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionBracon3D(Phase parentPhase)
        {
            // Runs before the side is chosen so that every Data member has been assigned before
            // the action is used.
            InitDataMembers();
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Bracon;
            // The side is picked by whether another strut already exists: if a Bracon on the left
            // wall exists in the parent phase, this one goes on the right, otherwise on the left.
            // A first strut therefore lands on the left and a second on the right.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.Bracon, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }
        }

        /// <summary>
        /// Pour vérifier la validité de l'action
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Repeated here because the parameterless constructor does not call InitDataMembers,
            // and an action built that way would otherwise reach the CopyFrom calls below with
            // unassigned members.
            InitDataMembers();
            // Cleared first so that HasError at the end reflects only the checks of this call.
            ErrorMessages.Clear();
            // refX and refY are the plan lengths of the rectangular structure, used to tell
            // whether a footing coordinate sits on the far wall; eps is the project's geometric
            // tolerance for every comparison below.
            double refX = Project.ActiveProject.Structure3D.RectangularStructure.XLength.Value;
            double refY = Project.ActiveProject.Structure3D.RectangularStructure.YLength.Value;
            double eps = Project.ActiveProject.ProjectOptions.PrecisionGeometrie.Value;
            // A deactivation skips all data handling and only goes through the target check
            // further down.
            if (TypeActivation == EnumActiverDesactiver.Creer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (TypeActivation == EnumActiverDesactiver.Creer)
                {
                    // A screen number of -1 means no wall was picked for the node.
                    if (Noeud.NumeroEcran == -1)
                    {
                        AddError(null, "CommonErrors.EcranNonSelectionne");
                    }
                    Noeud.CheckIntegrity(ErrorMessages, ParentPhase);

                    // Each CheckDataFormat call returns a parsed Data and records format errors in
                    // ErrorMessages; the property itself is overwritten only later, and only when
                    // the parsed result is neither null nor void.
                    Data rNewTemperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    Data rNewModuleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data rNewCoefficientPoisson = DataHelper.CheckDataFormat(CoefficientPoisson, ErrorMessages);
                    Data rNewSection = DataHelper.CheckDataFormat(Section, ErrorMessages);
                    Data rNewInertieTorsion = DataHelper.CheckDataFormat(InertieTorsion, ErrorMessages);
                    Data rNewInertieFlexionHorizontale = DataHelper.CheckDataFormat(InertieFlexionHorizontale, ErrorMessages);
                    Data rNewInertieFlexionVerticale = DataHelper.CheckDataFormat(InertieFlexionVerticale, ErrorMessages);
                    Data rNewCoefficientDilatation = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages);
                    Data rNewPoidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);
                    Data rNewSemelleX = DataHelper.CheckDataFormat(SemelleX, ErrorMessages);
                    Data rNewSemelleY = DataHelper.CheckDataFormat(SemelleY, ErrorMessages);
                    Data rNewSemelleZ = DataHelper.CheckDataFormat(SemelleZ, ErrorMessages);
                    Data rNewRigiditeNormale = DataHelper.CheckDataFormat(RigiditeNormale, ErrorMessages);
                    Data rNewRigiditeTangnetielle = DataHelper.CheckDataFormat(RigiditeTangentielle, ErrorMessages);
                    Data rNewRigiditeRotationelle = DataHelper.CheckDataFormat(RigiditeRotationelle, ErrorMessages);

                    // Collects the base levels of every slab and raft action active at this phase;
                    // a footing in Z must not coincide with any of them.
                    List<ActionDalle3D> dServitudesActives = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.Dalle3D, ParentPhase).OfType<ActionDalle3D>().ToList();
                    List<ActionRadier3D> radier3DServitudesActives = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionRadier3D, ParentPhase).OfType<ActionRadier3D>().ToList();
                    List<double> baseSoilLevels = new List<double>();
                    if (dServitudesActives != null)
                    {
                        baseSoilLevels.AddRange(dServitudesActives.Select(d => d.NiveauBaseDalle.Value));
                    }
                    if (radier3DServitudesActives != null)
                    {
                        baseSoilLevels.AddRange(radier3DServitudesActives.Select(r => r.NiveauBaseDalle.Value));
                    }


                    // The parsed value is copied back before the check, so a rejected footing
                    // length is still kept on the action along with its error.
                    if (!DataHelper.IsNullOrVoid(rNewSemelleX))
                    {
                        SemelleX.CopyFrom(rNewSemelleX);
                        // Vérificatopn de la longueur de la semelle
                        if (Math.Abs(rNewSemelleX.Value) < eps || Math.Abs(rNewSemelleX.Value - refX) < eps)
                        {
                            // A footing X within eps of 0 or of refX lies on one of the two walls.
                            // Example: refX = 10, eps = 0.001, SemelleX = 9.9995 gives |9.9995 -
                            // 10| = 0.0005 < eps, so this error is added.
                            AddError(SemelleX, "BraconPanel3D.SemelleOnWall");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(rNewSemelleY))
                    {
                        SemelleY.CopyFrom(rNewSemelleY);
                        // Vérificatopn de la longueur de la semelle
                        if (Math.Abs(rNewSemelleY.Value) < eps || Math.Abs(rNewSemelleY.Value - refY) < eps)
                        {
                            // Same rule as for X, measured against the structure's Y length.
                            AddError(SemelleY, "BraconPanel3D.SemelleOnWall");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(rNewSemelleZ))
                    {
                        SemelleZ.CopyFrom(rNewSemelleZ);
                        // With no slab or raft active, no Z check is made at all.
                        if (baseSoilLevels.Count > 0)
                        {
                            // Vérification de la longueur de la semelle
                            foreach (var bsl in baseSoilLevels)
                            {
                                // Each matching level adds its own error, so two slabs sharing one
                                // base level give two identical messages. Example: levels {-5,
                                // -8}, eps = 0.001, SemelleZ = -5.0002 matches -5 only and adds
                                // one error.
                                if (Math.Abs(rNewSemelleZ.Value - bsl) < eps)
                                {
                                    AddError(SemelleZ, "BraconPanel3D.SemelleOnSoil");
                                }
                            }
                        }
                    }

                    // The remaining members are copied back with no range check; only format
                    // errors from CheckDataFormat apply to them.
                    if (!DataHelper.IsNullOrVoid(rNewModuleYoung))
                    {
                        ModuleYoung.CopyFrom(rNewModuleYoung);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewCoefficientPoisson))
                    {
                        CoefficientPoisson.CopyFrom(rNewCoefficientPoisson);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewSection))
                    {
                        Section.CopyFrom(rNewSection);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewInertieTorsion))
                    {
                        InertieTorsion.CopyFrom(rNewInertieTorsion);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewInertieFlexionHorizontale))
                    {
                        InertieFlexionHorizontale.CopyFrom(rNewInertieFlexionHorizontale);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewInertieFlexionVerticale))
                    {
                        InertieFlexionVerticale.CopyFrom(rNewInertieFlexionVerticale);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewTemperature))
                    {
                        Temperature.CopyFrom(rNewTemperature);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewCoefficientDilatation))
                    {
                        CoefficientDilatationThermiqueLineique.CopyFrom(rNewCoefficientDilatation);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewPoidsLineique))
                    {
                        PoidsLineique.CopyFrom(rNewPoidsLineique);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewRigiditeNormale))
                    {
                        RigiditeNormale.CopyFrom(rNewRigiditeNormale);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewRigiditeTangnetielle))
                    {
                        RigiditeTangentielle.CopyFrom(rNewRigiditeTangnetielle);
                    }
                    if (!DataHelper.IsNullOrVoid(rNewRigiditeRotationelle))
                    {
                        RigiditeRotationelle.CopyFrom(rNewRigiditeRotationelle);
                    }
                }

                else
                {
                    // In a modification, only these three values may be edited; every other member
                    // is taken from the original action below.
                    Data rNewTemperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    Data rNewModuleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data rNewPoidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);

                    // With no target or no original action, nothing is copied here, and the target
                    // check below reports the missing selection.
                    if (ActionCible != null && ActionOriginelle != null)
                    {
                        if (ActionOriginelle is ActionBracon3D)
                        {
                            var originalAction = ActionOriginelle as ActionBracon3D;
                            CoteApplication = originalAction.CoteApplication;

                            // Side, node, footings, section, inertias and stiffnesses are copied
                            // from the original unconditionally, so any edit to them in a
                            // modification is overwritten.
                            Noeud.CopyFrom(originalAction.Noeud);
                            // Données hors liaison
                            SemelleX.CopyFrom(originalAction.SemelleX);
                            SemelleY.CopyFrom(originalAction.SemelleY);
                            SemelleZ.CopyFrom(originalAction.SemelleZ);
                            CoefficientPoisson.CopyFrom(originalAction.CoefficientPoisson);
                            Section.CopyFrom(originalAction.Section);
                            InertieTorsion.CopyFrom(originalAction.InertieTorsion);
                            InertieFlexionHorizontale.CopyFrom(originalAction.InertieFlexionHorizontale);
                            InertieFlexionVerticale.CopyFrom(originalAction.InertieFlexionVerticale);
                            CoefficientDilatationThermiqueLineique.CopyFrom(originalAction.CoefficientDilatationThermiqueLineique);
                            RigiditeNormale.CopyFrom(originalAction.RigiditeNormale);
                            RigiditeTangentielle.CopyFrom(originalAction.RigiditeTangentielle);
                            RigiditeRotationelle.CopyFrom(originalAction.RigiditeRotationelle);


                            // An empty entry keeps the original value and a filled one replaces
                            // it; the same pattern applies to temperature and linear weight.
                            if (DataHelper.IsNullOrVoid(rNewModuleYoung))
                            {
                                ModuleYoung.CopyFrom(originalAction.ModuleYoung);
                            }
                            else
                            {
                                ModuleYoung.CopyFrom(rNewModuleYoung);
                            }

                            if (DataHelper.IsNullOrVoid(rNewTemperature))
                            {
                                Temperature.CopyFrom(originalAction.Temperature);
                            }
                            else
                            {
                                Temperature.CopyFrom(rNewTemperature);
                            }

                            if (DataHelper.IsNullOrVoid(rNewPoidsLineique))
                            {
                                PoidsLineique.CopyFrom(originalAction.PoidsLineique);
                            }
                            else
                            {
                                PoidsLineique.CopyFrom(rNewPoidsLineique);
                            }
                        }
                    }
                }
            }

            // Applies to modifications and deactivations: the target must be among the Bracon
            // actions active at this phase, searched with this action excluded.
            if (TypeActivation != EnumActiverDesactiver.Creer)
            {
                var banquettePrecedente = ActionHelper.GetActionsActivesAtPhase(EnumActions.Bracon, ParentPhase, true, this).OfType<KReaAction>().ToList();
                // A target no longer found by identifier is cleared, so the error below is
                // reported both for a stale target and for no selection.
                if (ActionCible != null && KReaAction.SearchActionInListDesactivableByGuid(banquettePrecedente, ActionCible.Identifiant) == false)
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "LiernePanel3D.AucuneSelection");
                }
            }
            // Runs after the copies above, so a temperature or expansion coefficient entered or
            // inherited is replaced by 20 and 0.00001 whenever 3D thermal effects are off or the
            // project type is not Ecran3D.
            if ((Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D ?? false) == false ||
                (Project.ActiveProject?.ProjectOptions.TypeProjet) != EnumTypeProjet.Ecran3D)
            {
                Temperature.Value = 20d;
                CoefficientDilatationThermiqueLineique.Value = 0.00001;
            }
            // Valid only if none of the steps above recorded an error.
            return HasError == false;
        }

        /// <summary>
        /// Each member is assigned the result of GetInitializedData given its current value, with a
        /// symbol and a unit type; only Poisson's ratio passes an explicit default, 0.2.
        /// </summary>
        private void InitDataMembers()
        {
            SemelleX = DataHelper.GetInitializedData(SemelleX, "Sx", EnumDataType.SansUnite, false);
            SemelleY = DataHelper.GetInitializedData(SemelleY, "Sy", EnumDataType.SansUnite, false);
            SemelleZ = DataHelper.GetInitializedData(SemelleZ, "Sz", EnumDataType.SansUnite, false);
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite, false);
            CoefficientPoisson = DataHelper.GetInitializedData(CoefficientPoisson, "ν", 0.2, EnumDataType.SansUnite, false);
            Section = DataHelper.GetInitializedData(Section, "S", EnumDataType.AireCentimetres, false);
            InertieTorsion = DataHelper.GetInitializedData(InertieTorsion, "J", EnumDataType.Inertie, false);
            InertieFlexionHorizontale = DataHelper.GetInitializedData(InertieFlexionHorizontale, "Iy", EnumDataType.Inertie, false);
            InertieFlexionVerticale = DataHelper.GetInitializedData(InertieFlexionVerticale, "Iz", EnumDataType.Inertie, false);
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature, false);
            CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature, false);
            PoidsLineique = DataHelper.GetInitializedData(PoidsLineique, "w", EnumDataType.PoidsSurfacique, false);
            RigiditeNormale = DataHelper.GetInitializedData(RigiditeNormale, "Kn", EnumDataType.Pression, false);
            RigiditeTangentielle = DataHelper.GetInitializedData(RigiditeTangentielle, "Kt", EnumDataType.Pression, false);
            RigiditeRotationelle = DataHelper.GetInitializedData(RigiditeRotationelle, "Kc", EnumDataType.RaideurEnRotation, false);
        }

        /// <summary>
        /// The displayed name depends only on the action type, Bracon.
        /// </summary>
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
        /// Localise les string pour affichage à l'écran
        /// </summary>
        /// <returns></returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // One line for a deactivation, one for a modification and two for a creation; any
            // other activation type returns an empty list.
            List<string> rResult = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Creer:
                    // Localization keys are built from the runtime class name and the activation
                    // type, so a subclass would look up its own keys.
                    rResult.Add(string.Format("{0} {1} n°{2}",
                        Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls],
                    Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication), LocalizedGroup.Controls],
                    NumeroAction));
                    // Second creation line: the node's application level with its unit.
                    rResult.Add(string.Format("\t{0} {1}",
                        Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name.ToString()), LocalizedGroup.Controls],
                        Noeud.LevelPoint.DisplayUnitAndValue));
                    break;
                case EnumActiverDesactiver.Desactiver:
                    rResult.Add(string.Format("{0} n°{1}",
                        Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls],
                        NumeroAction));
                    break;
                case EnumActiverDesactiver.Modifier:
                    // Unlike the creation line, the side is looked up under this class's own key
                    // rather than under the shared Action key.
                    rResult.Add(string.Format("{0} {1} n°{2}",
                        Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls],
                    Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), CoteApplication), LocalizedGroup.Controls],
                        NumeroAction));
                    break;
            }
            return rResult;
        }

        /// <param name="refValue"></param>
        public override void Transpose(double refValue)
        {
            // Only the node's level follows the change of reference; the footing lengths,
            // including SemelleZ, are left unchanged.
            Noeud.LevelPoint.Transpose(refValue);
        }
    }
}
