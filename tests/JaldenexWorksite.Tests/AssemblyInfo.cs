// The tests share the process-wide DMS stand-in settings, the registry and the built-in command registry: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
