using System;

namespace Ioc
{
    /// <summary>
    /// Marks a class whose instances live in the authenticated scope.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RegisterAsAuthenticatedAttribute : Attribute
    {
    }
}
