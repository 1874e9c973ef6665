/*
 * Groups the packages of a remote resource map into bundles. The id generator turns each package
 * id into a bundle id, and packages that share a bundle id are added to one builder. Every builder
 * is built once at the end. Each builder receives the URI resolver and the relative path mapping
 * for its packages.
 */
namespace BB.Features.Resources.Remote.BundleGenerators
{
  using System.Collections.Generic;
  using Loader;
  using Models;
  using RemoteResources;

  internal class RemoteResourceBundleGenerator : IRemoteResourceBundleGenerator
  {
    private readonly IRemoteResourceBundleIdGenerator _bundleIdGenerator;
    private readonly IRemoteResourceUriResolver _uriResolver;
    private readonly IPackagePathResolver _packagePathResolver;

    public RemoteResourceBundleGenerator(
      IRemoteResourceBundleIdGenerator bundleIdGenerator,
      IRemoteResourceUriResolver uriResolver,
      IPackagePathResolver packagePathResolver)
    {
      _bundleIdGenerator = bundleIdGenerator;
      _uriResolver = uriResolver;
      _packagePathResolver = packagePathResolver;
    }

    public RemoteResourceBundle<string, RemoteResourcePackage>[] GenerateBundles(RemoteResourceMap map)
    {
      var builders = new Dictionary<string, RemoteResourceBundleBuilder>();

      foreach (var config in map.Packages)
      {
        var bundleId = _bundleIdGenerator.GenerateBundleId(config.Id);

        // The first package with a given bundle id creates that bundle's builder. Later packages
        // with the same id are added to it, for example several assets of one city.
        if (!builders.TryGetValue(bundleId, out var builder))
        {
          builder = new RemoteResourceBundleBuilder(
            bundleId,
            _uriResolver.ResolveResource,
            _packagePathResolver.GetRelativePath);

          builders.Add(bundleId, builder);
        }

        builder.WithPackage(config.Id, config.Version);
      }

      var bundles = new List<RemoteResourceBundle<string, RemoteResourcePackage>>(builders.Count);

      foreach (var builder in builders.Values)
      {
        bundles.Add(builder.Build());
      }

      return bundles.ToArray();
    }
  }
}
