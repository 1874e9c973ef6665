using System.Runtime.CompilerServices;

// The game's start and login tests (tests/BB.App.Tests) reuse this project's engine and view set-up.
[assembly: InternalsVisibleTo("BB.App.Tests")]
