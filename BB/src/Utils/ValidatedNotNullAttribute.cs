using System;

namespace BB.Utils
{
    /// <summary>
    /// Marks a parameter that the method checks for null, as <see cref="Guard"/> does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
