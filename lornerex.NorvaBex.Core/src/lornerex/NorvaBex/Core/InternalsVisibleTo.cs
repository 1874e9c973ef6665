// The core's tests reach its internal decoder and evaluation types.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("lornerex.NorvaBex.Core.Tests")]
