/*
 * Wraps one ActionPoutre3D beam action as a single row of a multi-line beam list. Every coordinate
 * and material getter reads straight through to PoutreAction and its two nodes, and only Number is
 * held locally. The parameterless constructor sets up Number alone, so PoutreAction must be
 * assigned, by the Phase constructor or the setter, before any pass-through property is read.
 * CheckIntegrity and GetStringToPrint are the members that accept a missing PoutreAction,
 * returning false and an empty list. GetStringToPrint turns the beam into indented, localized text
 * lines and falls back to fixed symbols when a translation lookup returns null.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;


namespace KReaBusinessLibraryV6.Actions.Actions3D
{
   public  class ActionPoutre3DMultipleLine
    {
        /// <summary>
        /// Backing field for Number, created in the parameterless constructor as a non-nullable
        /// integer Data named "Number"; outside code can only read it through the property.
        /// </summary>
        internal Data _number;
        public Data Number
        {
            get { return _number; }
        }
        public ActionPoutre3D PoutreAction { get; set; }
        /// <summary>
        /// Z values come from each node's LevelPoint and X/Y from GlobalX/GlobalY; like all
        /// pass-through getters here they need PoutreAction and its nodes to be set.
        /// </summary>
        public Data Z1
        {
            get { return this.PoutreAction.Noeud1.LevelPoint; }
        }
        public Data X1
        {
            get { return this.PoutreAction.Noeud1.GlobalX; }
        }
        public Data Y1
        {
            get { return this.PoutreAction.Noeud1.GlobalY; }
        }

        public Data Z2
        {
            get { return this.PoutreAction.Noeud2.LevelPoint; }
        }
        public Data X2
        {
            get { return this.PoutreAction.Noeud2.GlobalX; }
        }
        public Data Y2
        {
            get { return this.PoutreAction.Noeud2.GlobalY; }
        }
        public Data ModuleYoung
        {
            get { return PoutreAction.ModuleYoung; }

        }
        public Data CoefficientPoisson
        {
            get { return PoutreAction.CoefficientPoisson; }
        }

        /// <summary>
        /// Exposes the beam's Precontrainte; GetStringToPrint prints it only when it is non-null,
        /// non-void and nonzero.
        /// </summary>
        public Data P
        {
            get
            {
                return PoutreAction.Precontrainte;
            }
        }

        public Data Section
        {
            get { return this.PoutreAction.Section; }
        }
        public Data InertieTorsion
        {
            get { return this.PoutreAction.InertieTorsion; }
        }
        public Data InertieFlexionHorizontale
        {
            get { return this.PoutreAction.InertieFlexionHorizontale; }
        }
        public Data InertieFlexionVerticale
        {
            get { return this.PoutreAction.InertieFlexionVerticale; }
        }
        public Data PoidsLineique
        {
            get { return this.PoutreAction.PoidsLineique; }
        }
        /// <summary>
        /// ConditionBord and TravailTraction are read-write and write through to PoutreAction, so
        /// setting them here changes the wrapped action itself.
        /// </summary>
        public EnumConditionBord ConditionBord
        {
            get { return this.PoutreAction.ConditionBord; }
            set { this.PoutreAction.ConditionBord = value; }
        }
        public bool TravailTraction
        {
            get
            {
                return PoutreAction.TravailTraction;
            }
            set
            {
                PoutreAction.TravailTraction = value;
            }
        }

        public Data Temperature
        {
            get
            {
                return PoutreAction.Temperature;
            }
        }

        public Data Alpha
        {
            get
            {
                return PoutreAction.CoefficientDilatationThermiqueLineique;
            }
        }

        /// <summary>
        /// Initializes only Number; passing the current field value lets GetInitializedData build
        /// the Data from the still-unset field.
        /// </summary>
        public ActionPoutre3DMultipleLine()
        {
            this._number = DataHelper.GetInitializedData(this._number, "Number", EnumDataType.Entier, false);
        }

        /// <summary>
        /// Chains to the parameterless constructor first so Number exists, then creates a new beam
        /// action attached to the given phase.
        /// </summary>
        public ActionPoutre3DMultipleLine(Phase parentPhase) : this()
        {
            this.PoutreAction = new ActionPoutre3D(parentPhase);
        }
        /// <summary>
        /// Valid only when a beam action is attached and its own CheckIntegrity passes; Number
        /// takes no part in the check.
        /// </summary>
        public bool CheckIntegrity()
        {
            if (PoutreAction == null) { return false; }
            if (!PoutreAction.CheckIntegrity()) { return false; }
            return true;
        }
        /// <summary>
        /// Titles and properties get one tab and node coordinates two. Labels use keys of the form
        /// KreaPrintSynthPhas.&lt;runtime type name&gt;.&lt;member&gt;, so a derived type would
        /// look up its own keys; when a lookup returns null the fixed symbol after ?? is printed
        /// instead (E, ν, S, J, Iy, Iz, w and so on).
        /// </summary>
        public List<string> GetStringToPrint()
        {
            if (PoutreAction == null) { return new List<string>(); }
            List<string> stringsToPrint = new List<string>();
            // The header shows the wrapped action's NumeroAction, not this row's Number.
            stringsToPrint.Add(string.Format("\tPoutre n°{0} :", this.PoutreAction.NumeroAction));

            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud1", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Nœud 1") + ":");
            stringsToPrint.Add("\t\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.LevelPoint", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "z") + " = " + this.PoutreAction.Noeud1.LevelPoint.DisplayValueAndUnit);
            stringsToPrint.Add("\t\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalX", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "X") + " = " + this.PoutreAction.Noeud1.GlobalX.DisplayValueAndUnit);
            stringsToPrint.Add("\t\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalY", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Y") + " = " + this.PoutreAction.Noeud1.GlobalY.DisplayValueAndUnit);

            // Node 2 prints only its X and Y lines; no level line is added for it.
            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud2", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Nœud 2") + ":");
            stringsToPrint.Add("\t\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalX", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "X") + " = " + this.PoutreAction.Noeud2.GlobalX.DisplayValueAndUnit);
            stringsToPrint.Add("\t\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalY", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Y") + " = " + this.PoutreAction.Noeud2.GlobalY.DisplayValueAndUnit);


            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ModuleYoung", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "E") + " = " + this.ModuleYoung.DisplayValueAndUnit);
            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientPoisson", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "ν") + " = " + this.CoefficientPoisson.DisplayValueAndUnit);
            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Section", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "S") + " = " + this.Section.DisplayValueAndUnit);

            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieTorsion", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "J") + " = " + this.InertieTorsion.DisplayValueAndUnit);
            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieFlexionHorizontale", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Iy") + " = " + this.InertieFlexionHorizontale.DisplayValueAndUnit);
            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieFlexionVerticale", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "Iz") + " = " + this.InertieFlexionVerticale.DisplayValueAndUnit);

            stringsToPrint.Add("\t" + (Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.PoidsLineique", this.GetType().Name), KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls] ?? "w") + " = " + this.PoidsLineique.DisplayValueAndUnit);

            // The value key embeds the enum member name, as in
            // KreaPrintSynthPhas.<type>.ConditionBord.<member>; when no translation exists the
            // enum's ToString name is printed.
            string conditionBord = Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.ConditionBord.{this.ConditionBord}", KReaBusinessLibraryV6.Localization.LocalizedGroup.Controls];

            if (conditionBord == null)
            {
                conditionBord = this.ConditionBord.ToString();
            }
            stringsToPrint.Add("\t" + (Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.ConditionBord", LocalizedGroup.Controls] ?? "Condition de bord") + " = " + conditionBord);



            // Both branches print the same label and differ only in the value text, which comes
            // from the localizer keys "True" or "False".
            if (this.TravailTraction == true)
            {
                string travailTraction = Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.TravailTraction", LocalizedGroup.Controls] ?? "Travail en traction";
                string boolTravailTraction = Project.Localizer["True", LocalizedGroup.Controls];
                stringsToPrint.Add("\t" + travailTraction + " : " + boolTravailTraction);
            }
            else
            {
                string travailTraction = Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.TravailTraction", LocalizedGroup.Controls] ?? "Travail en traction";
                string boolTravailTraction = Project.Localizer["False", LocalizedGroup.Controls];
                stringsToPrint.Add("\t" + travailTraction + " : " + boolTravailTraction);
            }

            // The null test comes before IsNullOrVoid and Value are used, so a missing prestress
            // skips the line, and a value of exactly 0 is also left out.
            if (this.P != null && !DataHelper.IsNullOrVoid(P) && P.Value != 0)
            {
                stringsToPrint.Add("\t" + (Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + this.P.DisplayValueAndUnit);
            }

            // Temperature and alpha are printed only when the active project has 3D thermal
            // effects on and is an Ecran3D project; with no active project or no options, the
            // null-conditional comparison is false and the lines are skipped.
            if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
            {
                stringsToPrint.Add("\t" + (Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + this.Temperature.DisplayValueAndUnit);
                stringsToPrint.Add("\t" + (Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α") + " = " + this.Alpha.DisplayValueAndUnit);
            }

            return stringsToPrint;
        }
    }



}
