// The engine stand-in keeps static state (objects, Application.persistentDataPath), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
