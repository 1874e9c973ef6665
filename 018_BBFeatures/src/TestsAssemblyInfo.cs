using System.Runtime.CompilerServices;

// The tests of 018's jobs compose its internal classes; AssemblyInfo.cs, which names the tests'
// assembly of the first commit, is still left out (its Package attribute has no type yet).
[assembly: InternalsVisibleTo("BB.Features.Tests")]
