/*
 * Downloads the dice meta remote bundles through the shared AssetsLoader base. The base asks
 * GetBundlesToDownload for the bundle ids, and they come from the bundles-id provider given to the
 * constructor.
 */
using System.Linq;
using RemoteResources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class DiceMetaAssetLoader : AssetsLoader, IDiceMetaAssetLoader
    {
        private readonly IDiceMetaBundlesIdsProvider _diceMetaBundlesIdsProvider;

        public DiceMetaAssetLoader(
            ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDiceMetaBundlesIdsProvider diceMetaBundlesIdsProvider,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand) : base(progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
            _diceMetaBundlesIdsProvider = diceMetaBundlesIdsProvider;
        }

        /// <summary>
        /// Builds a new array on every call, so the provider's sequence is enumerated again each
        /// time.
        /// </summary>
        protected override string[] GetBundlesToDownload()
        {
            return _diceMetaBundlesIdsProvider.GetAdditionalBundleIds().ToArray();
        }
    }
}
