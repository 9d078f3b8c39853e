// Tests share one engine stand-in (static state): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
