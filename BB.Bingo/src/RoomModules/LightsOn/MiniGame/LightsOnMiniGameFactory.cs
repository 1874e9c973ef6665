/*
 * Builds a LightsOnMiniGame for a round only when the lights-on info provider is active and has
 * rewards. It makes the model from the provider's reward and item animation path, then loads the
 * mini game view resource from MiniGamePath. It passes model, view and controller to the injected
 * create function. An empty OperationResult is returned when the feature is inactive, when there
 * are no rewards, or when the view load is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.LightsOn.Common;
using BB.Bingo.RoomModules.LightsOn.Common.Models;
using BB.Bingo.RoomModules.LightsOn.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame
{
    internal class LightsOnMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ILightsOnInfoProvider _infoProvider;
        /// <summary>
        /// Receives only the model, view and controller; any other constructor arguments of the
        /// game are supplied by whoever provides this function.
        /// </summary>
        private readonly Func<LightsOnMiniGameModel, ILightsOnMiniGameView, ControllerBase, LightsOnMiniGame> _createMinigameFunc;

        public LightsOnMiniGameFactory(
            ICreateResourceCommand createResourceCommand,
            ILightsOnInfoProvider infoProvider,
            Func<LightsOnMiniGameModel, ILightsOnMiniGameView, ControllerBase, LightsOnMiniGame> createMinigameFunc)
        {
            _createResourceCommand = createResourceCommand;
            _infoProvider = infoProvider;
            _createMinigameFunc = createMinigameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            if (!_infoProvider.IsActive || !_infoProvider.HasLightsOnRewards)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var model = new LightsOnMiniGameModel(_infoProvider.LightsOnReward, _infoProvider.MiniGamePaths.ItemAnimationPath);

            // The view download uses the caller's token, so cancelling the round's creation ends
            // here with an empty result.
            var viewOperation = await _createResourceCommand.ExecuteAsync<ILightsOnMiniGameView>(_infoProvider.MiniGamePaths.MiniGamePath, DownloadSettings.Default, token);
            if (viewOperation.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var view = viewOperation.Result;
            return new OperationResult<IBingoMiniGame>(_createMinigameFunc(model, view, controller));
        }
    }
}
