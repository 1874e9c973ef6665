/*
 * Downloads remote bundles ahead of use, either for a whole checkpoint or for the content of a
 * single view. For a checkpoint it collects bundle origins from the package list registry and
 * bundle ids from the matching asset path providers. It then starts all the downloads at once and
 * reports success only if every one succeeded. For a view it downloads one content bundle, whose
 * id comes from the view's path; when a type is given, that path is resolved from the type's scene
 * metadata.
 */
namespace BB.Features.Resources.Loader
{
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using BB.Assets;
  using BB.Features.Resources.Dynamic;
  using BB.Features.Resources.Remote.Commands;
  using BB.Features.Resources.Remote.Models;
  using PackageAttributes;

  /// <inheritdoc cref="IPreloadResources"/>
  public class PreloadResources : IPreloadResources
  {
    private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
    private readonly IPackageListRegistry _packageListRegistry;
    private readonly IUiControlSceneMetadataResolver _metadataResolver;
    private readonly ICheckpointAssetsPathProvider[] _assetsPathProviders;

    public PreloadResources(
      IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
      IPackageListRegistry packageListRegistry,
      IUiControlSceneMetadataResolver metadataResolver,
      ICheckpointAssetsPathProvider[] assetsPathProviders)
    {
      _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
      _packageListRegistry = packageListRegistry;
      _metadataResolver = metadataResolver;
      _assetsPathProviders = assetsPathProviders;
    }

    public async Task<bool> PreloadResourcesForCheckpointAsync(
      Checkpoints checkpoint,
      CancellationToken cancellationToken = default)
    {
      // A registry package is included when its checkpoint flags share any bit with the requested
      // checkpoint.
      var resources = _packageListRegistry
        .GetBundles(checkpoint)
        .ToList();

      // A provider is included only when its flags cover every bit of the requested checkpoint.
      // For example, a request combining General and Login skips a provider flagged with General
      // alone.
      var dynamicResourcesIds = _assetsPathProviders
        .Where(x => (x.Checkpoint & checkpoint) == checkpoint)
        .SelectMany(x => x.GetBundleIds())
        .Distinct();

      // Distinct removes repeats only among provider ids, and registry entries are appended as
      // they are.
      resources.AddRange(dynamicResourcesIds);

      var results = await Task.WhenAll(resources
        .Select(bundleId => _downloadRemoteResourceCommand
          .DownloadAsync(bundleId, DownloadSettings.Default, cancellationToken)));

      // An empty bundle list gives true, because All over no results is true.
      return results.All(r => r);
    }

    public Task<bool> PreloadResourcesForViewAsync(System.Type type, CancellationToken cancellationToken = default)
    {
      var contentBundleId = _metadataResolver.Resolve(type).Path.GetContentNodeKey();
      return _downloadRemoteResourceCommand.DownloadAsync(contentBundleId, DownloadSettings.Default, cancellationToken);
    }

    public Task<bool> PreloadResourcesForViewAsync(string path, CancellationToken cancellationToken = default)
    {
      var contentBundleId = path.GetContentNodeKey();
      return _downloadRemoteResourceCommand.DownloadAsync(contentBundleId, DownloadSettings.Default, cancellationToken);
    }
  }
}
