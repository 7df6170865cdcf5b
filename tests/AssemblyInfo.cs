using Xunit;

// The tests share the library's static state (active project, localizer, logger, exception
// manager, program options, service locator), and under Mono the test host was seen to crash now
// and then when test classes started in parallel: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
