/*
 * Declares the marker attribute that the C# compiler recognizes to flag a type as embedded in its
 * assembly. Types carrying it stay hidden from other assemblies, even those granted access to
 * internals.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// The usage list covers most target kinds, so the marker can sit on assemblies, types and
    /// members alike.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.CodeAnalysis.Embedded", "3.3.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.AttributeUsage(global::System.AttributeTargets.Assembly | global::System.AttributeTargets.Module | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
