using Xunit;

// The Unity stand-in is one world per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
