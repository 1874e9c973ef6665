namespace Core.Storage
{
  /// <summary>
  /// How IFile.Open opens a file: Read and Open read an existing file; Write and Create create or
  /// truncate it for writing; ReadWrite and OpenOrCreate open or create it for both.
  /// </summary>
  public enum XFileMode
  {
    Read,
    Write,
    ReadWrite,
    Open,
    Create,
    OpenOrCreate
  }
}
