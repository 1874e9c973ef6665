/*
 * Creates the secret key summary animation view. It first tries the mini-game's configured
 * SummaryAnimPath. If that load does not complete or throws ContentException, it loads the
 * packaged default object named by DefaultAnimViewName. The fallback's result, including any
 * failure or exception, goes straight to the caller.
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
    class SecretKeySummaryAnimViewFactory : ISecretKeySummaryAnimViewFactory
    {
        private const string DefaultAnimViewName = "minigame_item_anim.object";

        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;

        public SecretKeySummaryAnimViewFactory(ISecretKeyInfoProvider secretKeyInfoProvider, ICreateResourceCommand createResourceCommand)
        {
            _secretKeyInfoProvider = secretKeyInfoProvider;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<ISecretKeySummaryAnimView>> CreateAsync(CancellationToken cancellationToken)
        {
            // Assigned only on the fallback path.
            string defaultPath;

            try
            {
                var customResult = await _createResourceCommand.ExecuteAsync<ISecretKeySummaryAnimView>(_secretKeyInfoProvider.MiniGamePaths.SummaryAnimPath,
                                                                                                         DownloadSettings.Default,
                                                                                                         cancellationToken);
                // A result that is not completed falls through to the default object, just as a
                // ContentException does.
                if (customResult.IsCompleted) return customResult;
            }
            catch (ContentException)
            {
                Log.Info($"View {_secretKeyInfoProvider.MiniGamePaths.SummaryAnimPath} could not be loaded");
            }

            // Failures while loading the default object are not caught, so SecretKeyState's setup
            // sees them directly.
            defaultPath = PackageList.GetSecretKeyObjectFullPath(DefaultAnimViewName);
            return await _createResourceCommand.ExecuteAsync<ISecretKeySummaryAnimView>(defaultPath,
                                                                                        DownloadSettings.Default,
                                                                                        cancellationToken);
        }
    }
}
