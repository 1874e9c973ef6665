/*
 * Validates style UI models and then downloads every resource bundle their configs refer to,
 * including the bundles of child configs nested in container nodes at any depth. Both public
 * methods return false without downloading if validation fails. Otherwise DownloadBundlesAsync
 * gathers the root and child resource paths recursively, turns each into a content node key,
 * removes duplicate keys and starts all downloads at once. The result is true only when every
 * download succeeds. Download failures that are not caused by cancellation are passed to the error
 * handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.StyleUi.Common.ErrorReporter;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Common.Validators;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using BB.Features.StyleUi.StyleApplying.Modules.Container;
using RemoteResources;

namespace BB.Features.StyleUi
{
    /// <summary>
    /// Provides bundles downloading from style configs.
    /// Parent and children configs bundles are downloaded.
    /// </summary>
    internal class StyleUiPreloader : IStyleUiPreloader
    {
        private readonly IRemoteResourceDownloader _resourceDownloader;
        private readonly IStyleUiModelValidator _styleUiModelValidator;
        private readonly IStyleUiErrorHandler _styleUiErrorHandler;

        public StyleUiPreloader(IStyleUiModelValidator styleUiModelValidator, IStyleUiErrorHandler styleUiErrorHandler, IRemoteResourceDownloader resourceDownloader)
        {
            _resourceDownloader = resourceDownloader;
            _styleUiModelValidator = styleUiModelValidator;
            _styleUiErrorHandler = styleUiErrorHandler;
        }

        public Task<bool> PreloadAsync(StyleUiModel styleUiModel, bool ignoreMinorErrors, CancellationToken token)
        {
            if (!_styleUiModelValidator.ValidateModel(styleUiModel, ignoreMinorErrors))
            {
                return Task.FromResult(false);
            }

            return DownloadBundlesAsync(new []{styleUiModel.StyleConfig}, token);
        }

        public Task<bool> PreloadManyAsync(StyleUiModel[] styleUiModels, bool ignoreMinorErrors, CancellationToken token)
        {
            // Any stops at the first failing model, so the models after it are not validated. An
            // empty array passes validation and downloads nothing.
            if (styleUiModels.Select(styleUiModel => _styleUiModelValidator.ValidateModel(styleUiModel, ignoreMinorErrors))
                .Any(result => !result))
            {
                return Task.FromResult(false);
            }

            // This sequence is lazy and is only enumerated inside DownloadBundlesAsync.
            var styleConfigs = styleUiModels.Select(model => model.StyleConfig);
            return DownloadBundlesAsync(styleConfigs, token);
        }

        private async Task<bool> DownloadBundlesAsync(IEnumerable<StyleConfigsModel> styleConfigs, CancellationToken token)
        {
            // Distinct runs on the keys, so a bundle referenced by both a parent and a child is
            // fetched once. For example, the paths a, b, a lead to two downloads. WhenAll waits
            // for every download even when one fails. All then returns true only if each result is
            // true, and it also returns true when there is nothing to download.
            return (await Task.WhenAll(
                    GetRootAndChildrenResourcesPaths(styleConfigs).Select(node => node.GetContentNodeKey()).Distinct()
                        .Select(bundleId => DownloadBundleAsync(bundleId, token))))
                .All(res => res);
        }

        private async Task<bool> DownloadBundleAsync(string bundleId, CancellationToken token)
        {
            var result = await _resourceDownloader.DownloadAsync(bundleId, DownloadSettings.Default, token);
            // A failure during cancellation is not reported, but it still returns false through
            // IsSuccess.
            if (result.Error != null && !token.IsCancellationRequested)
            {
                _styleUiErrorHandler.Handle(bundleId, new StyleUiOperationError(StyleUiErrorReason.PreloadBundleFailed, "Can't load bundle: " + bundleId, result.Error, true));
            }

            return result.IsSuccess;
        }

        /// <summary>
        /// Yields depth-first: each config's own path comes first, followed by the paths of its
        /// container children and their descendants.
        /// </summary>
        private static IEnumerable<string> GetRootAndChildrenResourcesPaths(IEnumerable<StyleConfigsModel> styleConfigs)
        {
            foreach (var styleConfig in styleConfigs)
            {
                yield return styleConfig.ResourcePath;
                // Nodes must not be null here. Nodes whose options are not container options, or
                // that hold no child config, are skipped.
                var childConfigs = styleConfig.Nodes.Select(node => node.Options).OfType<StyleContainerNodeOptionsModel>().Select(options => options.ChildStyleConfig).Where(config => config != null);
                // Recursing on the child configs brings in grandchildren as well, however deeply
                // the containers nest.
                foreach (var childPath in GetRootAndChildrenResourcesPaths(childConfigs))
                {
                    yield return childPath;
                }
            }
        }
    }
}
