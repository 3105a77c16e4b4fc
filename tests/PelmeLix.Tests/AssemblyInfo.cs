using Xunit;

// The module, its agents and the Unity stand-in's scene are process-wide, as in the host: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
