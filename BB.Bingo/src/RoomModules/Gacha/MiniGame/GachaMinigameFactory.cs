/*
 * Builds the gacha mini-game for a round. When gacha is active and has a mini-game model, it loads
 * the view from the feature's package path and wraps it in a timer that uses that view. It then
 * passes the models, view, timer and controller to the injected delegate that constructs
 * GachaMiniGame. An inactive feature, a missing model, a cancelled load, a requested cancellation
 * or a content load error each return an empty OperationResult instead of a game.
 */
using BB.Utils;
using ContentSystem;
using Monosyne;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Packages;
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Dev;

namespace BB.Bingo.RoomModules.Gacha.MiniGame
{
    class GachaMinigameFactory : IRoundMiniGameFactory
    {
        private readonly IGachaInfoProvider _gachaInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly Func<GachaMinigameModel, GachaProgressBarModel, IGachaMiniGameView, IMiniGameTimer, ControllerBase, GachaMiniGame> _createGachaMiniGameFunc;

        /// <summary>
        /// Recomputed on every read from the current feature name, so the log message names the
        /// same path that the load used.
        /// </summary>
        private string MiniGameViewPath => PackageList.GetFeatureModFullPath(_gachaInfoProvider.InfoModel.FeatureName, "minigame.object");

        public GachaMinigameFactory(
            IGachaInfoProvider gachaInfoProvider,
            ICreateResourceCommand createResourceCommand,
            Func<GachaMinigameModel, GachaProgressBarModel, IGachaMiniGameView, IMiniGameTimer, ControllerBase, GachaMiniGame> createGachaMiniGameFunc)
        {
            _gachaInfoProvider = gachaInfoProvider;
            _createResourceCommand = createResourceCommand;
            _createGachaMiniGameFunc = createGachaMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // An inactive gacha or a null mini-game model yields an empty result without loading
            // anything.
            if (!_gachaInfoProvider.IsActive || _gachaInfoProvider.MinigameModel == null)
                return new OperationResult<IBingoMiniGame>();

            var viewOperationResult = await CreateViewAsync(token);

            // The token is also checked directly, so a view that finished loading after
            // cancellation is not used.
            if (viewOperationResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<IBingoMiniGame>();

            var view = viewOperationResult.Result;

            var miniGameTimer = new MiniGameTimerWithView(view);

            // The progress bar model goes in alongside the mini-game model; the game reads its
            // starting egg index and bar size from it.
            return new OperationResult<IBingoMiniGame>(_createGachaMiniGameFunc(_gachaInfoProvider.MinigameModel, _gachaInfoProvider.ProgressBarModel, view, miniGameTimer, controller));
        }

        private async Task<OperationResult<IGachaMiniGameView>> CreateViewAsync(CancellationToken token)
        {
            try
            {
                // A ContentException from the load is caught, logged at info level, and turned
                // into an empty result.
                return await _createResourceCommand.ExecuteAsync<IGachaMiniGameView>(MiniGameViewPath, DownloadSettings.Default, token);
            }
            catch (ContentException)
            {
                Log.Info("View " + MiniGameViewPath + " could not be loaded");
                return new OperationResult<IGachaMiniGameView>();
            }
        }
    }
}
