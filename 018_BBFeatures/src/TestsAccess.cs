using System.Runtime.CompilerServices;

// The tests of 018 (tests/BB.Features.Tests) run the features' internal modules and services.
[assembly: InternalsVisibleTo("BB.Features.Tests")]
