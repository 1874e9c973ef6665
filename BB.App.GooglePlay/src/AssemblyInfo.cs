using System.Runtime.CompilerServices;

// The host's job tests and the slots' session test load the internal Google Play payments module as the platform module does.
[assembly: InternalsVisibleTo("BB.App.GooglePlay.Tests")]
[assembly: InternalsVisibleTo("BB.Slots.Tests")]
