/*
 * Reads and writes either a string or a RemoteResourceMap in binary form, and throws
 * RemoteResourceSerializationException for any other type. A map is written as a version byte and
 * a package count, followed by each package's id and version as length-prefixed strings. Reading
 * follows the same order. Each call wraps the stream in a BinaryReader or BinaryWriter created
 * without leaveOpen, so disposing it also closes the stream.
 */
namespace BB.Features.Resources.Remote.Cache
{
  using System.IO;
  using Core.Settings;
  using Models;
  using RemoteResources;

  public class RemoteResourceMapBinarySerializer : IObjectSerializer
  {
    private const byte Version = 1;

    public T Read<T>(Stream stream)
    {
      if (typeof(T) == typeof(string))
      {
        return (T) (object) DeserializeString(stream);
      }
      else if (typeof(T) == typeof(RemoteResourceMap))
      {
        return (T) (object) DeserializeMap(stream);
      }

      throw new RemoteResourceSerializationException($"Can not read type={typeof(T)}");
    }

    public void Write<T>(Stream stream, T value)
    {
      if (typeof(T) == typeof(string))
      {
        var s = (string) (object) value;
        SerializeString(stream, s);
      }
      else if (typeof(T) == typeof(RemoteResourceMap))
      {
        var map = (RemoteResourceMap) (object) value;
        SerializeMap(stream, map);
      }
      else
      {
        throw new RemoteResourceSerializationException($"Can not write type={typeof(T)}");
      }
    }

    private static string DeserializeString(Stream stream)
    {
      using (var reader = new BinaryReader(stream))
      {
        return reader.ReadString();
      }
    }

    private static RemoteResourceMap DeserializeMap(Stream stream)
    {
      using (var reader = new BinaryReader(stream))
      {
        // ReSharper disable once UnusedVariable
        var version = reader.ReadByte();
        // The version byte read just above is ignored, so any version value is accepted with this
        // layout.
        var count = reader.ReadInt32();
        var map = new RemoteResourceMap();
        map.Packages = new RemoteResourcePackageConfiguration[count];

        // A zero count gives an empty Packages array, not null.
        for (var i = 0; i < count; i++)
        {
          var config = new RemoteResourcePackageConfiguration();
          config.Id = reader.ReadString();
          config.Version = reader.ReadString();
          map.Packages[i] = config;
        }

        return map;
      }
    }

    private static void SerializeString(Stream stream, string s)
    {
      using (var writer = new BinaryWriter(stream))
      {
        writer.Write(s);
      }
    }

    private static void SerializeMap(Stream stream, RemoteResourceMap map)
    {
      using (var writer = new BinaryWriter(stream))
      {
        // Written first because DeserializeMap reads this byte before the count.
        writer.Write(Version);
        // For example, two packages produce the version byte, Int32 2, id1, version1, id2,
        // version2.
        writer.Write(map.Packages.Length);

        foreach (var package in map.Packages)
        {
          // A null Id or Version makes BinaryWriter throw ArgumentNullException.
          writer.Write(package.Id);
          writer.Write(package.Version);
        }
      }
    }
  }
}
