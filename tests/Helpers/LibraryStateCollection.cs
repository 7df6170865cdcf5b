using Xunit;

// Under Mono the test host was seen to crash now and then when test classes started in
// parallel; the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
