using Xunit;

// The tests share the test run's .config file and log folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
