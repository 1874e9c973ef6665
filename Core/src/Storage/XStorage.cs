/*
 * Wraps System.IO paths in IDirectory and IFile objects that hold only a path string. Every member
 * reads or changes the disk when it is called, so an object stays usable whether its file or
 * directory appears or disappears later. Subdirectory and File only combine paths. Opening a file
 * to write creates its parent directories, and listing a missing directory gives nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Core.Storage
{
  /// <summary>
  /// Storage over the local file system.
  /// </summary>
  public class XStorage : IStorage
  {
    public IDirectory OpenDirectory(string path)
    {
      return new XDirectory(path);
    }
  }

  internal class XDirectory : IDirectory
  {
    public XDirectory(string path)
    {
      Path = path;
    }

    public string Path { get; }

    public bool Exists => Directory.Exists(Path);

    public void Create()
    {
      Directory.CreateDirectory(Path);
    }

    public void Delete()
    {
      // Deletes recursively, contents included.
      Directory.Delete(Path, true);
    }

    public IDirectory Subdirectory(string name)
    {
      // Path.Combine returns name alone when name is rooted, so an absolute name is used as given.
      return new XDirectory(System.IO.Path.Combine(Path, name));
    }

    public IFile File(string name)
    {
      return new XFile(System.IO.Path.Combine(Path, name));
    }

    public IFile[] GetFiles(string pattern)
    {
      return EnumerateFiles(pattern).ToArray();
    }

    /// <summary>
    /// Lists only the top level, the default of EnumerateDirectories.
    /// </summary>
    public IDirectory[] GetDirectories(string pattern)
    {
      return EnumerateDirectories(pattern).ToArray();
    }

    /// <summary>
    /// A missing directory has no files.
    /// </summary>
    public IEnumerable<IFile> EnumerateFiles(string pattern)
    {
      if (!Exists)
        return Enumerable.Empty<IFile>();
      return Directory.EnumerateFiles(Path, pattern).Select(f => (IFile) new XFile(f));
    }

    public IEnumerable<IDirectory> EnumerateDirectories(string pattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
    {
      if (!Exists)
        return Enumerable.Empty<IDirectory>();
      // Passing AllDirectories gives a recursive listing.
      return Directory.EnumerateDirectories(Path, pattern, searchOption).Select(d => (IDirectory) new XDirectory(d));
    }

    public override string ToString()
    {
      return Path;
    }
  }

  internal class XFile : IFile
  {
    public XFile(string path)
    {
      Path = path;
    }

    public string Path { get; }

    public bool Exists => System.IO.File.Exists(Path);

    /// <summary>
    /// FileInfo.Length throws when the file is missing.
    /// </summary>
    public long Size => new FileInfo(Path).Length;

    /// <summary>
    /// Modes that write create the parent directory first.
    /// </summary>
    public Stream Open(XFileMode mode = XFileMode.Read)
    {
      switch (mode)
      {
        case XFileMode.Read:
        case XFileMode.Open:
          // Read and Open behave the same: read-only access that lets other readers share the
          // file.
          return new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read);
        case XFileMode.Write:
        case XFileMode.Create:
          CreateParent();
          // Create mode truncates an existing file.
          return new FileStream(Path, FileMode.Create, FileAccess.Write, FileShare.None);
        case XFileMode.ReadWrite:
        case XFileMode.OpenOrCreate:
          CreateParent();
          // OpenOrCreate keeps any existing content.
          return new FileStream(Path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    public void Delete()
    {
      System.IO.File.Delete(Path);
    }

    /// <summary>
    /// Exists and Size read the file system on each call, so nothing is held to reload.
    /// </summary>
    public void Refresh()
    {
    }

    public void DeleteSafe()
    {
      // Any exception from Delete is swallowed; File.Delete does not throw for a missing file in
      // any case.
      try
      {
        Delete();
      }
      catch (Exception)
      {
        // Best effort by contract.
      }
    }

    public override string ToString()
    {
      return Path;
    }

    private void CreateParent()
    {
      var directory = System.IO.Path.GetDirectoryName(Path);
      // A bare file name has no directory part, so nothing is created.
      if (!string.IsNullOrEmpty(directory))
        Directory.CreateDirectory(directory);
    }
  }
}
