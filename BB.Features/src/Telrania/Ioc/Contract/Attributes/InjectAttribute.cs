using System;

namespace Telrania.Ioc.Contract.Attributes
{
    /// <summary>
    /// Marks the constructor the container builds the class with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, Inherited = false)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
