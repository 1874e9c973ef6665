using System;

namespace Core.Json.UnitySerializerAdapter
{
    /// <summary>
    /// Marks a data class that the Unity serializer adapter reads and writes by its public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class UnitySerializeAttribute : Attribute
    {
    }
}
