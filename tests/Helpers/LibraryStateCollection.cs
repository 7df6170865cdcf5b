using Xunit;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Test classes that touch the library's static state (active project, localizer, logger,
    /// exception manager, program options, service locator) run in this collection, one at a time.
    /// </summary>
    [CollectionDefinition("Library state", DisableParallelization = true)]
    public class LibraryStateCollection
    {
    }
}
