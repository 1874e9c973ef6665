using System;

namespace Ioc
{
    /// <summary>
    /// Marks a class whose dependencies the container injects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
