/*
 * Holds two parallel sets of soil design values, Miss and Mel, and renders them as localized text
 * for the printed results. Each SoilDesignValuesSet creates its seven Data values in its
 * constructor, and its GetStringToPrint formats them as localized label-value pairs.
 * SoilDesignValues.GetStringToPrint wraps the Miss set and then the Mel set, each under its own
 * localized heading. The inline flag switches between a tab-indented layout with no line breaks
 * inside a set and a multi-line layout.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class SoilDesignValues
    {
        /// <summary>
        /// The setter is private and both sets are created in the constructor, so callers change
        /// the Data values inside a set rather than replacing the set.
        /// </summary>
        public SoilDesignValuesSet Miss { get; private set; }

        public SoilDesignValuesSet Mel { get; private set; }

        public SoilDesignValues()
        {
            Miss = new SoilDesignValuesSet();
            Mel = new SoilDesignValuesSet();
        }

        public List<string> GetStringToPrint(bool inline)
        {
            // Always receives four entries in this order: Miss heading, Miss text, Mel heading,
            // Mel text. Only the headings end with a line break.
            var list = new List<string>();

            // In inline mode each heading is indented by two tabs, matching the indent that
            // SoilDesignValuesSet adds before its own text.
            string inlineTab = inline ? "\t\t" : string.Empty;

            list.Add(inlineTab + Project.Localizer["KreaPrintResultsTab.MissDesignValues", Localization.LocalizedGroup.Controls] + "\r\n");
            list.Add(this.Miss.GetStringToPrint(inline));
            list.Add(inlineTab + Project.Localizer["KreaPrintResultsTab.MelDesignValues", Localization.LocalizedGroup.Controls] + "\r\n");
            list.Add(this.Mel.GetStringToPrint(inline));

            // There are always four entries, so the last one is the Mel text. Appending a line
            // break to it ends the whole block on a new line.
            list[list.Count - 1] = list[list.Count - 1] + "\r\n";
            return list;
        }
    }

    public class SoilDesignValuesSet
    {
        public Data Phi { get; private set; }

        public Data C { get; private set; }

        public Data DeltaC { get; private set; }

        public Data KaY { get; private set; }

        public Data KpY { get; private set; }

        public Data Kac { get; private set; }

        public Data Kpc { get; private set; }

        public SoilDesignValuesSet()
        {
            // Each property is still null at this point in the constructor, so GetInitializedData
            // receives null as its first argument.
            this.Phi = DataHelper.GetInitializedData(this.Phi, "φ", EnumDataType.Angle, false);
            this.C = DataHelper.GetInitializedData(this.C, "c", EnumDataType.Cohesion, false);
            this.DeltaC = DataHelper.GetInitializedData(this.DeltaC, "dc", EnumDataType.IncrementCohesion, false);
            this.KaY = DataHelper.GetInitializedData(this.KaY, "kaγ", EnumDataType.SansUnite, false);
            this.KpY = DataHelper.GetInitializedData(this.KpY, "kpγ", EnumDataType.SansUnite, false);
            this.Kac = DataHelper.GetInitializedData(this.Kac, "kac", EnumDataType.SansUnite, false);
            this.Kpc = DataHelper.GetInitializedData(this.Kpc, "kpc", EnumDataType.SansUnite, false);
        }

        public string GetStringToPrint(bool inline)
        {
            var format = "{0} {1}";
            // The count passed to AddTab after each pair: 1 in inline mode, 2 otherwise.
            var numberSeparator = inline ? 1 : 2;

            string result = inline ? "\t\t" : string.Empty;
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCouchePhi", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                    this.Phi.DisplayUnitAndValue)).AddTab(numberSeparator);
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheC", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                this.C.DisplayUnitAndValue)).AddTab(numberSeparator);
            // In multi-line mode, breaks are added only after C, DeltaC and KpY. This gives four
            // lines: Phi and C, then DeltaC, then KaY and KpY, then Kac and Kpc.
            if (!inline) result += "\r\n";
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheDc", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                this.DeltaC.DisplayUnitAndValue)).AddTab(numberSeparator);
            if (!inline) result += "\r\n";
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheKay", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                this.KaY.DisplayUnitAndValue)).AddTab(numberSeparator);
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheKpy", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                this.KpY.DisplayUnitAndValue)).AddTab(numberSeparator);
            if (!inline) result += "\r\n";
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheKac", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                this.Kac.DisplayUnitAndValue)).AddTab(numberSeparator);
            result +=
                (string.Format(format, Project.Localizer["Resultats2DForm.Control.ctlRowLibelleCoucheKpc", Localization.LocalizedGroup.Controls] + Project.Localizer["Resultats2DForm.Control.ctlDesignSuffix", Localization.LocalizedGroup.Controls],
                                 this.Kpc.DisplayUnitAndValue)).AddTab(numberSeparator);

            // The text has no trailing line break. The line break that ends the block is added by
            // SoilDesignValues.GetStringToPrint, and only after the Mel text.
            return result;
        }
    }
}
