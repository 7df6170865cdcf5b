// Stand-in for the maker's automatic-validation tool (KRea Validator): its entity
// ValueValidation, which cannot be had. The tool declares it in the namespace spelled
// "Entites" (the library's files import that spelling for it and name EnumValid under
// "Entities"). Only the members the library uses.
using AutomaticValidation.Entities;

namespace AutomaticValidation.Entites
{
    /// <summary>
    /// One compared value: reference and current values as text, deviation and status.
    /// </summary>
    public class ValueValidation
    {
        /// <summary>Name of the compared value.</summary>
        public string Name { get; set; }

        /// <summary>Reference value, as text.</summary>
        public string Reference { get; set; }

        /// <summary>Value of the new calculation, as text.</summary>
        public string Current { get; set; }

        /// <summary>Deviation between the two values (0 when identical).</summary>
        public double Error { get; set; }

        /// <summary>Outcome of the check.</summary>
        public EnumValid Status { get; set; }
    }
}
