// Stand-in for the maker's forms library (BaseForms): the interface its print option rows implement
// so that rows tied to serviceability (ELS) results can be hidden. Only what the library uses.
namespace BaseForms
{
    /// <summary>
    /// Row that can be hidden when serviceability (ELS) results are shown.
    /// </summary>
    public interface IHideIfELS
    {
    }
}
