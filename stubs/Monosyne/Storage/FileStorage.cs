// Stand-in for the Monosyne game engine: the engine's file storage over a local directory.
namespace Monosyne.Storage
{
    /// <summary>
    /// A file storage rooted at a directory of the device.
    /// </summary>
    public class FileStorage : DirectoryFileStorage
    {
        public FileStorage(string rootDirectory) : base(rootDirectory)
        {
        }
    }
}
