using System;

namespace BB.Utils.Performance.VerboseLogging
{
    /// <summary>
    /// Marks a class whose exceptions are logged with the logs of the assembly beside it (the reels' support logs).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class LogExceptionsInNearbyAssemblyAttribute : Attribute
    {
    }
}
