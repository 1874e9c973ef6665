using System;

namespace Ioc
{
    /// <summary>
    /// Marks a class that registration by convention leaves out; a module registers it itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class IgnoreRegistrationAttribute : Attribute
    {
    }
}
