using Xunit;

// The connector keeps its state in process-wide managers, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
