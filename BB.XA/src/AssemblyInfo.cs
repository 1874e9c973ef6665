using System.Runtime.CompilerServices;

// The host's job tests run the internal crash and ANR handlers as the application creates them.
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
