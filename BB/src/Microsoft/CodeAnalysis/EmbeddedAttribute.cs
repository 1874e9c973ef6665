/*
 * The C# compiler recognizes this exact name and namespace and treats marked types as local to
 * their assembly. This keeps the in-assembly IsReadOnlyAttribute hidden from referencing code.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    [Embedded]
    [AttributeUsage(AttributeTargets.Assembly 
#pragma warning disable CS0618 // Type or member is obsolete
                                    | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct
#pragma warning restore CS0618 // Type or member is obsolete
                                    , AllowMultiple = false, Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
