using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PackageAttributes;

[assembly: AssemblyTitle("BB.Features")]
[assembly: Guid("b85dc4cf-6779-4b75-8d6f-7c5ebfc3b024")]

[assembly: AssemblyCopyright("Copyright ©  2012")]
[assembly: AssemblyConfiguration("")]
[assembly: InternalsVisibleTo("BB.Features.TestHelpers")]
[assembly: InternalsVisibleTo("BB.Slots")]
[assembly: InternalsVisibleTo("BB.Features.Tests")]
[assembly: InternalsVisibleTo("BB.App.Tests")]
[assembly: Package("com.telrania.bb.features", "features/")]
