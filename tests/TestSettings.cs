using Xunit;

// The engine stand-in is one static world: tests that drive it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
