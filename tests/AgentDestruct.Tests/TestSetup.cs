using Xunit;

// The engine stand-in is one static world, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
