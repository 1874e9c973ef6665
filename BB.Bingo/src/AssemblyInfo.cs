using System.Runtime.CompilerServices;

// The bingo tests reach the room's internal parts (modules, controllers, cards) as the
// composition registers them.
[assembly: InternalsVisibleTo("BB.Bingo.Tests")]
