using System.Collections.Generic;

namespace Core.Settings
{
  /// <summary>
  /// Typed values stored under string keys.
  /// </summary>
  public interface IKeyValueStorage
  {
    IList<string> GetAllKeys();
    T Get<T>(string key, T defaultValue);
    bool IsSet<T>(string key);
    bool TryGet<T>(string key, out T value);
    void Put<T>(string key, T value);
    void Remove(string key);
    void Clear();
  }
}
