using System;

namespace Ioc
{
    /// <summary>
    /// Names a service type the class is registered as; a module registers it itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class InjectableAttribute : Attribute
    {
        public InjectableAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }
}
