namespace Core.Storage
{
  /// <summary>
  /// Entry point to the file system.
  /// </summary>
  public interface IStorage
  {
    IDirectory OpenDirectory(string path);
  }
}
