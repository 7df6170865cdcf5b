/*
 * Packs a compared value pair, its deviation ratio and a name into a ValueValidation record.
 */
using AutomaticValidation.Entites;

namespace KReaBusinessLibraryV6.Validation
{
    internal static class ValueValidationHelper
    {
        internal static ValueValidation CreateValueValidationFromComparaisonRatio(double ratio, double reference, double current, string name)
        {
            // Any ratio above 0 marks the value Invalid. For example, 105 against 100 gives 0.05,
            // which is Invalid, while equal values give 0, which is Valid.
            return new ValueValidation
            {
                Current = current.ToString(),
                Reference = reference.ToString(),
                Name = name,
                Error = ratio,
                Status = ratio > 0 ? AutomaticValidation.Entities.EnumValid.Invalid : AutomaticValidation.Entities.EnumValid.Valid
            };
        }
    }
}
