using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BB.App.Tests")]
