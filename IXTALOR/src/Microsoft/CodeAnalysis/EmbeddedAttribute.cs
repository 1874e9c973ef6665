/*
 * Declares an internal attribute with no members. It can be placed on assemblies, modules, types,
 * constructors, methods, properties, fields, events and delegates, and derived classes do not
 * inherit it.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | 
                    AttributeTargets.Class | AttributeTargets.Struct | 
                    AttributeTargets.Enum | AttributeTargets.Constructor | 
                    AttributeTargets.Method | AttributeTargets.Property | 
                    AttributeTargets.Field | AttributeTargets.Event | 
                    AttributeTargets.Interface | AttributeTargets.Delegate,
                    Inherited = false)]
    internal sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
