using System.IO;

namespace Core.Settings
{
  /// <summary>
  /// Turns a value into stream content and back.
  /// </summary>
  public interface IObjectSerializer
  {
    T Read<T>(Stream stream);
    void Write<T>(Stream stream, T value);
  }
}
