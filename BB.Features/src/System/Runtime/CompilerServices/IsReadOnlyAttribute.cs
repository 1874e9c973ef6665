/*
 * Defines the attribute the C# compiler places on read-only structs, in parameters and ref
 * readonly returns. Declaring it here lets those features build against a base library that lacks
 * the type.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// It is internal, sealed and empty, because the compiler needs only its name as a marker.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("PolySharp", "1.12.1.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    [global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Event | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.ReturnValue | global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
