/*
 * Builds the Secret Key mini-game for a round, or returns an empty OperationResult when the info
 * provider reports no pickable items or is inactive. It builds a SecretKeyMiniGameModel from the
 * provider's paths, items and time limit, and loads the main view from MinigamePath. It then
 * passes the model, the view and the controller to the injected creation function. A cancelled
 * load, or a ContentException during the load, also yields an empty result.
 */
namespace BB.Bingo.RoomModules.SecretKey.MiniGame
{
    using System;
    using System.Threading.Tasks;
    using Common;
    using Common.Models;
    using Controllers;
    using MiniGame.Views;
    using Monosyne.Scene.V3;
    using Bingo.Common.MiniGame.Common;
    using ContentSystem;
    using Core;
    using Features.Resources;
    using Features.Resources.Remote.Models;
    using RoomBasis.RoundMiniGames.Common;

    internal class SecretKeyMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;
        /// <summary>
        /// Supplied by the caller; it receives the model, the loaded view and the controller, and
        /// returns the game.
        /// </summary>
        private readonly Func<SecretKeyMiniGameModel, ISecretKeyMiniGameView, ControllerBase, SecretKeyMiniGame> _createMinigameFunc;

        public SecretKeyMiniGameFactory(
            ICreateResourceCommand createResourceCommand,
            ISecretKeyInfoProvider secretKeyInfoProvider,
            Func<SecretKeyMiniGameModel, ISecretKeyMiniGameView, ControllerBase, SecretKeyMiniGame> createMinigameFunc)
        {
            _createResourceCommand = createResourceCommand;
            _secretKeyInfoProvider = secretKeyInfoProvider;
            _createMinigameFunc = createMinigameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, System.Threading.CancellationToken token)
        {
            // Both checks run before the model is built or anything is loaded, so nothing is
            // downloaded when the game cannot run.
            if (!_secretKeyInfoProvider.HasAnyPickableItem || !_secretKeyInfoProvider.IsActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var model = new SecretKeyMiniGameModel(
                _secretKeyInfoProvider.MiniGamePaths.InternalViewPath,
                _secretKeyInfoProvider.PickableItems,
                _secretKeyInfoProvider.InfoModel.TimeLimitS,
                _secretKeyInfoProvider.LostPickableItems,
                _secretKeyInfoProvider.WonPickableItems);

            ISecretKeyMiniGameView minigameView;
            try
            {
                var createResult = await _createResourceCommand.ExecuteAsync<ISecretKeyMiniGameView>(_secretKeyInfoProvider.MiniGamePaths.MinigamePath, DownloadSettings.Default, token);
                // A cancelled load returns the same empty result as an inactive game, so callers
                // cannot tell the two cases apart.
                if (createResult.IsCancelled)
                {
                    return new OperationResult<IBingoMiniGame>();
                }

                minigameView = createResult.Result;
            }
            catch (ContentException)
            {
                Monosyne.Dev.Log.Info($"View {_secretKeyInfoProvider.MiniGamePaths.MinigamePath} could not be loaded");
                return new OperationResult<IBingoMiniGame>();
            }

            var minigame = _createMinigameFunc.Invoke(model, minigameView, controller);

            return new OperationResult<IBingoMiniGame>(minigame);
        }
    }
}
