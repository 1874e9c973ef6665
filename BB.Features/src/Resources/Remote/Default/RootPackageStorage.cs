/*
 * Exposes one directory as a file storage that holds only 'package.bip'. OpenStream returns null
 * for any other name. StreamExists is true only for that name when the file exists, and GetEntries
 * lists it only when it exists. Every other storage operation, including setting RootDirectory,
 * throws NotSupportedException. Dispose does nothing, so the directory is not released here.
 */
using System.IO;
using Core.Storage;
using Monosyne.Storage;
using Path = System.IO.Path;
using FileAccess = Monosyne.Storage.FileAccess;
using FileMode = Monosyne.Storage.FileMode;
using SearchOption = Monosyne.Storage.SearchOption;

namespace BB.Features.Resources.Remote.Default
{
    public sealed class RootPackageStorage : IFileStorage
    {
        private const string RootPackageName = "package.bip";
        
        private readonly IDirectory _directory;

        public RootPackageStorage(IDirectory directory)
        {
            _directory = directory;
        }
        
        /// <summary>
        /// Reports the wrapped directory's path; the storage cannot be moved to another root.
        /// </summary>
        public string RootDirectory
        {
            get => _directory.Path;
            set => throw new System.NotSupportedException();
        }

        public Stream OpenStream(string name)
        {
            // The comparison is ordinal and case-sensitive, so 'Package.bip' does not match and
            // yields null.
            if (!name.Equals(RootPackageName, System.StringComparison.Ordinal))
            {
                return null;
            }
            
            return _directory.File(name).Open(XFileMode.Open);
        }

        public Stream OpenStream(string name, FileAccess fileAccess, FileMode fileMode)
        {
            throw new System.NotSupportedException();
        }

        public bool StreamExists(string name) 
            => name.Equals(RootPackageName, System.StringComparison.Ordinal) && _directory.File(name).Exists;

        public string GetDirectoryName(string path)
        {
            throw new System.NotSupportedException();
        }

        public string GetFileName(string path)
        {
            throw new System.NotSupportedException();
        }

        public string CombinePath(string path1, string path2)
        {
            throw new System.NotSupportedException();
        }
        
        // Content System uses entries for loading content after opening the package 
        public StorageEntry[] GetEntries()
        {
            if (_directory.File(RootPackageName).Exists)
            {
                // The entry carries the full path, the directory path joined with 'package.bip',
                // rather than the bare name that OpenStream accepts.
                var fullPath = Path.Combine(RootDirectory, RootPackageName);
                var entry = new StorageEntry(StorageEntry.EntryType.File, fullPath);
                return new [] {entry};
            }

            return System.Array.Empty<StorageEntry>();
        }

        public StorageEntry[] GetEntries(SearchOption option)
        {
            throw new System.NotSupportedException();
        }

        public void DeleteFile(string name)
        {
            throw new System.NotSupportedException();
        }

        public void CreateDirectory(string name)
        {
            throw new System.NotSupportedException();
        }

        public void DeleteDirectory(string name)
        {
            throw new System.NotSupportedException();
        }

        public IFileStorage CreateSubStorage(string directory)
        {
            throw new System.NotSupportedException();
        }
        
        #region Idisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
