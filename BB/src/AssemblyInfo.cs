using System.Runtime.CompilerServices;

// The host's crash test leaves a crash of an earlier run in the crash storage, as that run wrote it.
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
