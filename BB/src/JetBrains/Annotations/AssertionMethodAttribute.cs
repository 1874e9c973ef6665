using System;
using System.Diagnostics;

namespace JetBrains.Annotations
{
    // The assertion-method annotation the code uses that this copy lacked; like the others it is
    // Conditional and leaves no trace in compiled metadata.
    [AttributeUsage(AttributeTargets.Method)]
    [Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AssertionMethodAttribute : Attribute
    {
    }
}
