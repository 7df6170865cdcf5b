// Stand-in for the maker's automatic-validation tool (KRea Validator): its entity
// AutomaticValidation.Entities.EnumValid, which cannot be had. Only the members the library uses.
namespace AutomaticValidation.Entities
{
    /// <summary>
    /// Outcome of one checked value.
    /// </summary>
    public enum EnumValid
    {
        Invalid,
        NOK_ROUGE,
        Valid
    }
}
