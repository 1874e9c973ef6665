/*
 * Downloads a module's remote asset bundles, with the mandatory list added to a Flow ahead of the
 * optional list. A mandatory bundle that fails to load throws, while an optional one is only
 * logged. The module id is used only in the warning text.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Interfaces;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Logging;
using Core.Utils;
using JetBrains.Annotations;
using XLog;

namespace BB.Bingo.Room.Modules.Common
{
    public class ModuleAssetsLoader : ILoader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly string _moduleId;
        private readonly IReadOnlyCollection<string> _optionalBundles;
        private readonly IReadOnlyCollection<string> _mandatoryBundles;
        private static readonly Logger Log = LogManager.Default.GetLogger<ModuleAssetsLoader>(LogCategory.Bingo);

        public ModuleAssetsLoader([NotNull, ItemCanBeNull] IReadOnlyCollection<string> mandatoryBundles, [NotNull, ItemCanBeNull] IReadOnlyCollection<string> optionalBundles, [NotNull] string moduleId, [NotNull] IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _mandatoryBundles = mandatoryBundles;
            _optionalBundles = optionalBundles;
            _moduleId = moduleId;
        }

        public Task LoadAsync(CancellationToken token)
        {
            return new Flow(token, "LoadModuleAssets")
                .WithTask(() => DownloadAsync(_mandatoryBundles, true, token))
                .WithTask(() => DownloadAsync(_optionalBundles, false, token))
                .Run();
        }

        /// <summary>
        /// Bundles are awaited one at a time. For a mandatory list, the first failure throws
        /// BingoGameException 15001 and the remaining bundles are skipped. An empty list does
        /// nothing.
        /// </summary>
        private async Task DownloadAsync(IEnumerable<string> bundlesIds, bool mandatory, CancellationToken token)
        {
            bool areAssetsLoaded;
            string warning;

            foreach (string bundleId in bundlesIds)
            {
                areAssetsLoaded = await _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default, token);
                warning = $"ModuleId: {_moduleId}, BundleId: {bundleId}";

                if (!areAssetsLoaded)
                {
                    if (mandatory)
                        throw new BingoGameException(15001, $"Mandatory room module asset was not loaded. {warning}");

                    Log.Error($"Optional room module asset was not loaded. {warning}");
                }

                // Cancellation is checked only after a bundle's result has been handled, and it
                // ends the loop quietly instead of throwing. A mandatory failure therefore still
                // throws even when cancellation is already requested.
                if (token.IsCancellationRequested)
                    return;
            }
        }
    }
}
