/*
 * Splits soil modifiers by whether their modified soil lies in the backfill, appending each item
 * in input order to one of two caller-supplied lists, which are not cleared first.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions
{
    public static class SoilModifierHelper
    {
        public static void SeparateInitialSoilFromBackfillModifiers<T>(List<T> list, List<T> backfillList, List<T> initialSoilList)
            where T : ISoilModifier
        {
            foreach (T value in list)
            {
                if (value.SolModifie.IsInRemblai) backfillList.Add(value);
                else initialSoilList.Add(value);
            }
        }
    }
}
