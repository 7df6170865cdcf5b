// Stand-in for the maker's automatic-validation tool (KRea Validator): its entity
// AutomaticValidation.Entities.ProjectValidation, which cannot be had. Only the members the library uses.
using System.Collections.Generic;

namespace AutomaticValidation.Entities
{
    /// <summary>
    /// Validation of one project: its list of cases.
    /// </summary>
    public class ProjectValidation
    {
        /// <summary>Validation cases of the project.</summary>
        public List<CaseValidation> Cases { get; set; } = new List<CaseValidation>();
    }
}
