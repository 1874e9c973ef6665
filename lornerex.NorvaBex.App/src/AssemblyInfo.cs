using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("lornerex.NorvaBex.App.Tests")]
