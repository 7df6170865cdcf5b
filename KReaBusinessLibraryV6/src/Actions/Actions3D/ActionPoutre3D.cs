/*
 * Models a 3D beam action inside a phase. It stores material and section values as Data objects,
 * two end nodes, a boundary condition and a traction flag. The constructor places a new beam on
 * the Gauche side unless the phase already has one there. CheckIntegrity must run before the
 * values are relied on. It creates any missing Data, checks the nodes and duplicates, writes the
 * checked values back and, for a Modifier action, restores the fixed geometry from the original
 * action. GetStringToPrint formats the same fields for the phase summary, and Transpose hands a
 * reference value to both node levels.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using System.Xml.Serialization;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Element poutre 3D avec ses extrémités.
    /// </summary>
    [MessagePackObject]
    public class ActionPoutre3D : ActionDesactivable, IDoubleCoordinateAction
    {
        /// <summary>
        /// Température de la poutre.
        /// </summary>
        [Key(140)]
        public Data Temperature { get; set; }

        /// <summary>
        /// Module de Young de la poutre.
        /// </summary>
        [Key(130)]
        public Data ModuleYoung { get; set; }

        /// <summary>
        /// Coefficient de poisson de la poutre.
        /// </summary>
        [Key(129)]
        public Data CoefficientPoisson { get; set; }

        /// <summary>
        /// Coefficient de dilatation thermique linéique de la poutre.
        /// </summary>
        [Key(138)]
        public Data CoefficientDilatationThermiqueLineique { get; set; }

        /// <summary>
        /// Surface en section de la poutre.
        /// </summary>
        [Key(132)]
        public Data Section { get; set; }

        /// <summary>
        /// Inertie de la poutre en torsion.
        /// </summary>
        [Key(131)]
        public Data InertieTorsion { get; set; }

        /// <summary>
        /// Moment d'inertie de la poutre en flexion horizontale.
        /// </summary>
        [Key(133)]
        public Data InertieFlexionHorizontale { get; set; }

        /// <summary>
        /// Moment d'inertie de la poutre en flexion verticale.
        /// </summary>
        [Key(134)]
        public Data InertieFlexionVerticale { get; set; }

        /// <summary>
        /// Poids par unité de longueur d'une poutre.
        /// </summary>
        [Key(141)]
        public Data PoidsLineique { get; set; }

        /// <summary>
        /// Condition de bord.
        /// </summary>
        [Key(139)]
        public EnumConditionBord ConditionBord { get; set; }

        /// <summary>
        /// Permet de choisir si la poutre prend les efforts en traction.
        /// </summary>
        [Key(137)]
        public bool TravailTraction { get; set; }

        /// <summary>
        /// Indique si la poutre prend les efforts en traction.
        /// </summary>
        [IgnoreMember]
        [XmlIgnore]
        public string TravailTractionDisplay => TravailTraction ? Project.Localizer["KreaPrintDataGen.True"] ?? "oui" : Project.Localizer["KreaPrintDataGen.False"] ?? "non";

        /// <summary>
        /// Première extrémité.
        /// </summary>
        [IgnoreMember]
        public ScreenPointCoordinates Noeud1 { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Deuxième extrémité.
        /// </summary>
        [IgnoreMember]
        public ScreenPointCoordinates Noeud2 { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Contien les données de la poutre dans le cas où celle-ci provient du catalogue. Permet ainsi de revenir facilement sur la poutre du catalogue.
        /// </summary>
        [Key(142)]
        public BeamData SelectedBeamData { get; set; }

        /// <summary>
        /// Permet de définir la précontrainte appliquée sur la poutre
        /// </summary>
        [Key(180)]
        public Data Precontrainte { get; set; }

        /// <summary>
        /// ActionPoutre3D Constructor
        /// </summary>
        public ActionPoutre3D() { }

        /// <summary>
        /// ActionPoutre3D Constructor
        /// </summary>
        /// <param name="parentPhase">Phase parent de l'action</param>
        public ActionPoutre3D(Phase parentPhase)
        {
            // The Data properties are created here so they exist from construction on. Objects
            // built with the parameterless constructor get them only when CheckIntegrity calls
            // InitDataMembers.
            InitDataMembers();
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Poutre3D;
            // Only the Gauche side is looked up. The first beam in a phase goes to Gauche, and
            // every later one goes to Droite, even if Droite is already taken.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.Poutre3D, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }
        }

        /// <summary>
        /// Vérifie la cohérence de l'action.
        /// </summary>
        /// <returns>true si l'action est cohérente.</returns>
        public override bool CheckIntegrity()
        {
            // Runs again here because the parameterless constructor skips it. The CheckDataFormat
            // and CopyFrom calls below need each Data property to be in place first.
            InitDataMembers();
            // Errors from earlier runs are dropped, so the returned result reflects only this
            // check.
            ErrorMessages.Clear();
            // A Desactiver action skips all data checks. It only goes through the target check
            // further down.
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // A beam whose two ends have the same screen number is rejected, because both
                    // ends would sit on the same screen.
                    if (Noeud1.NumeroEcran == Noeud2.NumeroEcran)
                    {
                        AddError(null, "CommonErrors.EcransIdentiques");
                    }

                    // Both node checks add their messages to this action's ErrorMessages, with the
                    // parent phase as context.
                    Noeud1.CheckIntegrity(ErrorMessages, ParentPhase, "");
                    Noeud2.CheckIntegrity(ErrorMessages, ParentPhase, "");
                    // Collects the Poutre3D actions already active at this phase, as beams, so
                    // this beam's end nodes can be compared with theirs.
                    var oPoutreAnte = ActionHelper.GetActionsActivesAtPhase(EnumActions.Poutre3D, ParentPhase, true, this).Cast<ActionPoutre3D>().ToList();
                    if (oPoutreAnte != null && oPoutreAnte.Count > 0)
                    {
                        int i = 0;
                        bool estUnique = true;
                        while (estUnique && i < oPoutreAnte.Count)
                        {
                            ScreenPointCoordinates oN1 = oPoutreAnte[i].Noeud1;
                            ScreenPointCoordinates oN2 = oPoutreAnte[i].Noeud2;
                            // estUnique becomes false as soon as an earlier beam has the same two
                            // nodes, whichever way round they are. For example, an earlier beam
                            // A→B and this beam B→A count as duplicates. The loop stops at the
                            // first match.
                            estUnique = ((!oN1.AreSameCoordinates(Noeud1)) || (!oN2.AreSameCoordinates(Noeud2))) && ((!oN1.AreSameCoordinates(Noeud2)) || (!oN2.AreSameCoordinates(Noeud1)));
                            i++;
                        }
                        // Only one duplication error is added, however many earlier beams share
                        // the same nodes, because the loop stops at the first match.
                        if (!estUnique)
                        {
                            AddError(null, "CommonErrors.AncrageDuplication");
                        }
                    }

                    // Reaches the project's 3D structure through phase, phasage and project data,
                    // and tests each wall. A beam whose ends match a wall's two nodes in plan (2D
                    // only, so levels are ignored), in either orientation, is reported as lying
                    // along that wall. Each matching wall adds its own error.
                    foreach (var oWall in Structure3DHelper.GetStructureWalls(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D))
                    {
                        if ((Noeud1.AreSameCoordinates2D(oWall.Node1) && Noeud2.AreSameCoordinates2D(oWall.Node2))
                        || (Noeud2.AreSameCoordinates2D(oWall.Node1) && Noeud1.AreSameCoordinates2D(oWall.Node2)))
                        {
                            AddError(null, "CommonErrors.AlongPolyline");
                        }
                    }

                    // Vérification des données Noeud1 et Noeud2
                    if (Noeud1.NumeroEcran == Noeud2.NumeroEcran)
                    {
                        AddError(null, "CommonErrors.EcransIdentiques");
                    }

                    // On vérifie les granularités des Data:

                    Data oDataTemperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    // Each CheckDataFormat call adds any format problem to ErrorMessages and
                    // returns a Data. In the steps below, a returned value is copied into the
                    // property only when it is neither null nor void. A field whose check yields
                    // nothing keeps its current value.
                    Data oDataModYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data oDataCoefPoisson = DataHelper.CheckDataFormat(CoefficientPoisson, ErrorMessages);
                    Data oDataSection = DataHelper.CheckDataFormat(Section, ErrorMessages);
                    Data oDataInertTorsion = DataHelper.CheckDataFormat(InertieTorsion, ErrorMessages);
                    Data oDataInertFlexH = DataHelper.CheckDataFormat(InertieFlexionHorizontale, ErrorMessages);
                    Data oDataInertFlexV = DataHelper.CheckDataFormat(InertieFlexionVerticale, ErrorMessages);
                    Data oDataCoefTherLin = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages);
                    Data oDataPoidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);
                    Data oDataPrecontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);

                    // Mise à jour des Data
                    if (!DataHelper.IsNullOrVoid(oDataModYoung))
                    {
                        ModuleYoung.CopyFrom(oDataModYoung);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataCoefPoisson))
                    {
                        CoefficientPoisson.CopyFrom(oDataCoefPoisson);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataSection))
                    {
                        Section.CopyFrom(oDataSection);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataInertTorsion))
                    {
                        InertieTorsion.CopyFrom(oDataInertTorsion);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataInertFlexH))
                    {
                        InertieFlexionHorizontale.CopyFrom(oDataInertFlexH);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataInertFlexV))
                    {
                        InertieFlexionVerticale.CopyFrom(oDataInertFlexV);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataTemperature))
                    {
                        // The temperature copied here can still be overwritten at the end of the
                        // method when thermal effects are not in use.
                        Temperature.CopyFrom(oDataTemperature);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataCoefTherLin))
                    {
                        CoefficientDilatationThermiqueLineique.CopyFrom(oDataCoefTherLin);
                    }

                    if (!DataHelper.IsNullOrVoid(oDataPoidsLineique))
                    {
                        PoidsLineique.CopyFrom(oDataPoidsLineique);
                    }

                    // Prestress is handled like the other fields. A null or void result leaves the
                    // stored value as it was.
                    if (!DataHelper.IsNullOrVoid(oDataPrecontrainte))
                    {
                        Precontrainte.CopyFrom(oDataPrecontrainte);
                    }
                }
                else
                {
                    // Vérification du type 'Modifier'

                    // On vérifie les granularités des Data:

                    Data oDataTemperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    // A modification checks only the four values a user may change: temperature,
                    // Young's modulus, linear weight and prestress. Section and inertia values are
                    // not checked here, because they are taken from the original beam below.
                    Data oDataModYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data oDataPoidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);
                    Data oDataPrecontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);

                    // Without both a target and an original action, nothing is copied and the
                    // fields keep what the user entered. A missing target is reported in the
                    // common check after this block.
                    if (ActionCible != null && ActionOriginelle != null)
                    {
                        // Les Noeuds, ne sont pas modifiables
                        if (ActionOriginelle is ActionPoutre3D poutre3D)
                        {
                            // Side, nodes, Poisson's ratio, section, inertias and thermal
                            // coefficient are overwritten from the original beam on every check.
                            // Edits to these fields on a Modifier action therefore never persist.
                            CoteApplication = poutre3D.CoteApplication;
                            Noeud1.CopyFrom(poutre3D.Noeud1);
                            Noeud2.CopyFrom(poutre3D.Noeud2);
                            CoefficientPoisson.CopyFrom(poutre3D.CoefficientPoisson);
                            Section.CopyFrom(poutre3D.Section);
                            InertieTorsion.CopyFrom(poutre3D.InertieTorsion);
                            InertieFlexionHorizontale.CopyFrom(poutre3D.InertieFlexionHorizontale);
                            InertieFlexionVerticale.CopyFrom(poutre3D.InertieFlexionVerticale);
                            CoefficientDilatationThermiqueLineique.CopyFrom(poutre3D.CoefficientDilatationThermiqueLineique);

                            // On affecte les valeurs aux data

                            if (DataHelper.IsNullOrVoid(oDataModYoung))
                            {
                                ModuleYoung.CopyFrom(poutre3D.ModuleYoung);
                            }
                            else
                            {
                                ModuleYoung.CopyFrom(oDataModYoung);
                            }

                            if (DataHelper.IsNullOrVoid(oDataTemperature))
                            {
                                Temperature.CopyFrom(poutre3D.Temperature);
                            }
                            else
                            {
                                Temperature.CopyFrom(oDataTemperature);
                            }

                            if (DataHelper.IsNullOrVoid(oDataPoidsLineique))
                            {
                                PoidsLineique.CopyFrom(poutre3D.PoidsLineique);
                            }
                            else
                            {
                                PoidsLineique.CopyFrom(oDataPoidsLineique);
                            }

                            if (DataHelper.IsNullOrVoid(oDataPrecontrainte))
                            {
                                Precontrainte.CopyFrom(poutre3D.Precontrainte);
                            }
                            else
                            {
                                Precontrainte.CopyFrom(oDataPrecontrainte);
                            }
                        }
                    }
                }
            }

            // Dans tous les cas il faut vérifier que car LD1 ou LD2, il semblerait qu'il arrive que la sélection ne soit plus dans la liste
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // Covers Modifier and Desactiver. The target is looked up by its Identifiant among
                // the Poutre3D actions active at this phase. A target not found there is cleared,
                // which leads straight to the missing-selection error below.
                var oActions = ActionHelper.GetActionsActivesAtPhase(EnumActions.Poutre3D, ParentPhase, true, this).OfType<KReaAction>().ToList();
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(oActions, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }

                // This applies to Modifier as well as Desactiver. Either is an error while it has
                // no target.
                if (ActionCible == null)
                {
                    AddError(null, "LiernePanel3D.AucuneSelection");
                }
            }

            // With thermal effects off, or a project type other than Ecran3D, temperature is
            // forced to 20 and the expansion coefficient to 0.00001, replacing any entered value.
            // This holds for every activation type. With no active project, the first test gives
            // null == false, which is false, but the second gives null != Ecran3D, which is true,
            // so the values are still forced.
            if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == false || Project.ActiveProject?.ProjectOptions?.TypeProjet != EnumTypeProjet.Ecran3D)
            {
                Temperature.Value = 20;
                CoefficientDilatationThermiqueLineique.Value = 0.00001;
            }

            // Returns true only when no step above added an error.
            return !HasError;
        }

        /// <summary>
        /// Initialise les datas si besoin.
        /// </summary>
        private void InitDataMembers()
        {
            // Each property is passed through GetInitializedData with its display symbol and data
            // type, and the returned Data replaces the property. The same symbols are used as
            // fallback labels in GetStringToPrint.
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite);
            CoefficientPoisson = DataHelper.GetInitializedData(CoefficientPoisson, "ν", EnumDataType.SansUnite);
            // Poisson's ratio is the only value given a default here: 0.2 when it is still null or
            // void after initialisation. Every other Data keeps whatever GetInitializedData
            // returns.
            if (DataHelper.IsNullOrVoid(CoefficientPoisson))
            {
                CoefficientPoisson.Value = 0.2;
            }

            Section = DataHelper.GetInitializedData(Section, "S", EnumDataType.AireCentimetres);
            InertieTorsion = DataHelper.GetInitializedData(InertieTorsion, "J", EnumDataType.Inertie);
            InertieFlexionHorizontale = DataHelper.GetInitializedData(InertieFlexionHorizontale, "Iy", EnumDataType.Inertie);
            InertieFlexionVerticale = DataHelper.GetInitializedData(InertieFlexionVerticale, "Iz", EnumDataType.Inertie);
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
            PoidsLineique = DataHelper.GetInitializedData(PoidsLineique, "w", EnumDataType.PoidsSurfacique);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
        }

        /// <summary>
        /// Permet de récupérer le nom à afficher pour l'utilisateur de l'action.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            // The display name depends only on the action type, not on the beam's side or number.
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Les actions 3D ne sont pas créées depuis une ligne de données : rien à lire.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        /// <summary>
        /// Récupère la description du type d'action (tel que définit dans 'Krea.lang.en').
        /// </summary>
        /// <param name="forElu">Permet de récupérer la description pour la bibliothèque Elu.</param>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // Builds one line per printed value. Indent tabs show nesting: one tab for beam fields
            // and two for node coordinates.
            var messages = new List<string>();
            var localizer = Project.Localizer;

            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // The header combines the localized action label, the localized side and the
                    // action number. These two lookups have no fallback text, unlike the field
                    // labels below, which fall back to a symbol with ??.
                    messages.Add(string.Format("{0} {1} n°{2}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Activer"], localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}"], NumeroAction));
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud1"] ?? "Nœud 1") + ":");
                    // The level z is printed only for the first node. For the second node only X
                    // and Y are printed.
                    messages.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.LevelPoint"] ?? "z") + " = " + Noeud1.LevelPoint.DisplayValueAndUnit);
                    messages.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalX"] ?? "X") + " = " + Noeud1.GlobalX.DisplayValueAndUnit);
                    messages.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalY"] ?? "Y") + " = " + Noeud1.GlobalY.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud2"] ?? "Nœud 2") + ":");
                    messages.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalX"] ?? "X") + " = " + Noeud2.GlobalX.DisplayValueAndUnit);
                    messages.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalY"] ?? "Y") + " = " + Noeud2.GlobalY.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ModuleYoung"] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientPoisson"] ?? "ν") + " = " + CoefficientPoisson.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Section"] ?? "S") + " = " + Section.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieTorsion"] ?? "J") + " = " + InertieTorsion.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionHorizontale"] ?? "Iy") + " = " + InertieFlexionHorizontale.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionVerticale"] ?? "Iz") + " = " + InertieFlexionVerticale.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".PoidsLineique"] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);

                    // The boundary condition uses one localization key per enum value. When a key
                    // gives null, the enum name itself is printed, for example the raw member name
                    // of ConditionBord.
                    var conditionBord = localizer[$"KreaPrintSynthPhas.{GetType().Name}.ConditionBord.{ConditionBord}"];
                    conditionBord ??= ConditionBord.ToString();

                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ConditionBord"] ?? "Condition de bord") + " = " + conditionBord);

                    // The yes/no text comes from the plain "True" and "False" keys. Only the label
                    // has a fallback, "Travail en traction".
                    if (TravailTraction)
                    {
                        var traction = Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.TravailTraction"] ?? "Travail en traction";
                        string oui = Project.Localizer["True"];
                        messages.Add("\t" + traction + " : " + oui);
                    }
                    else
                    {
                        var traction = Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.TravailTraction"] ?? "Travail en traction";
                        string non = Project.Localizer["False"];
                        messages.Add("\t" + traction + " : " + non);
                    }

                    // When the beam is activated, prestress is printed only when it is set and not
                    // zero. A zero prestress is left out of the summary.
                    if (Precontrainte != null && !DataHelper.IsNullOrVoid(Precontrainte) && Precontrainte.Value != 0)
                    {
                        messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte"] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    }

                    // Thermal lines appear only when thermal effects are on and the project is
                    // Ecran3D. This is the opposite of the case where CheckIntegrity forces the
                    // default temperature and coefficient. With no active project, neither line is
                    // printed.
                    if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
                    {
                        messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Temperature"] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                        messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientDilatationThermiqueLineique"] ?? "α") + " = " + CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
                    }

                    break;

                case EnumActiverDesactiver.Desactiver:
                    // A deactivation prints a single line with the label and the action number. It
                    // gives no beam values.
                    messages.Add(string.Format("{0} n°{1}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Desactiver"], NumeroAction));
                    break;

                case EnumActiverDesactiver.Modifier:
                    // A modification prints only the values a user can change. Prestress is
                    // printed here even when it is zero, and the expansion coefficient is never
                    // printed, since it is copied from the original beam.
                    messages.Add(string.Format("{0} {1} n°{2}", localizer["KreaPrintSynthPhas." + GetType().Name + ".Modifier"], localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}"], NumeroAction));
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ModuleYoung"] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                    messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".PoidsLineique"] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
                    if (Precontrainte != null && !DataHelper.IsNullOrVoid(Precontrainte))
                    {
                        messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte"] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                    }

                    // Only the temperature is added for thermal effects, under the same project
                    // condition as for an activation.
                    if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
                    {
                        messages.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Temperature"] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                    }

                    break;
            }

            return messages;
        }

        /// <summary>
        /// Permet de transposer l'objet à partir d'une source.
        /// </summary>
        public override void Transpose(double refValue)
        {
            // Only the level of each end node is given refValue. The X and Y coordinates and the
            // beam properties stay as they are.
            Noeud1.LevelPoint.Transpose(refValue);
            Noeud2.LevelPoint.Transpose(refValue);
        }
    }
}
