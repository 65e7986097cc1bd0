using Xunit;

// The engine stand-in and the game keep their state in statics: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
