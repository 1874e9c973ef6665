// Stand-in for the Monosyne game engine: binary content packages.
using System;
using System.IO;
using Monosyne.Content;

namespace Monosyne.Resource.Package
{
    /// <summary>An opened binary package file.</summary>
    public class PackageSource : IDisposable
    {
        public PackageSource(Stream stream)
        {
            Stream = stream;
        }


        public Stream Stream { get; }

        public void Dispose() => Stream.Dispose();
    }


    /// <summary>Content of a binary package; its entries are not read.</summary>
    public class PackageContentManager : ContentManager
    {
        public PackageContentManager(Game game, PackageSource source) : base(game, null)
        {
            Source = source;
        }


        public PackageSource Source { get; }

        public override Stream OpenStream(string name) => null;
    }


    public static class PackageFile
    {
        /// <summary>Whether the stream starts like a package: it is readable and not empty.</summary>
        public static bool CheckFile(Stream stream) => stream != null && stream.CanRead && stream.Length > 0;

        /// <summary>Success when the stream starts like a package (see above); the CRC is not computed.</summary>
        public static ResultCode CheckFile(Stream stream, uint crc, bool checkCrc) => CheckFile(stream) ? ResultCode.Success : ResultCode.Failed;
    }


    /// <summary>0 is the failed check (RemoteResourceVerifier reads any other result as valid).</summary>
    public enum ResultCode
    {
        Failed,
        Success
    }
}
