/*
 * Wraps raw bytes as a registry-managed resource and lets RES_DATA load them by source kind, with
 * RES's caching on top.
 */
using System;

namespace lornerex.App
{
	public class bbResourceBinary : bbResource_ths
{
    public byte[] Data { get; private set; }

    /// <summary>
    /// Only the base factories can supply a pass the base constructor accepts, so instances come
    /// from the static From methods.
    /// </summary>
    public bbResourceBinary(string pass) : base(pass)
    {
    }

    protected override void CreateResource(byte[] data, object context)
    {
        this.Data = data;
    }

    protected override void DestroyResource()
    {
        // Called from the base finalizer to drop the byte array.
        this.Data = null;
    }

    public static bbResourceBinary FromEmbeddedResource(string searchPattern)
    {
        return FromEmbeddedResource<bbResourceBinary>(searchPattern);
    }

    public static bbResourceBinary FromData(byte[] data)
    {
        return FromData<bbResourceBinary>(data);
    }

    public static bbResourceBinary FromFile(string filename)
    {
        return FromFile<bbResourceBinary>(filename);
    }

    public static bbResourceBinary FromWeb(string url)
    {
        return FromWeb<bbResourceBinary>(url);
    }
}

	public class RES_DATA : RES<bbResourceBinary>
{
    /// <summary>
    /// Can still be null right after FromFile or FromWeb, because those sources load on a
    /// background task.
    /// </summary>
    public byte[] Data => GetResource().Data;

    public RES_DATA(RES_SOURCE source, string path, bool keepReference)
        : base(source, path, keepReference)
    {
    }

    protected override bbResourceBinary LoadValue()
    {
        switch (Source)
        {
            case RES_SOURCE.Embedded:
                return bbResourceBinary.FromEmbeddedResource(Path);

            case RES_SOURCE.File:
                return bbResourceBinary.FromFile(Path);

            case RES_SOURCE.Web:
                return bbResourceBinary.FromWeb(Path);

            default:
                // Reached for any RES_SOURCE value other than the three handled above.
                throw new Exception($"RES_DATA '{Source}' not found !");
        }
    }
}
}
