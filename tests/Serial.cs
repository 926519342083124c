using Xunit;

// The game keeps its services, settings and engine loop in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
