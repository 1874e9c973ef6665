using System;

namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// Marks a composition module as one to register (true) or to leave out (false).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RegisterModuleAttribute : Attribute
    {
        public RegisterModuleAttribute(bool register)
        {
            Register = register;
        }

        public bool Register { get; }
    }
}
