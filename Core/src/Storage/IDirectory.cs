using System.Collections.Generic;
using System.IO;

namespace Core.Storage
{
  /// <summary>
  /// A directory that may not exist yet; Create makes it. Patterns are file-system wildcards.
  /// </summary>
  public interface IDirectory
  {
    string Path { get; }
    bool Exists { get; }
    void Create();
    void Delete();
    IDirectory Subdirectory(string name);
    IFile File(string name);
    IFile[] GetFiles(string pattern);
    IDirectory[] GetDirectories(string pattern);
    IEnumerable<IFile> EnumerateFiles(string pattern);
    IEnumerable<IDirectory> EnumerateDirectories(string pattern, SearchOption searchOption = SearchOption.TopDirectoryOnly);
  }
}
