/*
 * Extends ActionPousseeButeeImposee with a screen number, its own action type and its own print
 * layout. The constructor that takes a phase runs the base constructor first and then overwrites
 * TypeAction. GetStringToPrint states which of p0, pb and pa are imposed and, when at least one
 * is, lists the imposed values for each point.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using MessagePack;
using System;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Integer MessagePack key 405; changing it stops existing serialized data from reading back
    /// into NumeroEcran.
    /// </summary>
    [MessagePackObject]
    public class ActionPousseeButeeImposee3d : ActionPousseeButeeImposee, IChoiceScreen
    {
        [Key(405)] public int NumeroEcran { get; set; }

        /// <summary>
        /// Constructeur utilisé par  MessagePack
        /// </summary>
        public ActionPousseeButeeImposee3d()
        { }

        /// <summary>
        /// TypeAction is set after base(parentPhase) has run, so it replaces whatever type the base
        /// constructor assigned.
        /// </summary>
        public ActionPousseeButeeImposee3d(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.PousseeButeeImposee3D;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> lstStr = new List<string>();
            // A fresh PointPressionsImposees is built only to read the data type of
            // PressionReposImposee. The unit label u built from it is shown for p0, pb and pa
            // alike.
            PointPressionsImposees oModele = new PointPressionsImposees();
            string u = $"[{ProgramDataTypes.Instance.GetUnitLabel(oModele.PressionReposImposee.DataTypeName, UnitConverter.ActiveUnitSystem, oModele.PressionReposImposee.IsPerLinearUnitData)}]";
            lstStr.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}"]} {Project.Localizer[$"KreaPrintSynthPhas.Action.{CoteApplication.ToString()}"]}");
            // Each of the three lines shows u only when that quantity is imposed and ends with the
            // localized Imposee or Automatique. The third line adds a newline before the point
            // list.
            lstStr.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.PressionRepos"]} " +
                       $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.p0"]} {(IsPressionsReposImposees ? u : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsPressionsReposImposees ? "Imposee" : "Automatique")}"]}");
            lstStr.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ButeeLimite"]} " +
                       $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pb"]} {(IsButeeLimiteImposee ? u : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsButeeLimiteImposee ? "Imposee" : "Automatique")}"]}");
            lstStr.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.PousseeLimite"]} " +
                       $"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pa"]} {(IsPousseeLimiteImposee ? u : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{(IsPousseeLimiteImposee ? "Imposee" : "Automatique")}"]}\n");

            // Point rows appear only if at least one quantity is imposed. Each row gives the level
            // with its unit, then a tab and a value for each imposed quantity; with only pb
            // imposed, a row holds z, the level, a tab and pb = value.
            if (IsPressionsReposImposees || IsButeeLimiteImposee || IsPousseeLimiteImposee)
            {
                foreach (PointPressionsImposees point in PointsPressionImposees)
                {
                    lstStr.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.z"]}{point.Niveau.DisplayUnitAndValue}" +
                               $"{(IsPressionsReposImposees ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.p0"] : "")}{(IsPressionsReposImposees ? " = " +point.PressionReposImposee.DisplayValue : "")}"  +
                               $"{(IsButeeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pb"] : "")}{(IsButeeLimiteImposee ? " = " + point.ButeeLimiteImposee.DisplayValue : "")}"+
                               $"{(IsPousseeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.pa"] : "")}{(IsPousseeLimiteImposee ? " = " + point.PousseeLimiteImposee.DisplayValue : "")}");
                }
            }

            return lstStr;
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
