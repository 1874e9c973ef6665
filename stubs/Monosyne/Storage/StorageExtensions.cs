// Stand-in for the Monosyne game engine: archives and packages opened from a storage.
using System.IO;
using Monosyne.Resource.Package;
using Monosyne.Zip;

namespace Monosyne.Storage
{
    public static class FileStorageExtensions
    {
        public static ZipArchive CreateZipArchive(this IFileStorage storage, string name)
        {
            Stream stream = storage.OpenStream(name);
            return stream == null ? null : new ZipArchive(stream);
        }


        public static ZipArchive CreateZipArchive(this IFileStorage storage, string name, bool cached) => CreateZipArchive(storage, name);


        public static PackageSource CreateBinaryPackage(this IFileStorage storage, string name)
        {
            Stream stream = storage.OpenStream(name);
            return stream == null ? null : new PackageSource(stream);
        }
    }
}
