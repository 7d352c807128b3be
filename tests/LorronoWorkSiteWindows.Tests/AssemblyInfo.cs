using Xunit;

// The tests point the DMS stand-in and the per-user settings at their own folders through
// process-wide environment variables, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
