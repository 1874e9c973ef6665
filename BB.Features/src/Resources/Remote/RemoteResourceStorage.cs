/*
 * File access for remote resources, with paths relative to the given directory. Free space is read
 * from device info rather than from that directory.
 */
using System.IO;
using BB.Device;
using Core.Storage;
using IDirectory = Core.Storage.IDirectory;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceStorage : IRemoteResourceStorageExt
    {
        private readonly IDirectory _directory;
        private readonly IDeviceInfo _deviceInfo;

        public RemoteResourceStorage(IDirectory directory, IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
            _directory = directory;
        }

        public IDirectory Directory => _directory;

        public Stream OpenRead(string path)
        {
            return _directory.File(path).Open(XFileMode.Read);
        }

        /// <summary>
        /// The parent subdirectory of the path is created first, so a new file can be opened in a
        /// folder that does not exist yet.
        /// </summary>
        public Stream OpenReadWrite(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var dir = _directory.Subdirectory(directory);

            if (!dir.Exists)
            {
                dir.Create();
            }

            return _directory.File(path).Open(XFileMode.ReadWrite);
        }

        public void DeleteFile(string path)
        {
            _directory.File(path).Delete();
        }

        /// <summary>
        /// A missing file reports 0. An existing file's long size is narrowed to int.
        /// </summary>
        public int GetFileSize(string path)
        {
            if (!_directory.File(path).Exists)
                return 0;

            return (int) _directory.File(path).Size;
        }

        public bool IsFileExist(string path)
        {
            return _directory.File(path).Exists;
        }

        public long GetAvailableSpace()
        {
            return _deviceInfo.AvailableFreeSpace;
        }
    }
}
