using System;

namespace Ioc.Attributes
{
    /// <summary>
    /// Marks a class whose instances the container creates and controls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ControlledAttribute : Attribute
    {
    }
}
