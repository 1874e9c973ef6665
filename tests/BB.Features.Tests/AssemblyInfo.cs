using System.Runtime.CompilerServices;

// The game's start and login tests (tests/BB.App.Tests), the Android host's tests (tests/BB.App.GooglePlay.Tests, .Host.Tests)
// and the slots' tests reuse this project's engine and view set-up and its answers.
[assembly: InternalsVisibleTo("BB.App.Tests")]
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Host.Tests")]
[assembly: InternalsVisibleTo("BB.Slots.Tests")]
