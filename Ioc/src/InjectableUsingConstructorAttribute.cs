using System;

namespace Ioc
{
    /// <summary>
    /// Marks whether the container builds the class through its constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class InjectableUsingConstructorAttribute : Attribute
    {
        public InjectableUsingConstructorAttribute(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; }
    }
}
