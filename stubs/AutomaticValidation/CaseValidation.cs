// Stand-in for the maker's automatic-validation tool (KRea Validator): its entity
// AutomaticValidation.Entities.CaseValidation, which cannot be had. Only the members the library uses.
using System.Collections.Generic;
using AutomaticValidation.Entites;

namespace AutomaticValidation.Entities
{
    /// <summary>
    /// One validation case: a named list of compared values.
    /// </summary>
    public class CaseValidation
    {
        /// <summary>Name of the case.</summary>
        public string Name { get; set; }

        /// <summary>Compared values of the case.</summary>
        public List<ValueValidation> Values { get; set; } = new List<ValueValidation>();
    }
}
