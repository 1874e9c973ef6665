// Stand-in for the Monosyne game engine: file storages, with a plain one over a local directory.
using System;
using System.IO;
using System.Linq;

namespace Monosyne.Storage
{
    public enum FileMode
    {
        Open,
        Create,
        OpenOrCreate,
        Append
    }


    public enum FileAccess
    {
        Read,
        Write,
        ReadWrite
    }


    public enum SearchOption
    {
        TopDirectoryOnly,
        AllDirectories
    }


    public class StorageEntry
    {
        public enum EntryType
        {
            File,
            Directory
        }


        public StorageEntry(EntryType type, string path)
        {
            Type = type;
            Path = path;
        }


        public EntryType Type { get; }

        public string Path { get; }
    }


    /// <summary>A place files are read from and written to, by name relative to its root.</summary>
    public interface IFileStorage : IDisposable
    {
        string RootDirectory { get; set; }

        Stream OpenStream(string name);

        Stream OpenStream(string name, FileAccess fileAccess, FileMode fileMode);

        bool StreamExists(string name);

        string GetDirectoryName(string path);

        string GetFileName(string path);

        string CombinePath(string path1, string path2);

        StorageEntry[] GetEntries();

        StorageEntry[] GetEntries(SearchOption option);

        void DeleteFile(string name);

        void CreateDirectory(string name);

        void DeleteDirectory(string name);

        IFileStorage CreateSubStorage(string directory);
    }


    /// <summary>A storage over a directory of the local file system.</summary>
    public class DirectoryFileStorage : IFileStorage
    {
        public DirectoryFileStorage(string rootDirectory)
        {
            RootDirectory = rootDirectory;
        }


        public string RootDirectory { get; set; }


        public Stream OpenStream(string name) => OpenStream(name, FileAccess.Read, FileMode.Open);


        public Stream OpenStream(string name, FileAccess fileAccess, FileMode fileMode)
        {
            string path = System.IO.Path.Combine(RootDirectory, name);
            if (fileAccess == FileAccess.Read && !File.Exists(path))
            {
                return null;
            }

            return new FileStream(path, (System.IO.FileMode) Enum.Parse(typeof(System.IO.FileMode), fileMode.ToString()),
                (System.IO.FileAccess) Enum.Parse(typeof(System.IO.FileAccess), fileAccess.ToString()));
        }


        public bool StreamExists(string name) => File.Exists(System.IO.Path.Combine(RootDirectory, name));

        public string GetDirectoryName(string path) => System.IO.Path.GetDirectoryName(path);

        public string GetFileName(string path) => System.IO.Path.GetFileName(path);

        public string CombinePath(string path1, string path2) => System.IO.Path.Combine(path1, path2);

        public StorageEntry[] GetEntries() => GetEntries(SearchOption.TopDirectoryOnly);


        public StorageEntry[] GetEntries(SearchOption option)
        {
            if (!Directory.Exists(RootDirectory))
            {
                return Array.Empty<StorageEntry>();
            }

            var searchOption = option == SearchOption.AllDirectories ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly;
            return Directory.GetDirectories(RootDirectory, "*", searchOption)
                .Select(d => new StorageEntry(StorageEntry.EntryType.Directory, d))
                .Concat(Directory.GetFiles(RootDirectory, "*", searchOption).Select(f => new StorageEntry(StorageEntry.EntryType.File, f)))
                .ToArray();
        }


        public void DeleteFile(string name) => File.Delete(System.IO.Path.Combine(RootDirectory, name));

        public void CreateDirectory(string name) => Directory.CreateDirectory(System.IO.Path.Combine(RootDirectory, name));

        public void DeleteDirectory(string name) => Directory.Delete(System.IO.Path.Combine(RootDirectory, name), true);

        public IFileStorage CreateSubStorage(string directory) => new DirectoryFileStorage(System.IO.Path.Combine(RootDirectory, directory));


        public void Dispose()
        {
        }
    }
}
