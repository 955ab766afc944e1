// The game keeps static state (instances, PlayerPrefs, the frame loop), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
