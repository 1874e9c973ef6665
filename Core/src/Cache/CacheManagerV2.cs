/*
 * Stores byte values as files named by key in an IDirectory. A sibling file holds the expiry as
 * UTC ticks written in invariant text. Every public method takes one lock, so calls on one
 * instance never interleave. A missing, unreadable or past expiry counts as no value.
 */
using System;
using System.Globalization;
using System.IO;
using Core.Storage;

namespace Core.Cache
{
  /// <summary>
  /// Keeps byte content under keys in a directory, each with an expiry time kept beside it. A
  /// value past its expiry, or without one, is not valid.
  /// </summary>
  public class CacheManagerV2
  {
    private const string ExpiryExtension = ".expires";
    private readonly IDirectory _directory;
    private readonly object _sync = new object();

    public CacheManagerV2(IDirectory directory)
    {
      _directory = directory;
    }

    public bool HasValidCache(string key)
    {
      // The lock is re-entrant, so TryGet can call this while it already holds the lock.
      lock (_sync)
        return _directory.File(key).Exists && ReadExpiry(key) > DateTime.UtcNow;
    }

    public bool TryGet(string key, out byte[] content)
    {
      lock (_sync)
      {
        content = null;
        if (!HasValidCache(key))
          return false;
        using (var stream = _directory.File(key).Open(XFileMode.Read))
        using (var memory = new MemoryStream())
        {
          stream.CopyTo(memory);
          content = memory.ToArray();
        }
        return true;
      }
    }

    public void Put(string key, byte[] content, TimeSpan expiredIn)
    {
      lock (_sync)
      {
        _directory.Create();
        using (var stream = _directory.File(key).Open(XFileMode.Write))
          stream.Write(content, 0, content.Length);
        // The expiry is now plus expiredIn at write time. With one hour the value stays valid for
        // an hour; with a zero or negative span it is invalid at once.
        using (var stream = _directory.File(key + ExpiryExtension).Open(XFileMode.Write))
        using (var writer = new StreamWriter(stream))
          writer.Write((DateTime.UtcNow + expiredIn).Ticks.ToString(CultureInfo.InvariantCulture));
      }
    }

    public void Remove(string key)
    {
      lock (_sync)
      {
        _directory.File(key).DeleteSafe();
        _directory.File(key + ExpiryExtension).DeleteSafe();
      }
    }

    private DateTime ReadExpiry(string key)
    {
      var file = _directory.File(key + ExpiryExtension);
      // A missing expiry file or any read or parse failure gives MinValue, which is never later
      // than now.
      if (!file.Exists)
        return DateTime.MinValue;
      try
      {
        using (var reader = new StreamReader(file.Open(XFileMode.Read)))
          return new DateTime(long.Parse(reader.ReadToEnd(), CultureInfo.InvariantCulture), DateTimeKind.Utc);
      }
      catch (Exception)
      {
        return DateTime.MinValue;
      }
    }
  }
}
