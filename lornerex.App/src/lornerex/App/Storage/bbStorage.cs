/*
 * Gives the application a byte-level file store rooted at bbApp.AppInfo.DataPath. bbPath holds a
 * path as a list of name segments and renders it as a '/'-joined string in which separators,
 * reserved characters and control characters are escaped as ~XX, so one segment always stays one
 * file or folder name. bbStorage resolves each bbPath below the root, refuses anything that
 * resolves outside it, and reads, writes, appends, lists and deletes through System.IO. bbFile and
 * bbDirectory are returned by lookups and listings. Every operation throws
 * PlatformNotSupportedException in the browser, and the virtual members let a subclass supply
 * another backend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace lornerex.App.Storage
{
    /// <summary>
    /// Name is read from Path on each access, so it follows any later Append or Clear on that same
    /// bbPath instance.
    /// </summary>
    public class bbDirectory
    {
        public bbPath Path { get; }
        public string Name => Path.FileName;
        
        public bbDirectory(bbPath path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Size is the byte length captured when the object was built and is not refreshed when the
    /// file changes.
    /// </summary>
    public class bbFile
    {
        public bbPath Path { get; }
        public string Name => Path.FileName;
        public long Size { get; set; }

        public bbFile(bbPath path, long size)
        {
            Path = path;
            Size = size;
        }
    }
    /// <summary>
    /// Append and Clear change the instance in place and return it, so a path already held by a
    /// bbFile, bbDirectory or dictionary changes there too; Clone or the + operator give an
    /// independent copy. Equals is overridden but == is not, so compare paths with Equals.
    /// </summary>
    public class bbPath
    {
        private static readonly char[] InvalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
        private readonly List<string> _items = new List<string>();

        public int Count => _items.Count;
        public bool IsRoot => _items.Count == 0;
        public string FileName => _items.Count > 0 ? _items[_items.Count - 1] : "";
        /// <summary>
        /// Uses the last dot and includes it: "a.tar.gz" gives ".gz", "readme" gives "" and
        /// ".hidden" gives ".hidden".
        /// </summary>
        public string Extension
        {
            get
            {
                var name = FileName;
                var idx = name.LastIndexOf('.');
                return idx >= 0 ? name.Substring(idx) : "";
            }
        }

        public string this[int index] => _items[index];

        public bbPath() { }

        /// <summary>
        /// Null and empty names are skipped, and names are not split, so "a/b" stays one segment
        /// whose slash ToString escapes.
        /// </summary>
        public bbPath(params string[] names)
        {
            if (names != null)
            {
                foreach (var name in names)
                    if (!string.IsNullOrEmpty(name))
                        _items.Add(name);
            }
        }

        public bbPath(IEnumerable<string> names)
        {
            if (names != null)
            {
                foreach (var name in names)
                    if (!string.IsNullOrEmpty(name))
                        _items.Add(name);
            }
        }

        public bbPath Append(string name)
        {
            if (!string.IsNullOrEmpty(name))
                _items.Add(name);
            return this;
        }

        public bbPath Clear()
        {
            _items.Clear();
            return this;
        }

        /// <summary>
        /// The root has no parent and returns this same instance, not a copy; any other path
        /// returns a new one without its last segment.
        /// </summary>
        public bbPath GetDirectory()
        {
            if (_items.Count == 0) return this;
            return new bbPath(_items.Take(_items.Count - 1));
        }

        /// <summary>
        /// Copies the segment list, so later Append or Clear on either path leaves the other
        /// unchanged.
        /// </summary>
        public bbPath Clone()
        {
            return new bbPath(_items);
        }

        /// <summary>
        /// Uses two uppercase hex digits: ':' (58) gives "~3A" and '~' (126) gives "~7E". Only
        /// characters below 128 are passed here, so X2 never widens.
        /// </summary>
        private static string EncodeChar(char c) => "~" + ((int)c).ToString("X2");

        private static string EncodeName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            var sb = new StringBuilder();
            foreach (var c in name)
            {
                // '~' itself is escaped so that a literal tilde cannot be read as the start of an
                // escape when decoding.
                if (c == '~' || Array.IndexOf(InvalidChars, c) >= 0 || c < 32)
                    sb.Append(EncodeChar(c));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private static string DecodeName(string encoded)
        {
            if (string.IsNullOrEmpty(encoded)) return "";
            var sb = new StringBuilder();
            for (int i = 0; i < encoded.Length; i++)
            {
                // An escape needs two characters after the '~'. A '~' without them, or followed by
                // non-hex text, is copied as it is. Any '~' with two hex digits is decoded,
                // whether or not EncodeName produced it.
                if (encoded[i] == '~' && i + 2 < encoded.Length)
                {
                    if (int.TryParse(encoded.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out int code))
                    {
                        sb.Append((char)code);
                        i += 2;
                    }
                    else
                        sb.Append(encoded[i]);
                }
                else
                    sb.Append(encoded[i]);
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            if (_items.Count == 0) return "";
            // The root gives the empty string; otherwise each segment is escaped and the segments
            // are joined, so ["docs", "a:b"] becomes "docs/a~3Ab".
            var encoded = _items.Select(EncodeName);
            return string.Join("/", encoded);
        }

        /// <summary>
        /// Inverse of ToString: splits on '/', decodes each part and drops empty ones. So "a//b/"
        /// gives the segments a and b, and null or "" gives the root.
        /// </summary>
        public static bbPath Parse(string encoded)
        {
            if (string.IsNullOrEmpty(encoded)) return new bbPath();
            var parts = encoded.Split('/');
            return new bbPath(parts.Select(DecodeName).Where(s => !string.IsNullOrEmpty(s)));
        }

        /// <summary>
        /// Segments are compared ordinally and case-sensitively, so "A" and "a" differ even on a
        /// case-insensitive file system.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is bbPath other)
            {
                if (_items.Count != other._items.Count) return false;
                for (int i = 0; i < _items.Count; i++)
                    if (_items[i] != other._items[i]) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Built from the segments, as Equals is, so a path used as a dictionary key must not be
        /// changed afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            foreach (var item in _items)
                hash = hash * 31 + (item?.GetHashCode() ?? 0);
            return hash;
        }

        /// <summary>
        /// Neither operand is modified. a is cloned, or an empty path is used when a is null, and
        /// b's segments are appended; a null b adds nothing. ["docs"] + ["x", "y"] gives ["docs",
        /// "x", "y"].
        /// </summary>
        public static bbPath operator +(bbPath a, bbPath b)
        {
            var result = a?.Clone() ?? new bbPath();
            if (b != null)
                for (int i = 0; i < b.Count; i++)
                    result.Append(b[i]);
            return result;
        }
    }
    public class bbStorage
    {
        /// <summary>
        /// Set on first use by GetRootPath and kept, so later changes to DataPath are not seen by
        /// this instance.
        /// </summary>
        private string _rootPath;

        protected static void ThrowIfBrowser()
        {
            if (OperatingSystem.IsBrowser())
                throw new PlatformNotSupportedException("Default storage implementation is not supported in browser. Register Blazor storage implementation (bbApp.Storage = new bbStorage_Blazor(...)).");
        }

        /// <summary>
        /// Creates the root directory on first access when it is missing.
        /// </summary>
        protected string GetRootPath()
        {
            if (_rootPath == null)
            {
                ThrowIfBrowser();
                _rootPath = bbApp.AppInfo.DataPath;
                if (!System.IO.Directory.Exists(_rootPath))
                    System.IO.Directory.CreateDirectory(_rootPath);
            }
            return _rootPath;
        }

        private string GetFullPath(bbPath path)
        {
            // Encoded segments keep ':' and separators out of names; the resolved path must still
            // lie under the root.
            var root = System.IO.Path.GetFullPath(GetRootPath()).TrimEnd(System.IO.Path.DirectorySeparatorChar);
            // GetFullPath resolves "." and ".." segments, which EncodeName does not escape. With
            // root /data/app, the path ["..", "x"] becomes /data/x and is refused below.
            var fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, path.ToString().Replace('/', System.IO.Path.DirectorySeparatorChar)));
            // The separator in the prefix test keeps a sibling such as /data/app2 from passing as
            // inside /data/app. The empty path resolves to the root itself and is allowed.
            if (fullPath.TrimEnd(System.IO.Path.DirectorySeparatorChar) != root && !fullPath.StartsWith(root + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal))
                throw new UnauthorizedAccessException("Path is outside the storage root.");
            return fullPath;
        }

        /// <summary>
        /// Creates every missing folder above the file, so Write and Append work in folders not
        /// created beforehand.
        /// </summary>
        private static void EnsureDirectory(string fullPath)
        {
            var dir = System.IO.Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir))
                System.IO.Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Callers can test this before any other member to avoid the
        /// PlatformNotSupportedException.
        /// </summary>
        public virtual bool IsSupported => !OperatingSystem.IsBrowser();

        /// <summary>
        /// A missing file raises the usual System.IO exceptions, such as FileNotFoundException.
        /// </summary>
        public virtual byte[] Read(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            return System.IO.File.ReadAllBytes(fullPath);
        }

        /// <summary>
        /// Replaces any existing file completely.
        /// </summary>
        public virtual void Write(bbPath path, byte[] data)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            EnsureDirectory(fullPath);
            System.IO.File.WriteAllBytes(fullPath, data);
        }
        
        /// <summary>
        /// FileMode.Append creates the file when it does not exist, and FileShare.None makes other
        /// opens of the file fail while the write runs.
        /// </summary>
        public virtual void Append(bbPath path, byte[] data)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            EnsureDirectory(fullPath);
            using (var stream = new System.IO.FileStream(fullPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.None))
                stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// A file is deleted directly and a directory with everything inside it; a path that is
        /// neither is ignored without error.
        /// </summary>
        public virtual void Delete(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            if (System.IO.File.Exists(fullPath))
                System.IO.File.Delete(fullPath);
            else if (System.IO.Directory.Exists(fullPath))
                System.IO.Directory.Delete(fullPath, recursive: true);
        }

        public virtual bool Exists(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            return System.IO.File.Exists(fullPath) || System.IO.Directory.Exists(fullPath);
        }

        /// <summary>
        /// Returns null when no file exists there, including when the path names a directory.
        /// </summary>
        public virtual bbFile GetFile(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            if (!System.IO.File.Exists(fullPath)) return null;
            var fi = new System.IO.FileInfo(fullPath);
            return new bbFile(path, fi.Length);
        }

        public virtual bbDirectory GetDirectory(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            if (!System.IO.Directory.Exists(fullPath)) return null;
            return new bbDirectory(path);
        }

        /// <summary>
        /// Lists only the files directly inside the folder; a null argument means the root, and a
        /// missing folder gives an empty array. Each on-disk name is decoded with Parse and
        /// appended to the given path, which + handles even when directory is null.
        /// </summary>
        public virtual bbFile[] ListFiles(bbPath directory = null)
        {
            ThrowIfBrowser();
            var fullPath = directory != null ? GetFullPath(directory) : GetRootPath();
            if (!System.IO.Directory.Exists(fullPath)) return Array.Empty<bbFile>();
            var files = System.IO.Directory.GetFiles(fullPath);
            var result = new bbFile[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                var fi = new System.IO.FileInfo(files[i]);
                var filePath = directory + bbPath.Parse(fi.Name);
                result[i] = new bbFile(filePath, fi.Length);
            }
            return result;
        }

        /// <summary>
        /// Follows the same rules as ListFiles, for the immediate subfolders.
        /// </summary>
        public virtual bbDirectory[] ListDirectories(bbPath directory = null)
        {
            ThrowIfBrowser();
            var fullPath = directory != null ? GetFullPath(directory) : GetRootPath();
            if (!System.IO.Directory.Exists(fullPath)) return Array.Empty<bbDirectory>();
            var dirs = System.IO.Directory.GetDirectories(fullPath);
            var result = new bbDirectory[dirs.Length];
            for (int i = 0; i < dirs.Length; i++)
            {
                var di = new System.IO.DirectoryInfo(dirs[i]);
                var dirPath = directory + bbPath.Parse(di.Name);
                result[i] = new bbDirectory(dirPath);
            }
            return result;
        }

        public virtual void CreateDirectory(bbPath path, bool recursive = false)
        {
            ThrowIfBrowser();
            // Null and the root path are ignored, since the root already exists.
            if (path == null || path.IsRoot) return;
            var fullPath = GetFullPath(path);
            if (!System.IO.Directory.Exists(fullPath))
                System.IO.Directory.CreateDirectory(fullPath);
        }

        /// <summary>
        /// These members are not async, so the exception is thrown by the call itself rather than
        /// placed in a returned task.
        /// </summary>
        public virtual Task<string[]> PickFilesAsync(string title = "Select files", string[] filters = null, bool multiSelect = true)
            => throw new PlatformNotSupportedException("File picker not available on this platform");

        public virtual Task<string> PickFolderAsync(string title = "Select folder", string defaultPath = null)
            => throw new PlatformNotSupportedException("Folder picker not available on this platform");

        public virtual Task<string> PickSaveFileAsync(string title = "Save file", string defaultPath = null, string[] filters = null)
            => throw new PlatformNotSupportedException("Save file picker not available on this platform");

        /// <summary>
        /// Because the method is async, the browser check, the outside-root check and read errors
        /// all surface when the task is awaited, not at the call.
        /// </summary>
        public virtual async Task<byte[]> ReadAsync(bbPath path)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            return await System.IO.File.ReadAllBytesAsync(fullPath);
        }

        public virtual async Task WriteAsync(bbPath path, byte[] data)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            EnsureDirectory(fullPath);
            await System.IO.File.WriteAllBytesAsync(fullPath, data);
        }

        public virtual async Task AppendAsync(bbPath path, byte[] data)
        {
            ThrowIfBrowser();
            var fullPath = GetFullPath(path);
            EnsureDirectory(fullPath);

            // useAsync with a 4096-byte buffer opens the stream for asynchronous I/O; locking and
            // creating a missing file work as in Append.
            using (var stream = new System.IO.FileStream(fullPath, System.IO.FileMode.Append,
                System.IO.FileAccess.Write, System.IO.FileShare.None, 4096, useAsync: true))
            {
                await stream.WriteAsync(data, 0, data.Length);
            }
        }

        /// <summary>
        /// This wrapper and the ones below run the synchronous operation on the calling thread
        /// before returning a completed task. Their errors are therefore thrown from the call
        /// itself, unlike those of ReadAsync, WriteAsync and AppendAsync.
        /// </summary>
        public virtual Task DeleteAsync(bbPath path)
        {
            Delete(path);
            return Task.CompletedTask;
        }

        public virtual Task<bool> ExistsAsync(bbPath path) => Task.FromResult(Exists(path));

        public virtual Task<bbFile> GetFileAsync(bbPath path) => Task.FromResult(GetFile(path));

        public virtual Task<bbDirectory> GetDirectoryAsync(bbPath path) => Task.FromResult(GetDirectory(path));

        public virtual Task<bbFile[]> ListFilesAsync(bbPath directory = null) => Task.FromResult(ListFiles(directory));

        public virtual Task<bbDirectory[]> ListDirectoriesAsync(bbPath directory = null) => Task.FromResult(ListDirectories(directory));

        public virtual Task CreateDirectoryAsync(bbPath path, bool recursive = false)
        {
            CreateDirectory(path, recursive);
            return Task.CompletedTask;
        }
    }
}
