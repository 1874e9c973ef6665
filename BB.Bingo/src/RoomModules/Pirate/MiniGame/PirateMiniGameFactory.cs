/*
 * Builds the pirate mini-game for a round. Without a minigame model, or if loading is cancelled,
 * it returns an empty OperationResult. Otherwise it loads the view from the resolved path and
 * fills the tier reward labels. It sets the static map progress and the capped map rewards.
 * Finally the injected constructor function creates the game from model, view, config and
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Pirate.MiniGame
{
    /// <summary>
    /// Round mini-game factory for the pirate game; all data comes from the injected info provider.
    /// </summary>
    internal class PirateMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IPirateInfoProvider _infoProvider;
        private readonly IPiratePathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly System.Func<PirateMinigameModel, IPirateMiniGameView, PirateMiniGameConfigModel, ControllerBase, PirateMiniGame> _createMiniGameFunc;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        

        public PirateMiniGameFactory(IPirateInfoProvider infoProvider, IPiratePathResolver pathResolver, ICreateResourceCommand createResourceCommand,
            System.Func<PirateMinigameModel, IPirateMiniGameView, PirateMiniGameConfigModel, ControllerBase, PirateMiniGame> createMiniGameFunc,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _infoProvider = infoProvider;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _createMiniGameFunc = createMiniGameFunc;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // No minigame model means this round has no pirate game; the empty result reports
            // that.
            if (_infoProvider.MinigameModel == null) return new OperationResult<IBingoMiniGame>();
            string path = _pathResolver.ResolveMiniGameViewPath();
            var createViewResult = await _createResourceCommand.ExecuteAsync<IPirateMiniGameView>(path, DownloadSettings.Default, token);
            if (createViewResult.IsCancelled) return new OperationResult<IBingoMiniGame>();
            var view = createViewResult.Result;
            
            // Tier labels and map state are set on the view before the game object exists, so the
            // game starts with them in place.
            SetUpTierRewards(view, _infoProvider.RoundModel.TierOld, _infoProvider.MinigameModel.Tiers);
            await SetUpMapComponentAsync(_infoProvider.MinigameModel.MapProgressBar, view.MapComponent, token);

            // A cancellation during map reward setup also yields an empty result instead of a
            // game.
            if (token.IsCancellationRequested) return new OperationResult<IBingoMiniGame>();
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc.Invoke(_infoProvider.MinigameModel, view, _infoProvider.MinigameConfig, controller));
        }
        
        /// <summary>
        /// Shows the current progress without animation; later increments are animated by the game
        /// itself.
        /// </summary>
        private Task SetUpMapComponentAsync(PirateMinigameMapProgressBarModel mapModel, IPirateMapComponent viewMapComponent, CancellationToken token)
        {
            viewMapComponent.SetProgressStatic(mapModel.ProgressBarValue, mapModel.ProgressBarSize);
            return SetMapRewardsAsync(viewMapComponent.RewardsComponent, mapModel.Rewards, token);
        }

        private Task SetMapRewardsAsync(IRewardsComponent targetComponent, IReadOnlyCollection<RewardModel> rewardModels, CancellationToken token)
        {
            // Orders rewards by their Type enum value and keeps at most MapRewardsLimit of them.
            // For example, 5 rewards with a limit of 3 keep the first 3 by type.
            var ordered = rewardModels.OrderBy(x => x.Type).ToArray(rewardModels.Count);
            int rewardsLimit = _infoProvider.MinigameConfig.MapRewardsLimit;
            var rewards = ordered.Length > rewardsLimit
                ? ordered.Take(rewardsLimit).ToArray(rewardsLimit)
                : ordered;
            return _setupRewardsComponentCommand.ExecuteAsync(targetComponent, rewards, token);
        }

        /// <summary>
        /// Only tiers above the old tier get a label. With tierOld 2 and tiers 1 to 4, tiers 3 and
        /// 4 get the current reward amount with comma separators.
        /// </summary>
        private static void SetUpTierRewards(IPirateMiniGameView miniGameView, int tierOld, IReadOnlyList<PirateTierModel> tierModels)
        {
            foreach (var tierModel in tierModels)
            {
                if (tierModel.Number <= tierOld)
                {
                    continue;
                }
                miniGameView.SetTierRewardValue(tierModel.Number, tierModel.CurrentReward.Amount.ToCommaSeparatedString());
            }
        }
    }
}
