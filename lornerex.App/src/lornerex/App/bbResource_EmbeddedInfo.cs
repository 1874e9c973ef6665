/*
 * Names one embedded resource by assembly and manifest name, and reads its bytes fully into memory
 * on demand.
 */
namespace lornerex.App;

using System;
using System.IO;
using System.Reflection;

/// <summary>A manifest resource found in a registered assembly.</summary>
public class bbResource_EmbeddedInfo
{
    public Assembly Assembly { get; }
    public string ResourceName { get; }

    public bbResource_EmbeddedInfo(Assembly assembly, string resourceName)
    {
        Assembly = assembly;
        ResourceName = resourceName;
    }

    /// <summary>
    /// Throws when the name is not in the assembly's manifest; otherwise copies the whole stream
    /// into a new array on each call.
    /// </summary>
    public byte[] GetBytes()
    {
        using Stream stream = Assembly.GetManifestResourceStream(ResourceName)
            ?? throw new Exception("Embedded resource stream not found: " + ResourceName);
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return ms.ToArray();
    }
}
