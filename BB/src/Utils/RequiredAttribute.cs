using System;

namespace BB.Utils
{
    /// <summary>
    /// Marks a parameter that must be given (not null).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RequiredAttribute : Attribute
    {
    }
}
