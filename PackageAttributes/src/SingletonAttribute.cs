using System;

namespace PackageAttributes
{
    /// <summary>
    /// Marks a class whose one instance serves the whole container. It carries no data of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SingletonAttribute : Attribute
    { }
}
