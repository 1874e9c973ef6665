using System.Runtime.CompilerServices;

// The slots' tests reach the machine's internal parts (components, nodes, the session) as the
// composition registers them.
[assembly: InternalsVisibleTo("BB.Slots.Tests")]
