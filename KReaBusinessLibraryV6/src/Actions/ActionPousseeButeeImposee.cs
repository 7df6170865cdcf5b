/*
 * Stores imposed pressure diagrams for one CoteApplication side: a list of levels, each point
 * carrying optional p0, pb and pa values that the three Is…Imposee flags switch on. A new action
 * copies the points of the nearest earlier action of this type on the same side. Points come
 * either from direct edits or from ImportDiagramFromString, which parses tab-separated rows. The
 * import either fills a blank list or merges the rows into the existing points one column at a
 * time. Every read of PointsPressionImposees re-sorts the list and renumbers it from 1, so code
 * that holds indexes must allow for reordering between reads.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;

using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionPousseeButeeImposee : KReaAction
    {
        /// <summary>
        /// Backing list; the property getter sorts and renumbers it in place on each read while a
        /// parent phase is set.
        /// </summary>
        private List<PointPressionsImposees> _pointsPressionsImposees;

        [XmlIgnore]
        [System.Obsolete]
        public object AssistantSpiru;

        public List<PointPressionsImposees> PointsPressionImposees
        {
            get
            {
                // Sorting needs the project reached through ParentPhase, so without a parent the
                // list is returned as stored, unsorted and unnumbered.
                if (_pointsPressionsImposees != null && ParentPhase != null)
                {
                    _pointsPressionsImposees.Sort((a, b) => PointPressionsImposees.ComparePointsByCote(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b));
                    // Numero is rewritten to 1..n in sorted order, so any number set elsewhere
                    // holds only until the next read.
                    int numero = 1;
                    foreach (PointPressionsImposees p in _pointsPressionsImposees)
                    {
                        p.Numero = numero;
                        numero++;
                    }
                }
                return _pointsPressionsImposees;
            }

            set
            {
                _pointsPressionsImposees = value;
            }
        }


        public bool IsPressionsReposImposees { get; set; }
        public bool IsPousseeLimiteImposee { get; set; }
        public bool IsButeeLimiteImposee { get; set; }

        public ActionPousseeButeeImposee()
        { }

        public ActionPousseeButeeImposee(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.PousseeButeeImposee;
            // Defaults to Gauche; InitValues then looks for an earlier action on that same side.
            CoteApplication = EnumCoteParoi.Gauche;
            // An empty list is set first, so the action has a list even when InitValues finds
            // nothing to copy.
            PointsPressionImposees = new List<PointPressionsImposees>();
            InitValues();
        }

        public override void Transpose(double refValue)
        {
            foreach (PointPressionsImposees pointPressionsImposee in PointsPressionImposees)
            {
                pointPressionsImposee.Transpose(refValue);
            }
        }

        public void InitValues()
        {
            IsPressionsReposImposees = false;
            IsButeeLimiteImposee = false;
            IsPousseeLimiteImposee = false;

            // Actions of this type from the initial phase up to this one; the loop scans from the
            // end and stops at the first match.
            List<KReaAction> Actions = ActionHelper.GetActionsFromInitialPhaseToPhase(EnumActions.PousseeButeeImposee, ParentPhase);

            if (Actions.Count > 0)
            {
                int i = Actions.Count - 1;
                bool findOne = false;
                while ((i >= 0) && (!findOne))
                {
                    ActionPousseeButeeImposee a = (ActionPousseeButeeImposee)Actions[i];
                    // The Identifiant test keeps this action from copying itself if it is already
                    // in the list.
                    if (a.CoteApplication == CoteApplication && a.Identifiant != Identifiant)
                    {
                        findOne = true;
                        PointsPressionImposees = new List<PointPressionsImposees>();
                        foreach (PointPressionsImposees p in a.PointsPressionImposees)
                        {
                            // New points are built from the values instead of sharing objects, so
                            // later edits to either action do not reach the other.
                            PointsPressionImposees.Add(new PointPressionsImposees(p.Niveau.Value, p.PousseeLimiteImposee.Value, p.ButeeLimiteImposee.Value, p.PressionReposImposee.Value));
                        }
                    }
                    i--;
                }
            }
        }


        public override bool CheckIntegrity()
        {
            // The result ignores errors added through AddError for a side already used. Only the
            // point checks and too few points make it false.
            bool b = true;
            ErrorMessages.Clear();
            // The points are checked only when at least one column is imposed; with all three
            // flags off, an empty or partial list passes.
            if (IsPousseeLimiteImposee || IsPressionsReposImposees || IsButeeLimiteImposee)
            {
                b = b && PointsPressionImposees.Count > 0;
                int i = 0;
                foreach (PointPressionsImposees p in PointsPressionImposees)
                {
                    i++;
                    // Numero is set before p.CheckIntegrity(this) runs. Because of the &&
                    // short-circuit, once one point fails, the later points are renumbered but
                    // their CheckIntegrity is not called.
                    p.Numero = i;
                    b = b && p.CheckIntegrity(this);
                }

                // One or zero points add DeuxPointsMini and force the result to false.
                if (PointsPressionImposees.Count < 2)
                {
                    AddError(null, "CommonErrors.DeuxPointsMini");
                    b = false;
                }
            }
            if (ActionHelper.ExisteAction(ParentPhase, EnumActions.PousseeButeeImposee, CoteApplication, this))
            {
                AddError(null, "CommonErrors.CoteApplicationNonDisponible");
            }


            return b;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> strings = new List<string>();

            // A throwaway point supplies the pressure data type; its unit label serves all three
            // pressure lines of the header.
            PointPressionsImposees tmpPoint = new PointPressionsImposees();
            string pUnitLabel = $"[{ProgramDataTypes.Instance.GetUnitLabel(tmpPoint.PressionReposImposee.DataTypeName, UnitConverter.ActiveUnitSystem, tmpPoint.PressionReposImposee.IsPerLinearUnitData)}]";

            strings.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}",LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.Action.{CoteApplication.ToString()}",LocalizedGroup.Controls]}");
            // Each pressure line shows the unit only when that column is imposed, and ends with
            // the Imposee or Automatique text.
            strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.PressionRepos",LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.p0",LocalizedGroup.Controls]} {(IsPressionsReposImposees ? pUnitLabel : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{(IsPressionsReposImposees ? "Imposee" : "Automatique")}",LocalizedGroup.Controls]}");
            strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ButeeLimite",LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.pb",LocalizedGroup.Controls]} {(IsButeeLimiteImposee ? pUnitLabel : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{(IsButeeLimiteImposee ? "Imposee" : "Automatique")}",LocalizedGroup.Controls]}");
            strings.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.PousseeLimite",LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.pa",LocalizedGroup.Controls]} {(IsPousseeLimiteImposee ? pUnitLabel : "")} = {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{(IsPousseeLimiteImposee ? "Imposee" : "Automatique")}",LocalizedGroup.Controls]}\n");
            // One row per point, printed only when some column is imposed, each giving the level
            // and only the imposed columns.
            if (IsPressionsReposImposees || IsButeeLimiteImposee || IsPousseeLimiteImposee)
            {
                foreach (PointPressionsImposees p in PointsPressionImposees)
                {
                    strings.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.z",LocalizedGroup.Controls]}{p.Niveau.DisplayUnitAndValue}" +
                        $"{(IsPressionsReposImposees ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.p0",LocalizedGroup.Controls] : "")}{(IsPressionsReposImposees ? " = " + p.PressionReposImposee.DisplayValue : "")}" +
                        $"{(IsButeeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.pb",LocalizedGroup.Controls] : "")}{(IsButeeLimiteImposee ? " = " + p.ButeeLimiteImposee.DisplayValue : "")}" +
                        $"{(IsPousseeLimiteImposee ? "\t" + Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.pa",LocalizedGroup.Controls] : "")}{(IsPousseeLimiteImposee ? " = " + p.PousseeLimiteImposee.DisplayValue : "")}");
                }
            }
            return strings;

        }

        /// <summary>
        /// This action (imposed pressure diagrams, imported through ImportDiagramFromString) has no line in the legacy data files, so there is nothing to read.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Returns the number of parsed rows dropped because IsCoteOnEcran rejected their level for
        /// this phase; blank rows are not counted.
        /// </summary>
        public int ImportDiagramFromString(List<string> listData, PointPressionsImposees.EnumDataPBImposee toImport)
        {
            int ignoredPoint = 0;
            List<Tuple<double, double>> listPointDiagramme;
            try
            {
                // Each non-blank row is split on tabs, and its first two fields are parsed with
                // the invariant culture, so the decimal separator is a dot; extra fields are
                // ignored. A row with one field or with unparsable text throws, and the catch
                // rethrows it as a plain FormatException before any point has been changed.
                listPointDiagramme = listData.Select(s =>
                {
                    if (string.IsNullOrEmpty(s.Trim()))
                    {
                        return null;
                    }
                    List<string> words = s.Split('\t').ToList();
                    double first = double.Parse(words[0], CultureInfo.InvariantCulture);
                    double second = double.Parse(words[1], CultureInfo.InvariantCulture);
                    return new Tuple<double, double>(first, second);
                }
                ).ToList();
            }
            catch
            {
                throw new System.FormatException();
            }
            // Blank rows were mapped to null and are dropped here.
            listPointDiagramme.RemoveAll(n => n == null);
            // A list that is empty, or that holds a single point with a void level, counts as
            // blank and is replaced by the accepted rows.
            if (PointsPressionImposees.Count == 0 || (PointsPressionImposees.Count == 1 && PointsPressionImposees[0].Niveau.IsVoid))
            {
                PointsPressionImposees.Clear();

                listPointDiagramme.ForEach(tupple =>
                {
                    PointPressionsImposees p = GetPointFromTupple(tupple, toImport);
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(p.Niveau, ParentPhase.IndexInOrderedPhaseList))
                    {
                        // This running number is overwritten by the sort and renumbering on the
                        // next read of the property.
                        p.Numero = PointsPressionImposees.Count + 1;
                        PointsPressionImposees.Add(p);
                    }
                    else
                    {
                        ignoredPoint++;
                    }
                });
            }
            else
            {
                // Merge mode: currentIndex only moves forward, placing each row before the first
                // stored point it is not below. This matches the list order only when both the
                // stored points and the rows run from top to bottom.
                int currentIndex = 0;
                foreach (Tuple<double, double> tupple in listPointDiagramme)
                {
                    PointPressionsImposees p = GetPointFromTupple(tupple, toImport);
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(p.Niveau, ParentPhase.IndexInOrderedPhaseList))
                    {
                        // Example with elevations and stored levels 0, -2, -5: a row at -2 skips
                        // 0, matches -2 and updates it, leaving currentIndex at 2; a following row
                        // at -3 is not below -5, so it is inserted at index 2.
                        while (currentIndex < PointsPressionImposees.Count && p.Niveau.Point1EstEnDessousDePoint2(PointsPressionImposees[currentIndex].Niveau, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                        {
                            currentIndex++;
                        }
                        if (currentIndex < PointsPressionImposees.Count)
                        {
                            // A row at an existing level overwrites only the imported column; the
                            // point's other columns keep their values.
                            if (p.Niveau.IsSameValue(PointsPressionImposees[currentIndex].Niveau))
                            {
                                PointsPressionImposees[currentIndex].GetData(toImport).Value = p.GetData(toImport).Value;
                                currentIndex++;
                            }
                            else
                            {
                                PointsPressionImposees.Insert(currentIndex, p);
                            }
                        }
                        else
                        {
                            // Rows below every stored point are appended at the end.
                            PointsPressionImposees.Add(p);
                        }
                    }
                    else
                    {
                        ignoredPoint++;
                    }
                }
            }
            return ignoredPoint;
        }

        /// <summary>
        /// Builds a point at the row's level with every imposed column set void, then writes the
        /// row's value into the column being imported; columns whose flag is off keep the new
        /// point's defaults.
        /// </summary>
        private PointPressionsImposees GetPointFromTupple(Tuple<double, double> tupple, PointPressionsImposees.EnumDataPBImposee imposedDataColumn)
        {
            PointPressionsImposees a = new PointPressionsImposees();
            a.Niveau.Value = tupple.Item1;
            if (IsButeeLimiteImposee)
            {
                a.ButeeLimiteImposee.IsVoid = true;
            }
            if (IsPousseeLimiteImposee)
            {
                a.PousseeLimiteImposee.IsVoid = true;
            }
            if (IsPressionsReposImposees)
            {
                a.PressionReposImposee.IsVoid = true;
            }
            a.GetData(imposedDataColumn).Value = tupple.Item2;
            return a;
        }
    }
}
