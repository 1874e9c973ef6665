using System;

namespace Telrania.BB.Ioc.Attributes
{
    /// <summary>
    /// Marks a class whose container binding is a single instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class BindSingletonAttribute : Attribute
    {
    }
}
