using Xunit;

// The tests drive Windows Forms controls and the registry, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
