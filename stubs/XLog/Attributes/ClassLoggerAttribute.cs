// Replaces the XLog logging library's class-logger marker (stand-in written from the game's callers).
using System;

namespace XLog.Attributes
{
    /// <summary>
    /// Marks a static field that holds the logger of its class (made with GetCurrentClassLogger).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassLoggerAttribute : Attribute
    {
    }
}
