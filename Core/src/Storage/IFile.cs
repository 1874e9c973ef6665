using System.IO;

namespace Core.Storage
{
  /// <summary>
  /// A file that may not exist yet.
  /// </summary>
  public interface IFile
  {
    string Path { get; }
    bool Exists { get; }
    long Size { get; }
    Stream Open(XFileMode mode = XFileMode.Read);
    void Delete();
    /// <summary>
    /// Deletes the file and ignores any failure.
    /// </summary>
    void DeleteSafe();
    /// <summary>
    /// Reloads what Exists and Size report.
    /// </summary>
    void Refresh();
  }
}
