/*
 * Creates the secret key summary view for the item group the player picked. It first tries a
 * per-mod, per-group object under the dynamic secret key feature folder. If that load does not
 * complete or throws ContentException, it loads the packaged default item summary object. The
 * fallback is not guarded, so its failures reach the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.SecretKey.Common;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using Monosyne.Dev;
using Packages;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    class SecretKeySummaryViewFactory : ISecretKeySummaryViewFactory
    {
        private const string DefaultItemViewName = "item_summary.object";

        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;

        public SecretKeySummaryViewFactory(ISecretKeyInfoProvider secretKeyInfoProvider, ICreateResourceCommand createResourceCommand)
        {
            _secretKeyInfoProvider = secretKeyInfoProvider;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<ISecretKeySummaryView>> CreateAsync(CancellationToken cancellationToken)
        {
            // Claimed once per call, so the load attempt and the log message use the same index.
            var pickedItemGroupIndex = _secretKeyInfoProvider.ClaimPickedItemGroupIndex();
            string defaultPath;

            try
            {
                var customResult = await _createResourceCommand.ExecuteAsync<ISecretKeySummaryView>(GetCustomSummaryPath(pickedItemGroupIndex),
                                                                                                    DownloadSettings.Default,
                                                                                                    cancellationToken);
                // A result that is not completed falls through to the default object.
                if (customResult.IsCompleted) { return customResult; }
            }
            catch (ContentException)
            {
                Log.Info($"View {GetCustomSummaryPath(pickedItemGroupIndex)} could not be loaded");
            }

            defaultPath = PackageList.GetSecretKeyObjectFullPath(DefaultItemViewName);
            return await _createResourceCommand.ExecuteAsync<ISecretKeySummaryView>(defaultPath, DownloadSettings.Default, cancellationToken);
        }

        private string GetCustomSummaryPath(int pickedItemGroupIndex)
        {
            // For mod name "alpha" and group index 2, the result is
            // dynamic/features/bingo_modules/secret_key/alpha/item_summary_2.object.
            var objectPath = $"{_secretKeyInfoProvider.InfoModel.ModName}/item_summary_{pickedItemGroupIndex}.object";
            return $"dynamic/features/bingo_modules/secret_key/{objectPath}";
        }
    }
}
