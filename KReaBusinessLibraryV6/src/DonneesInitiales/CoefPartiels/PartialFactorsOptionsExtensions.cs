/*
 * Extension methods that copy partial-factor options into an IPartialFactorsOptions: the chosen
 * norm and, when customised, the custom coefficient set. A null source leaves the target
 * unchanged.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public static class PartialFactorsOptionsExtensions
    {
        public static void CopyFrom(this IPartialFactorsOptions current, IPartialFactorsOptions source)
        {
            if (source == null)
            {
                return;
            }

            // This overload sets SelectedPartialCoef from the coefficient set's name, so the next
            // line must run after it to make the source's selection win. If source has no
            // customised set, that call returns at once and only the selection is copied.
            CopyFrom(current, source.PersonalizedPartialCoef);
            current.SelectedPartialCoef = source.SelectedPartialCoef;
        }

        public static void CopyFrom(this IPartialFactorsOptions current, CoefficientsPartiels partialcoef)
        {
            if (partialcoef == null)
            {
                return;
            }

            current.SelectedPartialCoef = partialcoef.CoefficientsPartielsName;
            // A missing set is created, and for a named norm it is filled from the program's table
            // for that norm. An existing set is kept as it is.
            if (current.PersonalizedPartialCoef == null)
            {
                current.PersonalizedPartialCoef = new CoefficientsPartiels();

                if (current.SelectedPartialCoef != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
                {
                    current.PersonalizedPartialCoef.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(current.SelectedPartialCoef));
                }
            }

            // Only a customised selection copies the given coefficients and both names into the
            // target's set.
            if (current.SelectedPartialCoef == ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
            {
                current.PersonalizedPartialCoef.CopyFrom(partialcoef);
                current.PersonalizedPartialCoef.CoefficientsPartielsName = partialcoef.CoefficientsPartielsName;
                current.PersonalizedPartialCoef.CoefficientsPartielsNamePersonnalized = partialcoef.CoefficientsPartielsNamePersonnalized;
            }
        }
    }
}
