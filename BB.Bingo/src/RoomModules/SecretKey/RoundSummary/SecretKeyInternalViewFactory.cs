/*
 * Loads the secret key mini-game's internal view from the InternalViewPath given by
 * ISecretKeyInfoProvider and returns it in an OperationResult. A ContentException is logged and
 * becomes an empty result, and there is no fallback path. The view is therefore optional:
 * SecretKeyState keeps it only when the result is completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.SecretKey.Common;
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using Monosyne.Dev;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    class SecretKeyInternalViewFactory : ISecretKeyInternalViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;

        public SecretKeyInternalViewFactory(ICreateResourceCommand createResourceCommand,
                                            ISecretKeyInfoProvider secretKeyInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _secretKeyInfoProvider = secretKeyInfoProvider;
        }

        public async Task<OperationResult<ISecretKeyMiniGameInternalView>> CreateAsync(CancellationToken stopToken)
        {
            try
            {
                return await _createResourceCommand.ExecuteAsync<ISecretKeyMiniGameInternalView>(_secretKeyInfoProvider.MiniGamePaths.InternalViewPath,
                                                                                                 DownloadSettings.Default,
                                                                                                 stopToken);
            }
            catch (ContentException)
            {
                // Only ContentException is caught here, so any other exception from the load
                // reaches the caller.
                Log.Info($"View {_secretKeyInfoProvider.MiniGamePaths.InternalViewPath} could not be loaded");
                // Built with the parameterless constructor, so the result carries no view.
                return new OperationResult<ISecretKeyMiniGameInternalView>();
            }
        }
    }
}
