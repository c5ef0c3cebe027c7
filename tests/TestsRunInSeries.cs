using Xunit;

// The app's error channel and schedulers are static, as on the phone: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
