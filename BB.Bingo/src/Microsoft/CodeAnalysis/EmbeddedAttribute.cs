/*
 * Declares an empty, sealed, compiler-generated marker attribute in the Microsoft.CodeAnalysis
 * namespace; it can be applied to types, constructors, methods, properties, fields, events,
 * interfaces and delegates.
 */
using System;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis;

[CompilerGenerated]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
internal sealed class EmbeddedAttribute : Attribute
{
}
