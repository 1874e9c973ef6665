using System;

namespace BB.Features
{
    /// <summary>
    /// Tells the container how a constructor parameter's instance is to be handed in (for example
    /// as a factory that makes a new instance on each call).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstanceHandle : Attribute
    {
        public enum InstanceType
        {
            Factory
        }

        public InstanceHandle(InstanceType type)
        {
            Type = type;
        }

        public InstanceType Type { get; }
    }
}
