using System;
using CommonServiceLocator;
using System.Collections.Generic;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Resultats;
using KreaV6Provider.Krea.EnvFonctionnement;


namespace KreaV6Provider.Krea
{
    public class KreaProjectProvider
    {
        public static Project LoadsKreaProject(string fileName)
        {
            // These must be set before LoadProject, which calls Logger.Instance.Log with no null
            // check.
            Logger.Instance = new FakeLogger();
            ExceptionManager.Manager = new FakeExceptionManager();

            ProgramOptions.CurrentProgramOptions = new ProgramOptions();

            KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataSoils.Instance = new KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataSoils();
            KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataPiles.Instance = new KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataPiles();
            KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataSteelSections.Instance = new KReaBusinessLibraryV6.Assistants.Paroi.ExternalDataSteelSections();

            Project.Localizer = new FakeKreaLocalizer();

            ProtectionHelper.Protection = ProtectionHelper.InitProtectKRea();

            // A missing file or a failed load gives no project, whatever an earlier load left in
            // Project.ActiveProject.
            if (!ProjectHelper.LoadProject(fileName))
            {
                return null;
            }

            return Project.ActiveProject;
        }

        internal class NoELUResultException : Exception
        {
            public NoELUResultException() : base() { }
        }
        
        /// <summary>
        /// Columns that must match within 1e-6 for SLS rows to count as repeats; the level is not
        /// compared, so equal rows at different levels still collapse.
        /// </summary>
        private static readonly LigneResultatsELS.EnumColonnesResultats[] SlsDataToCompare = {
            LigneResultatsELS.EnumColonnesResultats.MaxAmont, LigneResultatsELS.EnumColonnesResultats.MinAmont,
            LigneResultatsELS.EnumColonnesResultats.MaxAval, LigneResultatsELS.EnumColonnesResultats.MinAval,
            LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueEffortNormal,
            LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueEffortTranchant,
            LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissant,
            LigneResultatsELS.EnumColonnesResultats.ValeurStacked,
        };

        /// <summary>
        /// ULS counterpart, without the stacked-value column.
        /// </summary>
        private static readonly LigneResultatsELS.EnumColonnesResultats[] UlsDataToCompare = {
            LigneResultatsELU.EnumColonnesResultats.MaxAmont, LigneResultatsELU.EnumColonnesResultats.MinAmont,
            LigneResultatsELU.EnumColonnesResultats.MaxAval, LigneResultatsELU.EnumColonnesResultats.MinAval,
            LigneResultatsELU.EnumColonnesResultats.ValeurCalculEffortNormal,
            LigneResultatsELU.EnumColonnesResultats.ValeurCalculEffortTranchant,
            LigneResultatsELU.EnumColonnesResultats.ValeurCalculMomentFlechissant
        };

        /// <summary>
        /// Null gives null and an empty table gives an empty list; otherwise the first row and each
        /// row differing from its predecessor are kept, then zero-moment rows are added.
        /// </summary>
        public static List<LigneResultatsELS> GetFilteredSlsResults(ResultatsELS toFilter)
        {
            if (null == toFilter)
            {
                return null;
            }
            List<LigneResultatsELS> toReturn = new List<LigneResultatsELS>();

            // Must return here: AddNullMomentPointSls reads element 0 and would fail on an empty
            // list.
            if (toFilter.LignesResultats.Count == 0)
            {
                return toReturn;
            }
            LigneResultatsELS ligne = toFilter.LignesResultats[0];
            toReturn.Add(ligne);
            // Row 0 compares equal to itself, so it is not added twice. ligne advances on every
            // row, so each row is checked against its direct predecessor even if that one was
            // dropped: compared values 1.0, 1.0, 1.0, 2.0 keep only the first and fourth rows.
            foreach (var item in toFilter.LignesResultats)
            {
                if (!AreSame(item, ligne, SlsDataToCompare))
                {
                    toReturn.Add(item);
                }
                ligne = item;
            }
            toReturn = AddNullMomentPointSls(toReturn);
            return toReturn;
        }


        /// <summary>
        /// Before any row whose moment sign differs from the preceding row, inserts a zero-moment
        /// row. Sign means &gt; 0, so zero counts with negatives: 0 then -5 inserts nothing, while
        /// 3 then 0 inserts a row at the later row's level. The caller ensures at least one row.
        /// </summary>
        private static List<LigneResultatsELU> AddNullMomentPointUls(IReadOnlyList<LigneResultatsELU> toFilter)
        {
            double moment = toFilter[0].ValeurCalculMomentFlechissant.Value;
            bool positifAvantCalculMoment = moment > 0;
            bool positifApresCalculMoment = positifAvantCalculMoment;

            LigneResultatsELU ligneLast = toFilter[0];
            List<LigneResultatsELU> toReturn = new List<LigneResultatsELU>();
            foreach (var item in toFilter)
            {
                bool positifAvant = (ligneLast.ValeurCalculMomentFlechissant.Value > 0);
                positifApresCalculMoment = item.ValeurCalculMomentFlechissant.Value > 0;
                if (positifAvant != positifApresCalculMoment)
                {
                    // Exactly one of the two moments is > 0, so they differ and InterpolationY
                    // never divides by zero. Example: moment 10 at level 2, then -30 at level 6,
                    // gives level 2 + 4 * (0 - 10) / -40 = 3; shear 4 then 8 becomes 4 + 4 * 1 / 4
                    // = 5. Values not set below keep CopyFrom's copy of the previous row.
                    LigneResultatsELU newLine = new LigneResultatsELU();
                    newLine.CopyFrom(ligneLast);
                    newLine.ValeurCalculMomentFlechissant.Value = 0;
                    newLine.Niveau.Value = InterpolationY(ligneLast.ValeurCalculMomentFlechissant.Value,
                        item.ValeurCalculMomentFlechissant.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, 0
                    );
                    newLine.ValeurCalculEffortTranchant.Value = InterpolationX(ligneLast.ValeurCalculEffortTranchant.Value, item.ValeurCalculEffortTranchant.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    newLine.ValeurCalculEffortNormal.Value = InterpolationX(ligneLast.ValeurCalculEffortNormal.Value, item.ValeurCalculEffortNormal.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    newLine.MMiss.Value = InterpolationX(ligneLast.MMiss.Value, item.MMiss.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    newLine.V_Miss.Value = InterpolationX(ligneLast.V_Miss.Value, item.V_Miss.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    newLine.N_Miss.Value = InterpolationX(ligneLast.N_Miss.Value, item.N_Miss.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    toReturn.Add(newLine);
                }
                toReturn.Add(item);
                ligneLast = item;
            }
            return toReturn;

        }

        /// <summary>
        /// Same scheme on the characteristic moment; only shear and normal force are interpolated
        /// for the inserted row.
        /// </summary>
        private static List<LigneResultatsELS> AddNullMomentPointSls(IReadOnlyList<LigneResultatsELS> toFilter)
        {
            double moment = toFilter[0].ValeurCaracteristiqueMomentFlechissant.Value;
            bool positifAvantCalculMoment = moment > 0;
            bool positifApresCalculMoment = positifAvantCalculMoment;

            LigneResultatsELS ligneLast = toFilter[0];
            List<LigneResultatsELS> toReturn = new List<LigneResultatsELS>();
            foreach (var item in toFilter)
            {
                bool positifAvant = (ligneLast.ValeurCaracteristiqueMomentFlechissant.Value > 0);
                positifApresCalculMoment = item.ValeurCaracteristiqueMomentFlechissant.Value > 0;
                if (positifAvant != positifApresCalculMoment)
                {
                    LigneResultatsELS newLine = new LigneResultatsELS();
                    newLine.CopyFrom(ligneLast);
                    newLine.ValeurCaracteristiqueMomentFlechissant.Value = 0;
                    newLine.Niveau.Value = InterpolationY(ligneLast.ValeurCaracteristiqueMomentFlechissant.Value,
                        item.ValeurCaracteristiqueMomentFlechissant.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, 0
                    );
                    newLine.ValeurCaracteristiqueEffortTranchant.Value = InterpolationX(ligneLast.ValeurCaracteristiqueEffortTranchant.Value, item.ValeurCaracteristiqueEffortTranchant.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    newLine.ValeurCaracteristiqueEffortNormal.Value = InterpolationX(ligneLast.ValeurCaracteristiqueEffortNormal.Value, item.ValeurCaracteristiqueEffortNormal.Value,
                        ligneLast.Niveau.Value, item.Niveau.Value, newLine.Niveau.Value);
                    toReturn.Add(newLine);
                }
                toReturn.Add(item);
                ligneLast = item;
            }
            return toReturn;
        }

        /// <summary>
        /// y at xi on the line through (x1, y1) and (x2, y2); callers pass moments as x and levels
        /// as y to get the zero-moment level.
        /// </summary>
        private static double InterpolationY(double x1, double x2, double y1, double y2, double xi)
        {
            return (y1 + (y2 - y1) * (xi - x1) / (x2 - x1));
        }

        /// <summary>
        /// x at level yi on the same line, used for the forces at the new level; rows sharing a
        /// level return x1 instead of dividing by zero.
        /// </summary>
        private static double InterpolationX(double x1, double x2, double y1, double y2, double yi)
        {
            if (y1 == y2)
            {
                return x1;
            }
            else
            {
                return (x1 + (x2 - x1) * (yi - y1) / (y2 - y1));
            }
        }

        /// <summary>
        /// Unlike the SLS filter, ligne advances only when a row is kept, so drift accumulates
        /// against the last kept row: values 1.0, 1.0000006, 1.0000012 keep the first and third,
        /// where the SLS rule would drop both later rows.
        /// </summary>
        public static List<LigneResultatsELU> GetFilteredUlsResults(ResultatsELU toFilter)
        {
            if (null == toFilter)
            {
                return null;
            }
            List<LigneResultatsELU> toReturn = new List<LigneResultatsELU>();

            if (toFilter.LignesResultats.Count == 0)
            {
                return toReturn;
            }
            LigneResultatsELU ligne = toFilter.LignesResultats[0];

            toReturn.Add(ligne);
            foreach (var item in toFilter.LignesResultats)
            {
                if (!AreSame(item, ligne, UlsDataToCompare))
                {
                    toReturn.Add(item);
                    ligne = item;
                }
            }
            toReturn = AddNullMomentPointUls(toReturn);
            return toReturn;
        }

        /// <summary>
        /// True only when each listed column differs by less than 1e-6; an empty list gives true.
        /// </summary>
        private static bool AreSame(LigneResultatsELS line1, LigneResultatsELS line2, IEnumerable<LigneResultatsELS.EnumColonnesResultats>
            dataToCompare)
        {
            bool areSame = true;
            foreach (LigneResultatsELS.EnumColonnesResultats enumColonnesResultats in dataToCompare)
            {
                Data a = line1.GetDataColonne(enumColonnesResultats);
                Data b = line2.GetDataColonne(enumColonnesResultats);
                areSame = areSame && Math.Abs(a.Value - b.Value) < 0.000001;
            }
            return areSame;
        }
    }

}
