// The core keeps one company, database folder and lock set per process (static state), as the program does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
