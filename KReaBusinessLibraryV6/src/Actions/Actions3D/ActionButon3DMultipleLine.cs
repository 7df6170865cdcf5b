/*
 * Wraps one ActionButon3D as a row of a table of struts. The row properties read through to the
 * wrapped action's nodes and Data objects, so editing a returned Data changes the action itself.
 * The phase constructor creates the action with the prestress, tensile and elastic-behaviour flags
 * set. CheckIntegrity sets two of those flags again, copies the action number into Number and
 * delegates to the wrapped action. GetStringToPrint writes a summary with fixed, non-localized
 * labels.
 */
namespace KReaBusinessLibraryV6.Actions.Actions3D;

/// <summary>
/// Définit l'action de butonnage
/// </summary>
public class ActionButon3DMultipleLine
{

    /// <summary>
    /// An integer Data with symbol "Number". It is created by the parameterless constructor and
    /// refreshed from NumeroAction on every CheckIntegrity.
    /// </summary>
    internal Data _number = null;
    /// <summary>
    /// Constructeur par défaut pour l'action de butonnage
    /// </summary>
    public ActionButon3DMultipleLine()
    {
        _number = DataHelper.GetInitializedData(_number, "Number", EnumDataType.Entier);
    }
    /// <summary>
    /// Construction d'une action de butonnage à partir de la phase de calcul
    /// </summary>
    /// <param name="parentPhase">
    /// Phase de calcul à laquelle appartient l'action
    /// </param>
    public ActionButon3DMultipleLine(Phase parentPhase) : this()
    {
        // Chains to this(), so _number exists before the wrapped action is built.
        ButonAction = new ActionButon3D(parentPhase);
        ButonAction.ModifierPrecontrainte = true;
        ButonAction.TravailEnTraction = true;
        ButonAction.ModifierComportementElasto = true;
    }

    /// <summary>
    /// Stays null with the parameterless constructor. CheckIntegrity and GetStringToPrint return
    /// early in that case, while the Data getters read through it directly.
    /// </summary>
    public ActionButon3D ButonAction { get; set; }

    public Data Number
    {
        get { return _number; }
    }

    public Data Z
    {
        // One level for the row, since validation copies Noeud1's level onto Noeud2.
        get { return ButonAction.Noeud1.LevelPoint; }
    }

    public Data X1
    {
        get { return ButonAction.Noeud1.GlobalX; }
    }
    public Data Y1
    {
        get { return ButonAction.Noeud1.GlobalY; }
    }
    public Data X2
    {
        get { return ButonAction.Noeud2.GlobalX; }
    }
    public Data Y2
    {
        get { return ButonAction.Noeud2.GlobalY; }
    }
    public Data ES
    {
        get { return ButonAction.RigiditeAxiale; }
    }
    public Data P
    {
        get { return ButonAction.Precontrainte; }
    }
    public bool TravailTraction
    {
        get { return ButonAction.TravailEnTraction; }
        set { ButonAction.TravailEnTraction = value; }
    }
    public Data FadmCp
    {
        get { return ButonAction.EffortAdmissibleCompression; }
    }
    public Data FadmTr
    {
        get { return ButonAction.EffortAdmissibleTraction; }
    }
    public Data Temperature
    {
        get { return ButonAction.Temperature; }
    }
    public Data Alpha
    {
        get { return ButonAction.CoefficientDilatationThermiqueLineique; }
    }

    /// <summary>
    /// Vérifie que l'action est valide
    /// </summary>
    /// <returns></returns>
    public bool CheckIntegrity()
    {
        if (ButonAction == null)
            return false;
        _number.Value = ButonAction.NumeroAction;
        // Both flags are set again before each check, so prestress and admissible forces are
        // always validated. TravailEnTraction is left as the user set it.
        ButonAction.ModifierPrecontrainte = true;
        ButonAction.ModifierComportementElasto = true;
        if (!ButonAction.CheckIntegrity())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Renvoie les informations de l'action sous forme d'une liste de string
    /// </summary>
    /// <returns></returns>
    public List<string> GetStringToPrint()
    {
        if (ButonAction == null)
            return new List<string>();

        var strings = new List<string>();
        strings.Add(String.Format("\tButon n°{0} :", ButonAction.NumeroAction));
        strings.Add("\t\tz = " + (Z?.DisplayValueAndUnit ?? ButonAction.Noeud1.LevelPoint.DisplayValueAndUnit));
        // Prints the global X and Y per node, as the row columns expose them.
        strings.Add("\t\tx1 = " + ButonAction.Noeud1.GlobalX.DisplayValueAndUnit);
        strings.Add("\t\ty1 = " + ButonAction.Noeud1.GlobalY.DisplayValueAndUnit);
        strings.Add("\t\tx2 = " + ButonAction.Noeud2.GlobalX.DisplayValueAndUnit);
        strings.Add("\t\ty2 = " + ButonAction.Noeud2.GlobalY.DisplayValueAndUnit);
        strings.Add("\t\tES = " + ButonAction.RigiditeAxiale.DisplayValueAndUnit);
        // Printed whatever the value of ModifierPrecontrainte, unlike the wrapped action's own
        // printout.
        strings.Add("\t\tP = " + ButonAction.Precontrainte.DisplayValueAndUnit);
        if (ButonAction.ModifierComportementElasto)
        {
            strings.Add("\t\tFadm,cp = " + ButonAction.EffortAdmissibleCompression.DisplayValueAndUnit);
            if (ButonAction.TravailEnTraction)
                strings.Add("\t\tFadm,tr = " + ButonAction.EffortAdmissibleTraction.DisplayValueAndUnit);
        }
        // The same thermal condition as ActionButon3D: 3D thermal effects on in an Ecran3D
        // project.
        if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true && Project.ActiveProject?.ProjectOptions?.TypeProjet == EnumTypeProjet.Ecran3D)
        {
            strings.Add("\t\tT = " + ButonAction.Temperature.DisplayValueAndUnit);
            strings.Add("\t\tα = " + ButonAction.CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
        }
        return strings;
    }
}
