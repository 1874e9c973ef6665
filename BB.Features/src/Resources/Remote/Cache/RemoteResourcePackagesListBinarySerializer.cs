/*
 * Reads and writes a list of RemoteResourcePackage records in binary form, and throws
 * RemoteResourceSerializationException for any other type. The layout is a version byte and a
 * count. After these, each package has its bundle id, resource bundle id and version as strings,
 * then its offset and size. Deserialized packages also receive the URI resolver and relative path
 * resolver captured in the constructor, because the stream does not store them.
 */
namespace BB.Features.Resources.Remote.Cache
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Core.Settings;
  using Loader;
  using Models;

  internal class RemoteResourcePackagesListBinarySerializer : IObjectSerializer
  {
    /// <summary>
    /// Captured once, so every package built by DeserializeList shares these resolvers.
    /// </summary>
    private readonly Func<string, string, string, string> _resolveUriDelegate;
    private readonly Func<string, string> _packageRelativePathResolveDelegate;

    private const byte Version = 1;

    public RemoteResourcePackagesListBinarySerializer(
      IRemoteResourceUriResolver remoteResourceUriResolver,
      IPackagePathResolver packagePathResolver)
    {
      _packageRelativePathResolveDelegate = packagePathResolver.GetRelativePath;
      _resolveUriDelegate = remoteResourceUriResolver.ResolveResource;
    }

    public T Read<T>(Stream stream)
    {
      if (typeof(T) == typeof(List<RemoteResourcePackage>))
      {
        return (T) (object) DeserializeList(stream);
      }

      throw new RemoteResourceSerializationException($"Can not read type={typeof(T)}");
    }

    public void Write<T>(Stream stream, T value)
    {
      if (typeof(T) == typeof(List<RemoteResourcePackage>))
      {
        var packages = (List<RemoteResourcePackage>) (object) value;
        SerializeList(stream, packages);
      }
      else
      {
        throw new RemoteResourceSerializationException($"Can not write type={typeof(T)}");
      }
    }

    private List<RemoteResourcePackage> DeserializeList(Stream stream)
    {
      using (var reader = new BinaryReader(stream))
      {
        // ReSharper disable once UnusedVariable
        var version = reader.ReadByte();
        // The version byte read just above is ignored. The count also presizes the list.
        var count = reader.ReadInt32();
        var list = new List<RemoteResourcePackage>(count);

        for (var i = 0; i < count; i++)
        {
          // Field reads must follow the write order in SerializeList; reordering any of them would
          // misread every field after it.
          var package = new RemoteResourcePackage(_resolveUriDelegate, _packageRelativePathResolveDelegate);
          package.BundleId = reader.ReadString();
          package.ResourceBundleId = reader.ReadString();
          package.Version = reader.ReadString();
          package.Offset = reader.ReadInt32();
          package.Size = reader.ReadInt32();

          list.Add(package);
        }

        return list;
      }
    }

    private static void SerializeList(Stream stream, List<RemoteResourcePackage> packages)
    {
      using (var writer = new BinaryWriter(stream))
      {
        // Written first so that DeserializeList can read and skip it before the count.
        writer.Write(Version);
        writer.Write(packages.Count);

        foreach (var package in packages)
        {
          writer.Write(package.BundleId);
          writer.Write(package.ResourceBundleId);
          writer.Write(package.Version);
          writer.Write(package.Offset);
          writer.Write(package.Size);
        }
      }
    }
  }
}
