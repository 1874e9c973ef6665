using System;
using System.Collections.Generic;
using System.Linq;
using Core.Storage;
using XLog;

namespace Core.Settings
{
  /// <summary>
  /// Keeps each key in its own file of the directory, the file name being the escaped key, so any
  /// key maps to a valid and distinct file name. Read failures count as a missing value; a failed
  /// write removes the file.
  /// </summary>
  public class FilePerKeyValueStorage : IKeyValueStorage
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FilePerKeyValueStorage));

    private readonly IDirectory _directory;
    private readonly IObjectSerializer _serializer;

    public FilePerKeyValueStorage(IDirectory directory, IObjectSerializer serializer)
    {
      _directory = directory;
      _serializer = serializer;
      _directory.Create();
    }

    public IList<string> GetAllKeys()
    {
      return _directory.GetFiles("*").Select(f => Uri.UnescapeDataString(System.IO.Path.GetFileName(f.Path))).ToList();
    }

    public T Get<T>(string key, T defaultValue)
    {
      return TryGet(key, out T value) ? value : defaultValue;
    }

    public bool IsSet<T>(string key)
    {
      return TryGet<T>(key, out _);
    }

    public bool TryGet<T>(string key, out T value)
    {
      var file = FileOf(key);
      try
      {
        if (file.Exists)
        {
          using (var stream = file.Open(XFileMode.Read))
            value = _serializer.Read<T>(stream);
          return true;
        }
      }
      catch (Exception e)
      {
        Log.Warn($"Cannot read value of key '{key}'", e);
      }

      value = default(T);
      return false;
    }

    public void Put<T>(string key, T value)
    {
      var file = FileOf(key);
      try
      {
        using (var stream = file.Open(XFileMode.Write))
          _serializer.Write(stream, value);
      }
      catch (Exception e)
      {
        Log.Warn($"Cannot write value of key '{key}'", e);
        file.DeleteSafe();
      }
    }

    public void Remove(string key)
    {
      FileOf(key).DeleteSafe();
    }

    public void Clear()
    {
      foreach (var file in _directory.GetFiles("*"))
        file.DeleteSafe();
    }

    private IFile FileOf(string key)
    {
      return _directory.File(Uri.EscapeDataString(key));
    }
  }
}
