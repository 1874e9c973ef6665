using System;

namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Marks a composition module that the composition infrastructure loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class EnableAttribute : Attribute
    {
    }
}
