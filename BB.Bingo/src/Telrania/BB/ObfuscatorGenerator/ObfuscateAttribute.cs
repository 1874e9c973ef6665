using System;

namespace Telrania.BB.ObfuscatorGenerator
{
    /// <summary>
    /// Marks a transfer object whose member names the build's obfuscator tool treats; a plain
    /// marker here, the game reads nothing from it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ObfuscateAttribute : Attribute
    {
    }
}
