using Xunit;

// The tests share process-wide state (LOCALAPPDATA, ServiceProvider, the native IM store), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
