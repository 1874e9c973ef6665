using System;

namespace Telrania.BB.Ioc.Attributes
{
    /// <summary>
    /// Marks a class as a service of the container, with the lifetime it is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute()
        {
        }

        public ServiceAttribute(ServiceType type)
        {
            Type = type;
        }

        public ServiceType Type { get; }
    }
}
