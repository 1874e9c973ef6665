using System;

namespace PackageAttributes
{
    /// <summary>
    /// Marks a class that only the game client uses (the catch-and-fire info provider). It carries no
    /// data of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClientOnlyAttribute : Attribute
    { }
}
